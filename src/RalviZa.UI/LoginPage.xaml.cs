/*
 * Login page that handles the back key and offers a registration link. With no stored "UID"
 * setting, back asks for confirmation before leaving; the link button opens the registration page
 * in the phone's web browser.
 */
using System;
using System.Windows;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;
using Microsoft.Phone.Net.NetworkInformation;
using System.ComponentModel;
using Microsoft.Phone.Tasks;
using Microsoft.Phone.Info;
namespace RalviZa.UI
{
    public partial class LoginPage : PhoneApplicationPage
    {
        // 构造函数
        
        public LoginPage()
        {
            InitializeComponent();
            
        }

        

        

        protected override void OnBackKeyPress(CancelEventArgs e)
        {
            // Only a missing UID prompts; with any stored UID the back navigation goes ahead
            // unchanged.
            if (RalviZa.Utiltiy.IsolatedStorageHelper.GetSetting("UID") == null)
            {
                MessageBoxResult result = MessageBox.Show("是否退出", string.Empty, MessageBoxButton.OKCancel);
                if (result == MessageBoxResult.OK)
                {
                    // On OK the previous back-stack entry is removed and the back navigation is
                    // allowed.
                    this.NavigationService.RemoveBackEntry();
                    e.Cancel = false;
                }
                else
                {
                    // Cancelling keeps the user on this page.
                    e.Cancel = true;
                    return;
                }
            }
            else
            {
                e.Cancel = false;
            }
            
        }

        private void hyperlinkButton1_Click(object sender, RoutedEventArgs e)
        {
            WebBrowserTask task = new WebBrowserTask();
            task.Uri = new Uri("http://www.fanfou.com/register", UriKind.Absolute);
            task.Show();
        }
    }


}
