/*
 * Backs a page for sending a direct message to one user. The recipient ID and name, and an
 * optional reply ID and reply text, come from the navigation query string; the message text
 * arrives through PublishCommand's arguments. Publishing checks the text, then starts a
 * SendDirectMsgTask with the stored Account and Password settings. That task's started, completed
 * and exception events set IsBusy and, on completion or failure, navigate back. TextChangeCommand
 * keeps LastInputLength as the number of characters still allowed out of 140, and a separate chain
 * of JudgeFriendTask handlers can run a friend check and then a send that reuses the stored
 * content field.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Net;
using System.Windows;
using System.Windows.Input;
using RalviZa.Task;
using RalviZa.UI.View;
using RalviZa.Utiltiy;
using RalviZa.Utiltiy.Command;

namespace RalviZa.UI.ViewModel
{
    public class SendDirectMsgViewModel : PageViewModel
    {
        /// <summary>
        /// Upper bound on message length. Both the remaining-count display and the publish check
        /// measure against it, so a text of exactly 140 characters is accepted and 141 is rejected.
        /// </summary>
        private const Int32 MAX_LENGTH = 140;

        #region 从其他页面传入值相关
        /// <summary>
        /// Recipient ID and name are read without a key check, so navigation to this page has to
        /// supply userID and userName; only the two reply values below are optional.
        /// </summary>
        private String ReceiveUserID
        {
            get
            {
                return NavigationQueryString["userID"].ToString();
            }
        }

        public String ReceiveUserName
        {
            get
            {
                return NavigationQueryString["userName"].ToString();
            }
        }

        /// <summary>
        /// Null when the page was not opened as a reply. ReplyID follows the same rule and is
        /// handed to the send task as is, null included.
        /// </summary>
        public String ReplyContent
        {
            get
            {
                if (NavigationQueryString.Keys.Contains("replyContent"))
                    return NavigationQueryString["replyContent"].ToString();
                else
                    return null;
            }
        }

        private String ReplyID
        {
            get
            {
                if (NavigationQueryString.Keys.Contains("replyID"))
                    return NavigationQueryString["replyID"].ToString();
                else
                    return null;
            }
        }
        #endregion

        #region 文本改变响应
        /// <summary>
        /// Bound to text edits. Its argument's Value carries the current text length as a boxed
        /// Int32, and the handler casts it directly.
        /// </summary>
        private DelegateCommand<CommandArg> m_textChangeCommand;
        public ICommand TextChangeCommand
        {
            get
            {
                return m_textChangeCommand;
            }
        }
        #endregion

        #region 发送响应命令
        /// <summary>
        /// Takes a CommandArgs bag whose content entry holds the message text. It can execute only
        /// while no send is in progress.
        /// </summary>
        private DelegateCommand<CommandArgs> m_publishCommand;
        public ICommand PublishCommand
        {
            get
            {
                return m_publishCommand;
            }
        }
        #endregion

        #region Constructor

        public SendDirectMsgViewModel()
        {
            
            IsBusy = false;
            // Starts at the full allowance so an empty box shows 140 remaining before any text
            // event arrives.
            LastInputLength = MAX_LENGTH;

            #region 文本改变响应
            m_textChangeCommand = new DelegateCommand<CommandArg>((obj) =>
            {
                // Remaining count is the allowance minus the current length: 30 typed characters
                // give 110, and past the limit it goes negative, e.g. 150 gives -10. The
                // auto-property setter raises nothing, so the change is announced by hand on the
                // next line.
                LastInputLength = MAX_LENGTH - (Int32)obj.Value;
                FirePropertyChanged(new PropertyChangedEventArgs("LastInputLength"));
            });
            #endregion

           
            m_publishCommand = new DelegateCommand<CommandArgs>((obj) =>
                                                                {
                                                                    // Ignores taps while a send is running, in addition
                                                                    // to the CanExecute check supplied as the second
                                                                    // lambda.
                                                                    if (!IsBusy)
                                                                    {
                                                                        // Kept in a field rather than a local so the
                                                                        // JudgeFriendTask completion handler can send the
                                                                        // same text later.
                                                                        content = obj["content"].Value.ToString();
                                                                        if (!String.IsNullOrWhiteSpace(content))
                                                                        {
                                                                            // Rejected before any network call and without
                                                                            // touching IsBusy, so the user stays on the page to
                                                                            // shorten the text.
                                                                            if (content.Length > MAX_LENGTH)
                                                                            {
                                                                                MessageBox.Show("内容过长");
                                                                                return;
                                                                            }
                                                                            //发送私信
                                                                            SendDirectMsgTask sendDirectMsgTask = new SendDirectMsgTask();
                                                                            // Handlers are attached before ExcuteTask is called.
                                                                            // IsBusy is not set here; it becomes true only when
                                                                            // the task raises its started event.
                                                                            sendDirectMsgTask.OnException += task_OnException;
                                                                            sendDirectMsgTask.OnTaskComplated += task_OnTaskComplated;
                                                                            sendDirectMsgTask.OnTaskStarted += task_OnTaskStarted;
                                                                            sendDirectMsgTask.ExcuteTask(IsolatedStorageHelper.GetSetting("Account").ToString(), IsolatedStorageHelper.GetSetting("Password").ToString(), ReceiveUserID, ReplyID, content);
                                                                        }
                                                                        else
                                                                            MessageBox.Show("请输入收信人和内容");
                                                                    }
                                                                },
                                                                (obj) =>
                                                                    {
                                                                        return !IsBusy;
                                                                    } 
                                                                  );
        }
        #endregion


        private String content = String.Empty;


        /// <summary>
        /// Backing field for IsBusy. The private setter announces both IsBusy and IsControlEnable,
        /// because the latter is derived from it and has no setter of its own.
        /// </summary>
        private Boolean m_isBusy;
        public Boolean IsBusy
        {
            get
            {
                return m_isBusy;
            }
            private set
            {
                m_isBusy = value;
                FirePropertyChanged(new PropertyChangedEventArgs("IsBusy"));
                FirePropertyChanged(new PropertyChangedEventArgs("IsControlEnable"));
            }
        }

        /// <summary>
        /// Inverse of IsBusy, for binding the enabled state of the input controls.
        /// </summary>
        public Boolean IsControlEnable
        {
            get
            {
                return !IsBusy;
            }
        }

        public Int32 LastInputLength { get; set; }

        private void judgeFriendTask1_OnTaskStarted(Object sender, EventArgs e)
        {
            IsBusy = true;
        }

        /// <summary>
        /// On a true result, starts a JudgeFriendTask for the recipient and the stored UID, wired
        /// to the second handler set. On false, shows the friends-only message and clears IsBusy
        /// while staying on the page.
        /// </summary>
        private void judgeFriendTask1_OnTaskComplated(Object sender, TaskEventArgs<Boolean> e)
        {
            if (e.Result)
            {
                JudgeFriendTask task = new JudgeFriendTask();
                task.OnException += judgeFriendTask2_OnException;
                task.OnTaskComplated += judgeFriendTask2_OnTaskComplated;
                task.OnTaskStarted += judgeFriendTask2_OnTaskStarted;
                task.ExcuteTask(IsolatedStorageHelper.GetSetting("Account").ToString(), IsolatedStorageHelper.GetSetting("Password").ToString(), ReceiveUserID, IsolatedStorageHelper.GetSetting("UID").ToString());
            }
            else
            {
                MessageBox.Show("发生错误,只有互为好友才能发送私信");
                IsBusy = false;
            }
        }

        /// <summary>
        /// Clears IsBusy, reports the HTTP status when a response exists, then navigates back. The
        /// second exception handler below behaves the same way.
        /// </summary>
        private void judgeFriendTask1_OnException(Object sendr, TaskExceptionEventArgs e)
        {
            IsBusy = false;
            if (e.Response != null)
                MessageBox.Show("发生错误 Status:" + e.Response.StatusCode.ToString());
            else
                MessageBox.Show("发生错误");
            PhoneApplicationFrame.GoBack();
        }

        private void judgeFriendTask2_OnTaskStarted(Object sender, EventArgs e)
        {
            IsBusy = true;
        }

        /// <summary>
        /// On a true result, sends the text saved in content using the same handlers as the publish
        /// command, so success and failure end the same way. On false, the user stays on the page.
        /// </summary>
        private void judgeFriendTask2_OnTaskComplated(Object sender, TaskEventArgs<Boolean> e)
        {
            if (e.Result)
            {
                SendDirectMsgTask task = new SendDirectMsgTask();
                task.OnException += task_OnException;
                task.OnTaskComplated += task_OnTaskComplated;
                task.OnTaskStarted += task_OnTaskStarted;
                task.ExcuteTask(IsolatedStorageHelper.GetSetting("Account").ToString(), IsolatedStorageHelper.GetSetting("Password").ToString(), ReceiveUserID, ReplyID, content);
            }
            else
            {
                MessageBox.Show("发生错误,只有互为好友才能发送私信");
                IsBusy = false;
            }
        }

        private void judgeFriendTask2_OnException(Object sendr, TaskExceptionEventArgs e)
        {
            IsBusy = false;
            if (e.Response != null)
                MessageBox.Show("发生错误 Status:" + e.Response.StatusCode.ToString());
            else
                MessageBox.Show("发生错误");
            PhoneApplicationFrame.GoBack();
        }

        private void task_OnTaskStarted(Object sender, EventArgs e)
        {
            IsBusy = true;
        }

        /// <summary>
        /// A Forbidden status is reported with the friends-only message, any other response with
        /// its status code, and a missing response with a plain error. Every branch then navigates
        /// back.
        /// </summary>
        private void task_OnException(Object sendr, TaskExceptionEventArgs e)
        {
            IsBusy = false;
            if (e.Response != null && e.Response.StatusCode == HttpStatusCode.Forbidden)
            {
                MessageBox.Show("发生错误,只有互为好友才能发送私信");
            }
            else if (e.Response != null)
            {
                MessageBox.Show("发生错误 Status:" + e.Response.StatusCode.ToString());
            }
            else
            {
                MessageBox.Show("发生错误");
            }
            PhoneApplicationFrame.GoBack();
        }

        /// <summary>
        /// Success always leaves the page; the result payload is not read.
        /// </summary>
        private void task_OnTaskComplated(Object sender, TaskEventArgs<Object> e)
        {
            IsBusy = false;
            PhoneApplicationFrame.GoBack();
        }
    }
}
