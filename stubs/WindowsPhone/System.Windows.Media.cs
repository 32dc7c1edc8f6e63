// Stand-in for Silverlight's System.Windows.Media, its Animation and Imaging namespaces, and the phone's
// WriteableBitmap.SaveJpeg extension. No drawing: a BitmapImage fetches its UriSource over HTTP and reports
// progress 100 through the dispatcher; SaveJpeg writes the fetched bytes as they came.
using System.IO;
using System.Net.Http;

namespace System.Windows.Media
{
    public class ImageSource : DependencyObject
    {
    }

    public class CompositeTransform : DependencyObject
    {
        public double TranslateX { get; set; }
        public double TranslateY { get; set; }
        public double ScaleX { get; set; } = 1;
        public double ScaleY { get; set; } = 1;
        public double Rotation { get; set; }
    }
}

namespace System.Windows.Media.Animation
{
    public enum ClockState { Active, Filling, Stopped }

    public class Timeline : DependencyObject
    {
    }

    public class Storyboard : Timeline
    {
        private static readonly DependencyProperty TargetProperty = DependencyProperty.Register(
            "Target", typeof(DependencyObject), typeof(Storyboard), new PropertyMetadata(null));
        private ClockState m_state = ClockState.Stopped;

        public static void SetTarget(Timeline timeline, DependencyObject value)
        {
            timeline.SetValue(TargetProperty, value);
        }

        public static DependencyObject GetTarget(Timeline timeline)
        {
            return (DependencyObject)timeline.GetValue(TargetProperty);
        }

        public void Begin()
        {
            // The state stays Active from here on and no animation runs, unlike Silverlight, where
            // a storyboard that reaches its end reports Filling or Stopped.
            m_state = ClockState.Active;
        }

        public ClockState GetCurrentState()
        {
            return m_state;
        }
    }
}

namespace System.Windows.Media.Imaging
{
    public class DownloadProgressEventArgs : EventArgs
    {
        public int Progress { get; set; }
    }

    public class BitmapSource : ImageSource
    {
        internal byte[] Bytes;

        /// <summary>
        /// BitmapImage never sets these, so both stay 0 here, unlike Silverlight, where they give
        /// the decoded image's size in pixels.
        /// </summary>
        public int PixelWidth { get; protected set; }
        public int PixelHeight { get; protected set; }
    }

    public class BitmapImage : BitmapSource
    {
        private static readonly HttpClient s_client = new HttpClient();
        private Uri m_uriSource;

        public event EventHandler<DownloadProgressEventArgs> DownloadProgress;

        public Uri UriSource
        {
            get { return m_uriSource; }
            set { m_uriSource = value; Fetch(value); }
        }

        private async void Fetch(Uri uri)
        {
            byte[] bytes;
            try
            {
                bytes = await s_client.GetByteArrayAsync(uri).ConfigureAwait(false);
            }
            catch (HttpRequestException)
            {
                return;
            }
            Deployment.Current.Dispatcher.BeginInvoke(() =>
            {
                Bytes = bytes;
                DownloadProgress?.Invoke(this, new DownloadProgressEventArgs { Progress = 100 });
            });
        }
    }

    public class WriteableBitmap : BitmapSource
    {
        public WriteableBitmap(BitmapSource source)
        {
            Bytes = source.Bytes;
            PixelWidth = source.PixelWidth;
            PixelHeight = source.PixelHeight;
        }
    }

    public static class Extensions
    {
        public static void SaveJpeg(this WriteableBitmap bitmap, Stream targetStream, int targetWidth, int targetHeight, int orientation, int quality)
        {
            targetStream.Write(bitmap.Bytes, 0, bitmap.Bytes.Length);
        }
    }
}
