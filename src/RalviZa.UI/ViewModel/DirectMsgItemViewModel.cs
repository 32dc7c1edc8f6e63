/*
 * Wraps one DirectMsg for display in a list and exposes three commands that navigate away from it.
 * Each command builds a dictionary from the message, turns it into a query string and navigates.
 * Tapping the message opens the reply page addressed to the sender. Tapping the sender or the
 * recipient opens that user's profile page, along with a following flag that the profile page
 * parses as a boolean. The commands ignore their argument and read only the message given to the
 * constructor.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using RalviZa.Entity;
using RalviZa.Task;
using RalviZa.Utiltiy;
using RalviZa.Utiltiy.Command;
 
namespace RalviZa.UI.ViewModel
{
    /// <summary>
    /// The wrapped message is set only in the constructor and exposed read-only through Msg.
    /// </summary>
    public class DirectMsgItemViewModel : BaseViewModel
    {
        /// <summary>
        /// 私信
        /// </summary>
        private DirectMsg _msg;

        /// <summary>
        /// 通过构造函数传递实体类
        /// </summary>
        /// <param name="msg"></param>
        public DirectMsgItemViewModel(DirectMsg msg)
        {
            this._msg = msg;

            // Addresses the reply to the sender and carries the message's Id and Text as replyID
            // and replyContent.
            m_MsgClickCommand = new DelegateCommand<CommandArg>((obj) =>
            {

                Dictionary<string, string> dic = new Dictionary<string, string>();
                dic.Add("userID", _msg.Sender.ID);
                dic.Add("userName", _msg.Sender.ScreenName);
                dic.Add("replyID", _msg.Id);
                dic.Add("replyContent", _msg.Text);
                // URLQueryStringBuilder turns the dictionary into the query part appended after
                // "?".
                PhoneApplicationFrame.Navigate(new Uri("/SendDirectMsg.xaml?" + HttpUtility.URLQueryStringBuilder(dic), UriKind.Relative));

            });

            m_senderClickCommand = new DelegateCommand<CommandArg>((obj) =>
            {
                Dictionary<string, string> dic = new Dictionary<string, string>();
                dic.Add("userID", _msg.Sender.ID);
                dic.Add("userName", _msg.Sender.ScreenName);
                // Following.ToString() yields "True" or "False", which UserInfo.OnNavigatedTo
                // reads back with Convert.ToBoolean to label its follow button.
                dic.Add("following", _msg.Sender.Following.ToString ());
                PhoneApplicationFrame.Navigate(new Uri("/UserInfo.xaml?" + HttpUtility.URLQueryStringBuilder(dic), UriKind.Relative));
            });

            // Same shape as the sender command, but built from Recipient.
            m_recipientClickCommand = new DelegateCommand<CommandArg>((obj) =>
            {
                Dictionary<string, string> dic = new Dictionary<string, string>();
                dic.Add("userID", _msg.Recipient.ID);
                dic.Add("userName", _msg.Recipient.ScreenName);
                dic.Add("following", _msg.Recipient.Following.ToString()); 
                PhoneApplicationFrame.Navigate(new Uri("/UserInfo.xaml?" + HttpUtility.URLQueryStringBuilder(dic), UriKind.Relative));
            });

        }


        #region Property
        /// <summary>
        /// 私信
        /// </summary>
        public DirectMsg Msg
        {
            get
            {
                return this._msg;
            }
        }

        #endregion

        #region Command

        private DelegateCommand<CommandArg> m_MsgClickCommand;
        /// <summary>
        /// 私信的点击事件
        /// </summary>
        public System.Windows.Input.ICommand MsgClickCommand
        {
            get
            {
                return m_MsgClickCommand;
            }
        }

        private DelegateCommand<CommandArg> m_senderClickCommand;
        /// <summary>
        /// 发送者用户头像点击事件
        /// </summary>
        public System.Windows.Input.ICommand SenderClickCommand
        {
            get
            {
                return m_senderClickCommand;
            }
        }

        private DelegateCommand<CommandArg> m_recipientClickCommand;
        /// <summary>
        /// 接受者头像点击事件
        /// </summary>
        public System.Windows.Input.ICommand RecipientCommandClickCommand
        {
            get
            {
                return m_recipientClickCommand;
            }
        }
        #endregion
    }
}
