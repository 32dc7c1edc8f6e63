// Stands in for what the Windows Phone SDK's XAML compiler generates from StatusesPage.xaml: a field for each x:Name,
// and InitializeComponent, which reads the XAML (Application.LoadComponent) and finds the named elements.
namespace RalviZa.UI
{
    public partial class StatusesPage : Microsoft.Phone.Controls.PhoneApplicationPage
    {
        internal System.Windows.Controls.Grid LayoutRoot;
        internal Microsoft.Phone.Controls.Pivot pivoit_NewMsg;

        public void InitializeComponent()
        {
            System.Windows.Application.LoadComponent(this, new System.Uri("/RalviZa.UI;component/StatusesPage.xaml", System.UriKind.Relative));
            this.LayoutRoot = (System.Windows.Controls.Grid)this.FindName("LayoutRoot");
            this.pivoit_NewMsg = (Microsoft.Phone.Controls.Pivot)this.FindName("pivoit_NewMsg");
        }
    }
}
