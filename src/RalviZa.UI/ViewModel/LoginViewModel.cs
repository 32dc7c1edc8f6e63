/*
 * Drives the login page. The login command starts a LoginTask with the account and password taken
 * from a CommandArgs bag. The task's events then either toggle IsBusy, report errors in a message
 * box, or persist the returned user and navigate. IsBusy feeds both IsControlEnable and the login
 * command's CanExecute, so input is locked while a task runs. A separate command skips the login
 * page when a UID is already stored and the frame has no back history.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;
using RalviZa.Entity;
using RalviZa.Task;
using RalviZa.Utiltiy;
using RalviZa.Utiltiy.Command;


namespace RalviZa.UI.ViewModel
{
    public class LoginViewModel : PageViewModel
    {
        /// <summary>
        /// Written only through the IsBusy setter, so both dependent notifications fire.
        /// </summary>
        private bool m_isBusy;

        private DelegateCommand<CommandArgs> m_loginCommand;

        private DelegateCommand<CommandArg> m_checkLoginStatusCommand;

        /// <summary>
        /// Target page captured when login starts and used only after a successful login.
        /// </summary>
        private string m_navigationUrl;

        public override string PageName
        {
            get
            {
                return "登录";
            }
        }

        public string AccountTextBlockTitle
        {
            get
            {
                return "帐号";
            }
        }

        public string PasswordTextBlockTitle
        {
            get
            {
                return "密码";
            }
        }

        public string LoginButtonTitle
        {
            get
            {
                return "登录";
            }
        }

        public bool IsBusy
        {
            get
            {
                return m_isBusy;
            }
            private set
            {
                m_isBusy = value;

                this.FirePropertyChanged(new PropertyChangedEventArgs("IsBusy"));

                // IsControlEnable is derived from IsBusy, so it needs its own notification or
                // bound controls would not refresh.
                this.FirePropertyChanged(new PropertyChangedEventArgs("IsControlEnable"));
            }
        }

        public bool IsControlEnable
        {
            get
            {
                return !IsBusy;
            }
        }

        public ICommand LoginCommand
        {
            get
            {
                return m_loginCommand;
            }
        }

        public ICommand CheckLoginStatusCommand
        {
            get
            {
                return m_checkLoginStatusCommand;
            }
        }

        public LoginViewModel()
            : base()
        {
             this.IsBusy = false;

             m_checkLoginStatusCommand = new DelegateCommand<CommandArg>(
                 (obj)=> 
                 {
                     // Acts only when the frame has no back entries; obj.Value must be a relative
                     // URI string.
                     if(!PhoneApplicationFrame.CanGoBack)
                     {
                         string url = obj.Value.ToString();

                         // UID is written only by task_OnTaskComplated, so a stored value means an
                         // earlier login succeeded and the page is skipped.
                         if (IsolatedStorageHelper.GetSetting("UID") != null)
                         {
                             PhoneApplicationFrame.Navigate(new Uri(url, UriKind.Relative));
                         }
                     }
                 });

             m_loginCommand = new DelegateCommand<CommandArgs>(
                 (obj) =>
                 {
                     // CommandArgs must contain NavigationUrl, Account and Password entries. The
                     // URL is kept in a field because navigation happens later, in the completion
                     // handler.
                     m_navigationUrl = obj["NavigationUrl"].Value.ToString();

                     string account = obj["Account"].Value.ToString();
                     string password = obj["Password"].Value.ToString();

                     // A new task with fresh handler subscriptions is created for each login;
                     // CanExecute below returns false while IsBusy is true.
                     LoginTask task = new LoginTask();

                     task.OnTaskStarted += new EventHandler(task_OnTaskStarted);

                     task.OnTaskComplated += new TaskEventHandler<User>(task_OnTaskComplated);

                     task.OnException += new TaskExceptionEventHandler(task_OnException);

                     task.ExcuteTask(account, password);
                 },
                 (obj) =>
                 {
                     return !IsBusy;
                 });
        }

        private void task_OnException(object sendr, TaskExceptionEventArgs e)
        {
            this.IsBusy = false;

            // Without a Response only a generic message is shown; otherwise its StatusCode is
            // appended.
            if (e.Response != null)
            {
                MessageBox.Show("发生错误 Status:" + e.Response.StatusCode, string.Empty, MessageBoxButton.OK);
            }
            else
            {
                MessageBox.Show("发生错误", string.Empty, MessageBoxButton.OK);
            }
        }

        private void task_OnTaskComplated(object sender, TaskEventArgs<User> e)
        {
            User user = e.Result;

            // ScreenName feeds PageViewModel.PageName, and UID is what CheckLoginStatusCommand
            // tests; account and password are saved too.
            IsolatedStorageHelper.SetSetting("ScreenName", user.ScreenName); 

            IsolatedStorageHelper.SetSetting("UID", user.ID);

            IsolatedStorageHelper.SetSetting("Account", e.Account);

            IsolatedStorageHelper.SetSetting("Password", e.Password);

            IsolatedStorageHelper.SetSetting("UserProfileImageUrl", user.ProfileImageUrl);

            this.IsBusy = false;

            // Clearing the whole back stack before navigating means Back cannot return to the
            // login page or anything before it.
            while (base.PhoneApplicationFrame.CanGoBack)
            {
                base.PhoneApplicationFrame.RemoveBackEntry();
            }

            PhoneApplicationFrame.Navigate(new Uri(m_navigationUrl, UriKind.Relative));
        }

        private void task_OnTaskStarted(object sender, EventArgs e)
        {
            this.IsBusy = true;
        }
    }
}
