// Stands in for what the Windows Phone SDK's XAML compiler generates from PublishStatus.xaml: a field for each x:Name,
// and InitializeComponent, which reads the XAML (Application.LoadComponent) and finds the named elements.
namespace RalviZa.UI
{
    public partial class PublishStatus : Microsoft.Phone.Controls.PhoneApplicationPage
    {
        internal System.Windows.Controls.Grid LayoutRoot;
        internal System.Windows.Controls.StackPanel TitlePanel;
        internal System.Windows.Controls.TextBlock ApplicationTitle;
        internal System.Windows.Controls.Grid ContentPanel;
        internal System.Windows.Controls.TextBox textBox_Status;
        internal System.Windows.Controls.Image image_Photo;

        public void InitializeComponent()
        {
            System.Windows.Application.LoadComponent(this, new System.Uri("/RalviZa.UI;component/PublishStatus.xaml", System.UriKind.Relative));
            this.LayoutRoot = (System.Windows.Controls.Grid)this.FindName("LayoutRoot");
            this.TitlePanel = (System.Windows.Controls.StackPanel)this.FindName("TitlePanel");
            this.ApplicationTitle = (System.Windows.Controls.TextBlock)this.FindName("ApplicationTitle");
            this.ContentPanel = (System.Windows.Controls.Grid)this.FindName("ContentPanel");
            this.textBox_Status = (System.Windows.Controls.TextBox)this.FindName("textBox_Status");
            this.image_Photo = (System.Windows.Controls.Image)this.FindName("image_Photo");
        }
    }
}
