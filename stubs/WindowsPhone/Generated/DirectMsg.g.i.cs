// Stands in for what the Windows Phone SDK's XAML compiler generates from DirectMsg.xaml: a field for each x:Name,
// and InitializeComponent, which reads the XAML (Application.LoadComponent) and finds the named elements.
namespace RalviZa.UI.View
{
    public partial class DirectMsg : Microsoft.Phone.Controls.PhoneApplicationPage
    {
        internal System.Windows.Controls.Grid LayoutRoot;
        internal Microsoft.Phone.Controls.Pivot pivot_DirectMsg;

        public void InitializeComponent()
        {
            System.Windows.Application.LoadComponent(this, new System.Uri("/RalviZa.UI;component/DirectMsg.xaml", System.UriKind.Relative));
            this.LayoutRoot = (System.Windows.Controls.Grid)this.FindName("LayoutRoot");
            this.pivot_DirectMsg = (Microsoft.Phone.Controls.Pivot)this.FindName("pivot_DirectMsg");
        }
    }
}
