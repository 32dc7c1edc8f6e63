/*
 * Shows one remote image named by the "imageUrl" query parameter, lets the user pan, zoom and
 * rotate it through the shared transform, and saves it to the phone's media library. Navigating in
 * points a single BitmapImage at the URL, shows an indeterminate progress bar and disables the
 * first app-bar button. The download-progress handler hides the bar and re-enables that button at
 * 100 percent. Gesture handlers write to transform: drags add offsets, pinches scale and rotate
 * from values captured when the pinch starts, and tap, double tap and hold reset parts of it. The
 * save button encodes the loaded bitmap as JPEG in memory and hands it to the media library.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using System.Windows.Navigation;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;
using System.Windows.Media.Imaging;
using System.IO;
using Microsoft.Xna.Framework.Media;
namespace RalviZa.UI
{
    public partial class ImagePage : PhoneApplicationPage
    {
        //用来储存GestureListener和transform的初始值
        double initialAngle;
        /// <summary>
        /// Pinch deltas are totals since the pinch began, so the angle and scale captured at pinch
        /// start are the base each delta is applied to.
        /// </summary>
        double initialScale;
        private Uri _imageURI;
        /// <summary>
        /// One bitmap instance lives as long as the page; the save handler reads its pixels, so
        /// saving is only enabled once its download reports completion.
        /// </summary>
        private BitmapImage _bitMapImage=new BitmapImage();
        public ImagePage()
        {
            InitializeComponent();
        }

        protected override void OnNavigatedTo(NavigationEventArgs e)
        {

            // The "imageUrl" key must be present and must hold an absolute URI, or the indexer or
            // the Uri constructor throws.
            _imageURI = new Uri(this.NavigationContext.QueryString["imageUrl"].ToString());
            // Removing before adding leaves exactly one subscription when this page instance is
            // navigated to again, since the bitmap field is reused.
            _bitMapImage.DownloadProgress -= new EventHandler<DownloadProgressEventArgs>(bitMapImage_DownloadProgress);
            _bitMapImage.DownloadProgress += new EventHandler<DownloadProgressEventArgs>(bitMapImage_DownloadProgress);
            // Assigning UriSource starts the download, which then drives
            // bitMapImage_DownloadProgress.
            _bitMapImage.UriSource = _imageURI;
            _image.Source = _bitMapImage;
            //设置下载进度条
            _progressBar.Visibility = System.Windows.Visibility.Visible;
            _progressBar.IsIndeterminate = true;
            (ApplicationBar.Buttons[0] as ApplicationBarIconButton).IsEnabled = false;

        

            base.OnNavigatedTo(e);
        }

        void bitMapImage_DownloadProgress(object sender, DownloadProgressEventArgs e)
        {
            // Progress is a percentage; intermediate values change nothing, and only the final 100
            // ends the loading state.
            if (e.Progress == 100)
            {
                (ApplicationBar.Buttons[0] as ApplicationBarIconButton).IsEnabled = true;
                _progressBar.Visibility = System.Windows.Visibility.Collapsed;
                _progressBar.IsIndeterminate = false;
            }
        }

        #region 事件
        /// <summary>
        /// 单击事件
        /// </summary>
        /// <param name="sender">发起源</param>
        /// <param name="e">单击数据</param>
        private void OnTap(object sender, GestureEventArgs e)
        {
            // A tap undoes panning only; zoom and rotation are kept.
            transform.TranslateX = transform.TranslateY = 0;
        }

        /// <summary>
        /// 双击事件
        /// </summary>
        /// <param name="sender">发起源</param>
        /// <param name="e">双击数据</param>
        private void OnDoubleTap(object sender, GestureEventArgs e)
        {
            // A double tap resets zoom only; the pan offset and rotation are kept.
            transform.ScaleX = transform.ScaleY = 1;
        }

        /// <summary>
        /// 长按事件
        /// </summary>
        /// <param name="sender">发起源</param>
        /// <param name="e">长按数据</param>
        private void OnHold(object sender, GestureEventArgs e)
        {
            // Hold is the full reset: offset, zoom and rotation all return to their defaults.
            transform.TranslateX = transform.TranslateY = 0;
            transform.ScaleX = transform.ScaleY = 1;
            transform.Rotation = 0;
        }

        /// <summary>
        /// 拖拽开始
        /// </summary>
        /// <param name="sender">发起源</param>
        /// <param name="e">拖拽开始数据</param>
        private void OnDragStarted(object sender, DragStartedGestureEventArgs e)
        {

        }

        /// <summary>
        /// 拖拽中
        /// </summary>
        /// <param name="sender">发起源</param>
        /// <param name="e">拖拽数据</param>
        private void OnDragDelta(object sender, DragDeltaGestureEventArgs e)
        {
            //记录每一次相当于上一次输入的 X Y的改变
            transform.TranslateX += e.HorizontalChange;
            transform.TranslateY += e.VerticalChange;
        }

        /// <summary>
        /// 拖拽完成
        /// </summary>
        /// <param name="sender">发起源</param>
        /// <param name="e">拖拽完成数据</param>
        private void OnDragCompleted(object sender, DragCompletedGestureEventArgs e)
        {

        }

        /// <summary>
        /// 缩放开始
        /// </summary>
        /// <param name="sender">发起源</param>
        /// <param name="e">缩放开始数据</param>
        private void OnPinchStarted(object sender, PinchStartedGestureEventArgs e)
        {
            //保存当前角度和缩放比
            initialAngle = transform.Rotation;
            // Only ScaleX is saved because every handler here sets ScaleY to the same value.
            initialScale = transform.ScaleX;
        }

        /// <summary>
        /// 缩放中
        /// </summary>
        /// <param name="sender">发起源</param>
        /// <param name="e">缩放中数据</param>
        private void OnPinchDelta(object sender, PinchGestureEventArgs e)
        {
            //记录每一次相当于上一次输入的 角度的改变 缩放的改变
            transform.Rotation = initialAngle + e.TotalAngleDelta;
            // Both axes get the same factor, so the aspect ratio holds; e.g. scale 2 at pinch
            // start with fingers spread to 1.5 times their distance gives 3.
            transform.ScaleX = transform.ScaleY = initialScale * e.DistanceRatio;
        }

        /// <summary>
        /// 缩放完成
        /// </summary>
        /// <param name="sender">发起源</param>
        /// <param name="e">缩放数据</param>
        private void OnPinchCompleted(object sender, PinchGestureEventArgs e)
        {

        }

        /// <summary>
        /// 轻弹
        /// </summary>
        /// <param name="sender">发起源</param>
        /// <param name="e">轻弹数据</param>
        private void OnFlick(object sender, FlickGestureEventArgs e)
        {
        }

        private void ApplicationBarIconButton_Click(object sender, EventArgs e)
        {

            MemoryStream ms = new MemoryStream();
            try
            {
                MediaLibrary mediaLibrary = new MediaLibrary();
                // The name has one-second resolution, so two saves in the same second produce the
                // same file name.
                string fileName = DateTime.Now.ToString("yyyyMMddHHmmss") + ".jpg";
                WriteableBitmap bitmap = new WriteableBitmap(_bitMapImage);
                // Encodes at the bitmap's full pixel size with orientation 0 and quality 100.
                bitmap.SaveJpeg(ms, bitmap.PixelWidth, bitmap.PixelHeight, 0, 100);
                // Rewinds so SavePicture reads the JPEG from its first byte; the following Seek of
                // 0 from Current does not move the position.
                ms.Seek(0, SeekOrigin.Begin);
                ms.Seek(0, SeekOrigin.Current);
                mediaLibrary.SavePicture(fileName, ms);
                ms.Close();
                MessageBox.Show("保存成功！",string.Empty,MessageBoxButton.OK);
            }
            catch
            {
                // Any exception from encoding or saving ends here, and only a failure message is
                // shown.
                MessageBox.Show("保存失败",string.Empty,MessageBoxButton.OK);
            }
            finally
            {
                // Closes the stream also when an exception skipped the close inside try.
                ms.Close();
            }
        }
        #endregion
    }
}
