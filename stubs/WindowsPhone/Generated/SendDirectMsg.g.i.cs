// Stands in for what the Windows Phone SDK's XAML compiler generates from SendDirectMsg.xaml: a field for each x:Name,
// and InitializeComponent, which reads the XAML (Application.LoadComponent) and finds the named elements.
namespace RalviZa.UI
{
    public partial class SendDirectMsg : Microsoft.Phone.Controls.PhoneApplicationPage
    {
        internal System.Windows.Controls.Grid LayoutRoot;
        internal System.Windows.Controls.StackPanel TitlePanel;
        internal System.Windows.Controls.TextBlock ApplicationTitle;
        internal System.Windows.Controls.Grid ContentPanel;
        internal System.Windows.Controls.TextBox textBox_Msg;

        public void InitializeComponent()
        {
            System.Windows.Application.LoadComponent(this, new System.Uri("/RalviZa.UI;component/SendDirectMsg.xaml", System.UriKind.Relative));
            this.LayoutRoot = (System.Windows.Controls.Grid)this.FindName("LayoutRoot");
            this.TitlePanel = (System.Windows.Controls.StackPanel)this.FindName("TitlePanel");
            this.ApplicationTitle = (System.Windows.Controls.TextBlock)this.FindName("ApplicationTitle");
            this.ContentPanel = (System.Windows.Controls.Grid)this.FindName("ContentPanel");
            this.textBox_Msg = (System.Windows.Controls.TextBox)this.FindName("textBox_Msg");
        }
    }
}
