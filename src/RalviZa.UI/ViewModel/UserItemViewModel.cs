/*
 * Wraps one user for a list; its click command and StatusItemViewModel's avatar click both
 * navigate with UserInfoUri.
 */
using System;
using System.Collections.Generic;
using RalviZa.Entity;
using RalviZa.Utiltiy;
using RalviZa.Utiltiy.Command;

namespace RalviZa.UI.ViewModel
{
    /// <summary>
    /// 用户列表中的一个用户
    /// </summary>
    public class UserItemViewModel : BaseViewModel
    {
        private User m_user;

        private DelegateCommand<CommandArg> m_clickCommand;

        public UserItemViewModel(User user)
        {
            m_user = user;

            m_clickCommand = new DelegateCommand<CommandArg>((obj) =>
            {
                PhoneApplicationFrame.Navigate(UserInfoUri(m_user));
            });
        }

        public User User
        {
            get
            {
                return m_user;
            }
        }

        /// <summary>
        /// 点击打开用户信息
        /// </summary>
        public System.Windows.Input.ICommand ClickCommand
        {
            get
            {
                return m_clickCommand;
            }
        }

        /// <summary>
        /// 用户信息页的地址
        /// </summary>
        internal static Uri UserInfoUri(User user)
        {
            // E.g. ID bob, ScreenName Bob B and Following true give userID=bob, userName=Bob%20B
            // and following=True, joined by &; Boolean.ToString yields True or False, and a null
            // ID or ScreenName throws during escaping.
            Dictionary<string, string> dic = new Dictionary<string, string>();
            dic.Add("userID", user.ID);
            dic.Add("userName", user.ScreenName);
            dic.Add("following", user.Following.ToString());
            return new Uri("/UserInfo.xaml?" + HttpUtility.URLQueryStringBuilder(dic), UriKind.Relative);
        }
    }
}
