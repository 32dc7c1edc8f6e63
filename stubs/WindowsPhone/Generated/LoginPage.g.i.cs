// Stands in for what the Windows Phone SDK's XAML compiler generates from Login.xaml: a field for each x:Name,
// and InitializeComponent, which reads the XAML (Application.LoadComponent) and finds the named elements.
namespace RalviZa.UI
{
    public partial class LoginPage : Microsoft.Phone.Controls.PhoneApplicationPage
    {
        internal System.Windows.Controls.Grid LayoutRoot;
        internal System.Windows.Controls.TextBox textBox_Account;
        internal System.Windows.Controls.PasswordBox passwordBox_Password;
        internal System.Windows.Controls.HyperlinkButton hyperlinkButton1;

        public void InitializeComponent()
        {
            System.Windows.Application.LoadComponent(this, new System.Uri("/RalviZa.UI;component/Login.xaml", System.UriKind.Relative));
            this.LayoutRoot = (System.Windows.Controls.Grid)this.FindName("LayoutRoot");
            this.textBox_Account = (System.Windows.Controls.TextBox)this.FindName("textBox_Account");
            this.passwordBox_Password = (System.Windows.Controls.PasswordBox)this.FindName("passwordBox_Password");
            this.hyperlinkButton1 = (System.Windows.Controls.HyperlinkButton)this.FindName("hyperlinkButton1");
        }
    }
}
