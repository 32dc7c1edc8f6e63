/*
 * Code-behind for the user profile page. On arrival it gives the navigation query string to the
 * UserInfoViewMode in DataContext, then adjusts the app bar from the userID and following
 * parameters, so the query must carry both. The three buttons forward to the view model's
 * commands.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;
using RalviZa.UI.ViewModel;
using Microsoft.Phone.Tasks;
using RalviZa.Utiltiy;
using RalviZa.Utiltiy.Command;


namespace RalviZa.UI
{
    public partial class UserInfo : PhoneApplicationPage
    {
        // 构造函数
        public UserInfo()
        {
            InitializeComponent();


        }

        protected override void OnNavigatedTo(System.Windows.Navigation.NavigationEventArgs e)
        {
            (this.DataContext as UserInfoViewMode).NavigationQueryString = NavigationContext.QueryString;
            base.OnNavigatedTo(e);
            // When the viewed user is the stored "UID", all three buttons are disabled, so the
            // user cannot act on their own profile.
            if (IsolatedStorageHelper.GetSetting("UID").ToString() == NavigationContext.QueryString["userID"])
            {
                (ApplicationBar.Buttons[2] as ApplicationBarIconButton).IsEnabled = false;
                (ApplicationBar.Buttons[1] as ApplicationBarIconButton).IsEnabled = false;
                (ApplicationBar.Buttons[0] as ApplicationBarIconButton).IsEnabled = false; 
            }

            // The "following" value is parsed with Convert.ToBoolean and must be "True" or
            // "False", as written by bool.ToString in the view models. When true, button 2 is
            // relabelled "unfollow".
            if (Convert.ToBoolean(NavigationContext.QueryString["following"]))
            {
                (ApplicationBar.Buttons[2] as ApplicationBarIconButton).Text = "取消关注";
            }
        }

        private void appbar_button1_Click(object sender, EventArgs e)
        {
            (this.DataContext as UserInfoViewMode).SendDirectMsgCommand.Execute(null);
        }

        private void appbar_button2_Click(object sender, EventArgs e)
        {
            // The button itself is passed under the name "sender" to the follow/unfollow command,
            // and the command runs only if CanExecute agrees.
            CommandArg arg = new CommandArg("sender", ApplicationBar.Buttons[2] as ApplicationBarIconButton);
            if ((this.DataContext as UserInfoViewMode).CreateOrDestroyFriend.CanExecute(arg))
                (this.DataContext as UserInfoViewMode).CreateOrDestroyFriend.Execute(arg);
        }

        private void appbar_button3_Click(object sender, EventArgs e)
        {
            (this.DataContext as UserInfoViewMode).ReplyUserCommand.Execute(null);
        }
    }
}
