// Stands in for what the Windows Phone SDK's XAML compiler generates from UserInfo.xaml: a field for each x:Name,
// and InitializeComponent, which reads the XAML (Application.LoadComponent) and finds the named elements.
namespace RalviZa.UI
{
    public partial class UserInfo : Microsoft.Phone.Controls.PhoneApplicationPage
    {
        internal System.Windows.Controls.Grid LayoutRoot;
        internal Microsoft.Phone.Controls.Pivot pivot_UserInfo;

        public void InitializeComponent()
        {
            System.Windows.Application.LoadComponent(this, new System.Uri("/RalviZa.UI;component/UserInfo.xaml", System.UriKind.Relative));
            this.LayoutRoot = (System.Windows.Controls.Grid)this.FindName("LayoutRoot");
            this.pivot_UserInfo = (Microsoft.Phone.Controls.Pivot)this.FindName("pivot_UserInfo");
        }
    }
}
