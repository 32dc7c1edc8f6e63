// Stands in for what the Windows Phone SDK's XAML compiler generates from App.xaml: a field for each x:Name,
// and InitializeComponent, which reads the XAML (Application.LoadComponent) and finds the named elements.
namespace RalviZa.UI
{
    public partial class App : System.Windows.Application
    {
        public void InitializeComponent()
        {
            System.Windows.Application.LoadComponent(this, new System.Uri("/RalviZa.UI;component/App.xaml", System.UriKind.Relative));
        }
    }
}
