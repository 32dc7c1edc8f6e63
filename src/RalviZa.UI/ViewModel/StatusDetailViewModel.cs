/*
 * Backs the status detail page. It loads one status by the "statusID" navigation parameter, keeps
 * it in Content, and exposes commands to reply, repost, favorite, or open the author's profile,
 * the attached image or the status being replied to. Loading and favoriting run tasks whose
 * started, completed and exception events switch IsBusy, and IsBusy gates both commands so a
 * second request is not sent while one runs. Content stays null until a load completes, and
 * NavigationQueryString must be set before LoadStatusCommand runs. Each request reads the Account
 * and Password settings from isolated storage.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using RalviZa.Entity;
using RalviZa.Task;
using RalviZa.Utiltiy;
using RalviZa.Utiltiy.Command;

namespace RalviZa.UI.ViewModel
{
    /// <summary>
    /// 微博详细信息ViewMode
    /// </summary>
    public class StatusDetailViewModel : PageViewModel
    {
        #region 构造函数
        public StatusDetailViewModel()
        {
            // Starts not busy, so the load and favorite commands can run at once.
            IsBusy = false;

            // Opens ImagePage with the large photo URL. CanExecute only checks that a status has
            // been loaded.
            m_imageClickCommand = new DelegateCommand<CommandArg>((obj) =>
            {
                Dictionary<string, string> dic = new Dictionary<string, string>();
                dic.Add("imageUrl", Content.Photo.LargeUrl);
                PhoneApplicationFrame.Navigate(new Uri("/ImagePage.xaml?" + HttpUtility.URLQueryStringBuilder(dic), UriKind.Relative));

            }, (obj) =>
            {

                if (Content != null)
                    return true;
                return false;

            });

            // Opens the detail page again for the status this one replies to. IsReply tells
            // whether such a status exists.
            m_goToReplyToStatus = new DelegateCommand<CommandArg>((obj) =>
            {
                Dictionary<string, string> dic = new Dictionary<string, string>();
                dic.Add("statusID", Content.ReplyToStatusID);
                PhoneApplicationFrame.Navigate(new Uri("/ItemDetail.xaml?" + HttpUtility.URLQueryStringBuilder(dic), UriKind.Relative));
            });

            // Sends a request only when a status is loaded, is not yet favorited and a status ID
            // is known. If it is already favorited, a box says so ("already favorited"). With no
            // Content, nothing happens.
            m_createFavoriteCommand = new DelegateCommand<CommandArg>((obj) =>
            {
                if (Content != null && !Content.Favorited)
                {
                    if (!String.IsNullOrWhiteSpace(_statusID))
                    {
                        CreateFavoriteTask createFavoriteTask = new CreateFavoriteTask();
                        // All handlers are attached before the task starts, so no event is missed.
                        createFavoriteTask.OnException += new TaskExceptionEventHandler(createFavoriteTask_OnException);
                        createFavoriteTask.OnTaskComplated += new TaskEventHandler<object>(createFavoriteTask_OnTaskComplated);
                        createFavoriteTask.OnTaskStarted += new EventHandler(createFavoriteTask_OnTaskStarted);
                        createFavoriteTask.ExcuteCreateFavoriteTask(IsolatedStorageHelper.GetSetting("Account").ToString(),
                            IsolatedStorageHelper.GetSetting("Password").ToString(), _statusID);
                    }
                }
                else if (Content != null && Content.Favorited)
                {
                    MessageBox.Show("已收藏该消息", String.Empty, MessageBoxButton.OK);
                }
            }, (obj) => !IsBusy);

            m_loadStatusCommand = new DelegateCommand<CommandArg>((obj) =>
            {
                // Busy is checked again inside, because Execute can be called without first
                // calling CanExecute.
                if (!IsBusy)
                {
                    // The ID saved here is the one the favorite command sends later, so favoriting
                    // needs a load to have run first.
                    _statusID = NavigationQueryString["statusID"];
                    GetStatusTask task = new GetStatusTask();
                    task.OnException += new TaskExceptionEventHandler(task_OnException);
                    task.OnTaskComplated += new TaskEventHandler<RalviZa.Entity.Status>(task_OnTaskComplated);
                    task.OnTaskStarted += new EventHandler(task_OnTaskStarted);
                    task.ExcuteTask(IsolatedStorageHelper.GetSetting("Account").ToString(),
                       IsolatedStorageHelper.GetSetting("Password").ToString(), _statusID);
                }
            }, (obj) => !IsBusy);

            // Repost passes the status ID, its text and the author's screen name to PublishStatus.
            // It does nothing while busy or before a load.
            m_repostStatusCommand = new DelegateCommand<CommandArg>((obj) =>
            {
                if (!IsBusy && Content != null)
                {
                    Dictionary<string, string> dic = new Dictionary<string, string>();
                    dic.Add("statusID", Content.Id);
                    dic.Add("content", Content.Text);
                    dic.Add("userName", Content.User.ScreenName);
                    string query = HttpUtility.URLQueryStringBuilder(dic);
                    PhoneApplicationFrame.Navigate(new Uri("/PublishStatus.xaml?" + query, UriKind.Relative));
                }
            });

            m_replyStatusCommand = new DelegateCommand<CommandArg>((obj) =>
            {
                if (!IsBusy && Content != null)
                {
                    Dictionary<string, string> dic = new Dictionary<string, string>();
                    dic.Add("statusID", Content.Id);
                    dic.Add("userName", Content.User.ScreenName);
                    dic.Add("userID", Content.User.ID);
                    dic.Add("replyContent", Content.Text);
                    // The isReply flag ("True") and the author's userID are what set a reply apart
                    // from the repost query.
                    dic.Add("isReply", true.ToString());
                    string query = HttpUtility.URLQueryStringBuilder(dic);
                    PhoneApplicationFrame.Navigate(new Uri("/PublishStatus.xaml?" + query, UriKind.Relative));
                }
            });

            // Opens the author's profile. "following" is sent as "True" or "False" for UserInfo to
            // parse.
            m_userClickCommand = new DelegateCommand<CommandArg>((obj) =>
            {
                Dictionary<string, string> dic = new Dictionary<string, string>();
                dic.Add("userID", Content.User.ID);
                dic.Add("userName", Content.User.ScreenName);
                dic.Add("following", Content.User.Following.ToString());

                string query = HttpUtility.URLQueryStringBuilder(dic);
                PhoneApplicationFrame.Navigate(new Uri("/UserInfo.xaml?" + query, UriKind.Relative));

            }, (obj) =>
            {

                if (Content != null)
                    return true;
                return false;
            });

        }
        #endregion

        #region Property

        private Boolean _isBusy;
        /// <summary>
        /// The setter raises PropertyChanged on every assignment, even when the value is unchanged.
        /// </summary>
        public Boolean IsBusy
        {
            get
            {
                return _isBusy;
            }
            set
            {
                _isBusy = value;
                FirePropertyChanged(new PropertyChangedEventArgs("IsBusy"));
            }
        }

        /// <summary>
        /// Content raises no change notification itself; the load-complete handler fires "Content"
        /// and "IsReply" by hand.
        /// </summary>
        public Status Content
        {
            set;
            get;
        }
        public String RTFContent
        {
            get;
            set;
        }

        #region 微博显示的相关属性

        /// <summary>
        /// 该微博是否是回复
        /// </summary>
        public Boolean IsReply
        {
            get
            {
                // True only once a status is loaded and its ReplyToStatusID is non-blank; an ID of
                // only whitespace counts as none.
                if (Content != null && Content.ReplyToStatusID != null &&
                    !String.IsNullOrWhiteSpace(Content.ReplyToStatusID))
                    return true;
                return false;
            }
        }

        #endregion

        #region Command

        private DelegateCommand<CommandArg> m_loadStatusCommand;
        public System.Windows.Input.ICommand LoadStatusCommand
        {
            get
            {
                return m_loadStatusCommand;
            }
        }

        private DelegateCommand<CommandArg> m_replyStatusCommand;
        public System.Windows.Input.ICommand ReplyStatusCommand
        {
            get
            {
                return m_replyStatusCommand;
            }
        }

        private DelegateCommand<CommandArg> m_repostStatusCommand;
        public System.Windows.Input.ICommand RepostStatusCommand
        {
            get
            {
                return m_repostStatusCommand;
            }
        }

        private DelegateCommand<CommandArg> m_createFavoriteCommand;
        public  System.Windows.Input.ICommand CreateFavoriteCommand
        {
            get
            {
                return m_createFavoriteCommand;
            }
        }
        private DelegateCommand<CommandArg> m_goToReplyToStatus;
        public System.Windows.Input.ICommand GoToReplyToStatus
        {
            get
            {
                return m_goToReplyToStatus;
            }
        }
        private DelegateCommand<CommandArg> m_userClickCommand;
        public System.Windows.Input.ICommand UserClickCommand
        {
            get
            {
                return m_userClickCommand;
            }
        }
        private DelegateCommand<CommandArg> m_imageClickCommand;
        public System.Windows.Input.ICommand ImageClickCommand
        {
            get
            {
                return m_imageClickCommand;
            }
        }
        #endregion
        /// <summary>
        /// ID from the last load request, reused by the favorite command.
        /// </summary>
        String _statusID;

        #endregion

        #region 页面加载事件

        private void createFavoriteTask_OnTaskStarted(object sender, EventArgs e)
        {
            IsBusy = true;
        }

        private void createFavoriteTask_OnTaskComplated(object sender, TaskEventArgs<object> e)
        {
            IsBusy = false;
            // Marking the local copy favorited makes a second tap show the "already favorited" box
            // instead of sending again. The box that follows reads "favorited".
            Content.Favorited = true;
            MessageBox.Show("收藏成功", String.Empty, MessageBoxButton.OK);
        }

        private void createFavoriteTask_OnException(object sendr, TaskExceptionEventArgs e)
        {
            IsBusy = false;
            // Shows the HTTP status code when a response came back; otherwise only a generic
            // error.
            if (e.Response != null)
                MessageBox.Show("发生错误 Status:" + e.Response.StatusCode.ToString(), String.Empty, MessageBoxButton.OK);
            else
                MessageBox.Show("发生错误", String.Empty, MessageBoxButton.OK);
        }
        void task_OnTaskStarted(object sender, EventArgs e)
        {
            IsBusy = true;
        }
        void task_OnTaskComplated(object sender, TaskEventArgs<Status> e)
        {
            IsBusy = false;
            // Replaces Content with the loaded status, then fires "Content" and "IsReply" so
            // bindings on both refresh.
            Content = e.Result;
            RTFContent = "<Section><Paragraph></<Paragraph></Section>";
            FirePropertyChanged(new PropertyChangedEventArgs("Content"));
            FirePropertyChanged(new PropertyChangedEventArgs("IsReply"));
        }
        void task_OnException(object sendr, TaskExceptionEventArgs e)
        {
            // Clears busy first, so the commands can be retried after the error box.
            IsBusy = false;
            if (e.Response != null)
                MessageBox.Show("发生错误 Status:" + e.Response.StatusCode.ToString(), String.Empty, MessageBoxButton.OK);
            else
                MessageBox.Show("发生错误", String.Empty, MessageBoxButton.OK);
        }
        #endregion
    }
}
