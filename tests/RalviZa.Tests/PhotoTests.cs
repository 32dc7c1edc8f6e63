/*
 * Drives the image page against a photo uploaded for bob. One test saves the photo and checks that
 * the exact bytes land in a fresh picture folder. The other raises gesture events on the image's
 * listener and checks the composite transform after each group of events. Each test calls
 * OpenPhoto first, because that helper uploads the photo, signs in and navigates to the page with
 * the photo URL.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Media;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;
using Microsoft.Xna.Framework.Media;
using Xunit;

namespace RalviZa.Tests
{
    public class PhotoTests : Phone
    {
        private void OpenPhoto()
        {
            // The upload's returned element nests the URL under photo/largeurl, and
            // EscapeDataString keeps the URL's own characters from breaking the imageUrl query
            // value.
            string url = UploadPhoto("bob", new byte[] { 4, 5, 6 }, "照片").Element("photo").Element("largeurl").Value;
            SignIn();
            Open("/ImagePage.xaml?imageUrl=" + Uri.EscapeDataString(url));
        }

        [Fact]
        public void TheFetchedPhotoCanBeSavedToThePictureLibrary()
        {
            // A folder named with a new Guid starts out empty on each run, so Assert.Single below
            // can only find the file this save wrote.
            MediaLibrary.Folder = Path.Combine(Path.GetTempPath(), "RalviZaPictures-" + Guid.NewGuid());
            OpenPhoto();
            ApplicationBarIconButton save = (ApplicationBarIconButton)Page.ApplicationBar.Buttons[0];

            // The save button is polled until it becomes enabled, and only then is the click made.
            Until(() => save.IsEnabled);
            Click(0);

            Assert.Equal(new[] { "保存成功！" }, MessageBox.Shown);
            Assert.Equal(new byte[] { 4, 5, 6 }, File.ReadAllBytes(Assert.Single(Directory.GetFiles(MediaLibrary.Folder))));
        }

        [Fact]
        public void GesturesMoveZoomRotateAndResetThePhoto()
        {
            OpenPhoto();
            CompositeTransform transform = Named<CompositeTransform>("transform");
            GestureListener gestures = GestureService.GetGestureListener(Named<UIElement>("_image"));

            // Gestures are raised inside OnPhone, and the transform is read only after that call
            // returns.
            OnPhone(() =>
            {
                gestures.Raise("DragDelta", new DragDeltaGestureEventArgs { HorizontalChange = 10, VerticalChange = 5 });
                gestures.Raise("PinchStarted", new PinchStartedGestureEventArgs());
                gestures.Raise("PinchDelta", new PinchGestureEventArgs { TotalAngleDelta = 30, DistanceRatio = 2 });
            });
            // The drag adds 10 and 5 to the translation, and the pinch with angle 30 and ratio 2
            // sets the rotation to 30 and both scales to 2.
            Assert.Equal(new[] { 10, 5, 30, 2, 2.0 }, new[] { transform.TranslateX, transform.TranslateY, transform.Rotation, transform.ScaleX, transform.ScaleY });

            // A tap is expected to zero only the translation, keeping rotation 30 and scale 2. A
            // double tap then brings the scale back to 1.
            OnPhone(() => gestures.Raise("Tap", new GestureEventArgs()));
            Assert.Equal(new[] { 0, 0, 30, 2.0 }, new[] { transform.TranslateX, transform.TranslateY, transform.Rotation, transform.ScaleX });
            OnPhone(() => gestures.Raise("DoubleTap", new GestureEventArgs()));
            Assert.Equal(1.0, transform.ScaleX);

            OnPhone(() =>
            {
                // After a further drag of 3 and 3, Hold is expected to reset everything:
                // translation 0 and 0, rotation 0, and both scales 1.
                gestures.Raise("DragDelta", new DragDeltaGestureEventArgs { HorizontalChange = 3, VerticalChange = 3 });
                gestures.Raise("Hold", new GestureEventArgs());
            });
            Assert.Equal(new[] { 0, 0, 0, 1, 1.0 }, new[] { transform.TranslateX, transform.TranslateY, transform.Rotation, transform.ScaleX, transform.ScaleY });
        }
    }
}
