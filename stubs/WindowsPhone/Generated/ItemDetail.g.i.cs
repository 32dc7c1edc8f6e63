// Stands in for what the Windows Phone SDK's XAML compiler generates from ItemDetail.xaml: a field for each x:Name,
// and InitializeComponent, which reads the XAML (Application.LoadComponent) and finds the named elements.
namespace RalviZa.UI
{
    public partial class ItemDetail : Microsoft.Phone.Controls.PhoneApplicationPage
    {
        internal System.Windows.Controls.Grid LayoutRoot;

        public void InitializeComponent()
        {
            System.Windows.Application.LoadComponent(this, new System.Uri("/RalviZa.UI;component/ItemDetail.xaml", System.UriKind.Relative));
            this.LayoutRoot = (System.Windows.Controls.Grid)this.FindName("LayoutRoot");
        }
    }
}
