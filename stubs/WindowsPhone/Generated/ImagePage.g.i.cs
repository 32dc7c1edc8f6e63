// Stands in for what the Windows Phone SDK's XAML compiler generates from ImagePage.xaml: a field for each x:Name,
// and InitializeComponent, which reads the XAML (Application.LoadComponent) and finds the named elements.
namespace RalviZa.UI
{
    public partial class ImagePage : Microsoft.Phone.Controls.PhoneApplicationPage
    {
        internal System.Windows.Controls.Grid LayoutRoot;
        internal System.Windows.Controls.Image _image;
        internal System.Windows.Media.CompositeTransform transform;
        internal System.Windows.Controls.ProgressBar _progressBar;

        public void InitializeComponent()
        {
            System.Windows.Application.LoadComponent(this, new System.Uri("/RalviZa.UI;component/ImagePage.xaml", System.UriKind.Relative));
            this.LayoutRoot = (System.Windows.Controls.Grid)this.FindName("LayoutRoot");
            this._image = (System.Windows.Controls.Image)this.FindName("_image");
            this.transform = (System.Windows.Media.CompositeTransform)this.FindName("transform");
            this._progressBar = (System.Windows.Controls.ProgressBar)this.FindName("_progressBar");
        }
    }
}
