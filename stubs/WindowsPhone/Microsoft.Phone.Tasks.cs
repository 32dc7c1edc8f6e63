// Stand-in for Microsoft.Phone.Tasks: the browser and the photo chooser. The user's part: what the browser
// was asked to show (Shown) and the photo that the chooser hands back (Photo; none means the user cancelled).
using System;
using System.Collections.Generic;
using System.IO;

namespace Microsoft.Phone.Tasks
{
    public class WebBrowserTask
    {
        public static readonly List<Uri> Shown = new List<Uri>();

        public Uri Uri { get; set; }

        public void Show()
        {
            Shown.Add(Uri);
        }
    }

    public enum TaskResult { OK, Cancel }

    public class PhotoResult : EventArgs
    {
        public TaskResult TaskResult { get; set; }
        public Stream ChosenPhoto { get; set; }
    }

    public class PhotoChooserTask
    {
        public static byte[] Photo;

        public event EventHandler<PhotoResult> Completed;

        public void Show()
        {
            Completed?.Invoke(this, Photo == null
                ? new PhotoResult { TaskResult = TaskResult.Cancel }
                : new PhotoResult { TaskResult = TaskResult.OK, ChosenPhoto = new MemoryStream(Photo) });
        }
    }
}
