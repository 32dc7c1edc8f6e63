/*
 * Wraps one status for a list with two commands. A click opens the detail page for the status id.
 * A click on the avatar opens the author's user info page, built by UserItemViewModel.UserInfoUri.
 */
using System;
using System.Collections.Generic;
using RalviZa.Entity;
using RalviZa.Utiltiy;
using RalviZa.Utiltiy.Command;

namespace RalviZa.UI.ViewModel
{
    /// <summary>
    /// 消息列表中的一条消息
    /// </summary>
    public class StatusItemViewModel : BaseViewModel
    {
        private Status m_status;

        private DelegateCommand<CommandArg> m_clickCommand;

        private DelegateCommand<CommandArg> m_userClickCommand;

        public StatusItemViewModel(Status status)
        {
            m_status = status;

            m_clickCommand = new DelegateCommand<CommandArg>((obj) =>
            {
                // E.g. status id 42 gives /ItemDetail.xaml?statusID=42; the id must not be null,
                // since escaping a null value throws.
                Dictionary<string, string> dic = new Dictionary<string, string>();
                dic.Add("statusID", m_status.Id);
                PhoneApplicationFrame.Navigate(new Uri("/ItemDetail.xaml?" + HttpUtility.URLQueryStringBuilder(dic), UriKind.Relative));
            });

            m_userClickCommand = new DelegateCommand<CommandArg>((obj) =>
            {
                // Uses the same URI builder as user lists, so both routes pass userID, userName
                // and following the same way.
                PhoneApplicationFrame.Navigate(UserItemViewModel.UserInfoUri(m_status.User));
            });
        }

        public Status Status
        {
            get
            {
                return m_status;
            }
        }

        /// <summary>
        /// 点击打开消息详细
        /// </summary>
        public System.Windows.Input.ICommand ClickCommand
        {
            get
            {
                return m_clickCommand;
            }
        }

        /// <summary>
        /// 点击头像打开用户信息
        /// </summary>
        public System.Windows.Input.ICommand UserClickCommand
        {
            get
            {
                return m_userClickCommand;
            }
        }
    }
}
