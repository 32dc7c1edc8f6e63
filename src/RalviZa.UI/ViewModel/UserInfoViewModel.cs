/*
 * Drives a user profile page laid out as a four-tab pivot: profile details, the user's statuses,
 * followers and friends, plus follow/unfollow, reply and direct-message actions. Each command
 * built in the constructor creates a fresh task object, hooks its started, completed and exception
 * handlers, and starts it with the stored account and password and the user ID from the navigation
 * query string. Each kind of request has its own busy flag. The flag is set when the task starts
 * and cleared when it completes or fails. Commands refuse to run while their own flag is set, and
 * IsBusy reports whether any flag is set. Loaded users are appended page by page, while statuses
 * are merged through AddStatuses, which skips IDs already shown and puts the new batch at the top
 * or bottom depending on its creation times.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;

using Microsoft.Phone.Shell;
using Microsoft.Phone.Controls;

using RalviZa.Entity;
using RalviZa.Task;
using RalviZa.Utiltiy;
using RalviZa.Utiltiy.Command;

namespace RalviZa.UI.ViewModel
{
    public class UserInfoViewMode : PageViewModel
    {

        #region PrivateProperty
        /// <summary>
        /// Status rows for the statuses tab; AddStatuses keeps the first entry as the newest and
        /// the last as the oldest, and the load command reads the IDs at both ends to page forward
        /// or back.
        /// </summary>
        private ObservableCollection<StatusItemViewModel> m_userStatuses = new ObservableCollection<StatusItemViewModel>();
        private ObservableCollection<UserItemViewModel> m_followers = new ObservableCollection<UserItemViewModel>();
        /// <summary>
        /// Next followers page to request; starts at 1 and is advanced only by the followers
        /// completion handler.
        /// </summary>
        private int m_followersPage = 1;
        private ObservableCollection<UserItemViewModel> m_friends = new ObservableCollection<UserItemViewModel>();
        /// <summary>
        /// Next friends page to request; starts at 1 and is advanced only by the friends completion
        /// handler.
        /// </summary>
        private int m_friendsPage = 1;
        /// <summary>
        /// Count of statuses asked for per request; the follower and friend requests pass a page
        /// number instead and use no size from here.
        /// </summary>
        private const int PAGE_SIZE = 20;
        #endregion

        #region Constructor
        public UserInfoViewMode()
        {
            // Opens the publish page with the text pre-filled as a mention, e.g. user name "abc"
            // gives content "@abc " with a trailing space so typing can continue after it.
            m_replyUserCommand = new DelegateCommand<CommandArg>((CommandArg obj) =>
            {
                Dictionary<string, string> dict = new Dictionary<string, string>();
                dict.Add("content", "@" + UserName + " " );
                PhoneApplicationFrame.Navigate(new Uri("/PublishStatus.xaml?" + HttpUtility.URLQueryStringBuilder(dict), UriKind.Relative));
            });

            m_createOrDestroyFriend = new DelegateCommand<CommandArg>((CommandArg obj) =>
            {
                // The button arrives as the command argument and is kept in a field, because the
                // completion handlers relabel it later and rely on this assignment having run
                // first.
                m_createOrDistoryFriendButton = obj.Value as ApplicationBarIconButton;
                // Labels the button with the action matching the current Following state, before
                // any request runs.
                if (User.Following)
                    m_createOrDistoryFriendButton.Text = "取消关注";
                else
                    m_createOrDistoryFriendButton.Text = "关注";

                // The same Following flag picks the request: a follow request when not following,
                // otherwise an unfollow request only after the user confirms the dialog with OK.
                if (!User.Following)
                {
                    RalviZa.Task.CreateFriendTask task = new CreateFriendTask();
                    task.OnException += new TaskExceptionEventHandler(createFriendTask_OnException);
                    task.OnTaskComplated += new TaskEventHandler<object>(createFriendTask_OnTaskComplated);
                    task.OnTaskStarted += new EventHandler(createFriendTask_OnTaskStarted);
                    task.ExcuteTask(IsolatedStorageHelper.GetSetting("Account").ToString(), IsolatedStorageHelper.GetSetting("Password").ToString(), UserID);
                }
                else
                {
                    if (MessageBox.Show("是否取消关注", string.Empty, MessageBoxButton.OKCancel) == MessageBoxResult.OK)
                    {
                        RalviZa.Task.DistoryFriendTask task = new DistoryFriendTask();
                        task.OnException += new TaskExceptionEventHandler(distoryFriendTask_OnException);
                        task.OnTaskComplated += new TaskEventHandler<object>(distoryFriendTask_OnTaskComplated);
                        task.OnTaskStarted += new EventHandler(distoryFriendTask_OnTaskStarted);
                        task.ExcuteTask(IsolatedStorageHelper.GetSetting("Account").ToString(), IsolatedStorageHelper.GetSetting("Password").ToString(), UserID);
                    }

                }
            },
            (CommandArg obj) =>
            {
                // User must be loaded because the execute body reads User.Following, and a second
                // follow or unfollow request cannot start while one is running.
                return !m_isCreateOrDistoryFriendTaskBusy && User != null;
            });

            m_sendDirectMsgCommand = new DelegateCommand<CommandArg>((CommandArg obj) =>
            {
                Dictionary<string, string> dict = new Dictionary<string, string>();
                // Passes the viewed user's ID and name on to the direct-message page as query
                // parameters.
                dict.Add("userID", UserID);
                dict.Add("userName", UserName);
                PhoneApplicationFrame.Navigate(new Uri("/SendDirectMsg.xaml?" + HttpUtility.URLQueryStringBuilder(dict), UriKind.Relative));
            });

            m_pivotSelectionChangedCommand = new DelegateCommand<CommandArg>((CommandArg obj) =>
            {
                // The argument's Value is expected to be the Pivot itself, and its selected index
                // chooses which tab's data to load.
                Pivot target = obj.Value as Pivot;
                switch (target.SelectedIndex)
                {
                    case 0:
                        // The profile tab loads only once: after the completion handler sets User,
                        // revisiting the tab does nothing.
                        if (User == null && m_loadUserInfoCommand.CanExecute(null))
                        {
                            m_loadUserInfoCommand.Execute(null);
                        }
                        break;
                    case 1:
                        // The statuses tab reloads on every visit; the null argument makes the
                        // load command ask only for statuses newer than the first one shown.
                        if (m_loadUserStatusesCommand.CanExecute(null))
                        {
                            m_loadUserStatusesCommand.Execute(null);
                        }
                        break;
                    case 2:
                        // Followers and friends load their first page only while their list is
                        // still empty; later pages must come from direct calls to the load
                        // commands.
                        if (m_loadUserFollowersCommand.CanExecute(null) && m_followers.Count == 0)
                        {
                            m_loadUserFollowersCommand.Execute(null);
                        }
                        break;
                    case 3:
                        if (m_loadUserFriendCommand.CanExecute(null) && m_friends.Count == 0)
                        {
                            m_loadUserFriendCommand.Execute(null);
                        }
                        break;
                }
            });

            m_loadUserInfoCommand = new DelegateCommand<CommandArg>((CommandArg obj) =>
            {
                GetUserInfoTask task = new GetUserInfoTask();
                task.OnException += new TaskExceptionEventHandler(getUserInfoTask_OnException);
                task.OnTaskComplated += new TaskEventHandler<User>(getUserInfoTask_OnTaskComplated);
                task.OnTaskStarted += new EventHandler(getUserInfoTask_OnTaskStarted);
                // Credentials come from the "Account" and "Password" settings; the user ID comes
                // from the page's query string.
                task.ExcuteTask(IsolatedStorageHelper.GetSetting("Account").ToString(), IsolatedStorageHelper.GetSetting("Password").ToString(), UserID);
            }, (CommandArg obj) =>
            {
                return !m_isLoadUserInfoBusy;
            });

            m_loadUserStatusesCommand = new DelegateCommand<CommandArg>((CommandArg obj) =>
            {
                // Exactly one of sinceID and maxID is set, or neither when the list is empty, in
                // which case the first page is fetched.
                string sinceID = null;
                string maxID = null;
                if (obj != null && obj.Value != null)
                {
                    // A boxed bool in Value picks the direction: true asks for statuses older than
                    // the last one shown (maxID), false asks for newer ones than the first
                    // (sinceID).
                    bool loadMore = (bool)obj.Value;
                    if (loadMore)
                    {
                        if (m_userStatuses.Count > 0)
                        {
                            // The last entry is the oldest, so its ID bounds a request for older
                            // statuses.
                            maxID = m_userStatuses[m_userStatuses.Count - 1].Status.Id;
                        }
                    }
                    else
                    {
                        if (m_userStatuses.Count > 0)
                        {
                            sinceID = m_userStatuses[0].Status.Id;
                        }
                    }
                }
                else
                {
                    // No argument behaves like false: only statuses newer than the current top one
                    // are requested.
                    if (m_userStatuses.Count > 0)
                    {
                        sinceID = m_userStatuses[0].Status.Id;
                    }
                }

                GetUserStatusesTask task = new GetUserStatusesTask();
                task.OnException += new TaskExceptionEventHandler(getUserStatusesTask_OnException);
                task.OnTaskComplated += new TaskEventHandler<Statuses>(getUserStatusesTask_OnTaskComplated);
                task.OnTaskStarted += new EventHandler(getUserStatusesTask_OnTaskStarted);
                task.ExcuteTask(
                    IsolatedStorageHelper.GetSetting("Account").ToString(), 
                    IsolatedStorageHelper.GetSetting("Password").ToString(),
                    maxID,
                    sinceID,
                    PAGE_SIZE,
                    UserID);
            }, (CommandArg obj) =>
            {
                return !m_isLoadUserStatusesBusy;
            });

            m_loadUserFollowersCommand = new DelegateCommand<CommandArg>((CommandArg obj) =>
            {
                GetFollowersTask task = new GetFollowersTask();
                task.OnException += new TaskExceptionEventHandler(getFollowersTask_OnException);
                task.OnTaskComplated += new TaskEventHandler<Users>(getFollowersTask_OnTaskComplated);
                task.OnTaskStarted += new EventHandler(getFollowersTask_OnTaskStarted);
                // Requests the page in m_followersPage, so repeated calls walk forward one page at
                // a time.
                task.ExcuteTask(IsolatedStorageHelper.GetSetting("Account").ToString(), IsolatedStorageHelper.GetSetting("Password").ToString(),UserID, m_followersPage);
            }, (CommandArg obj) =>
            {
                return !m_isLoadUserFollowersBusy;
            });

            m_loadUserFriendCommand = new DelegateCommand<CommandArg>((CommandArg obj) =>
            {
                GetFriendsTask task = new GetFriendsTask();
                task.OnException += new TaskExceptionEventHandler(getFriendsTask_OnException);
                task.OnTaskComplated += new TaskEventHandler<Users>(getFriendsTask_OnTaskComplated);
                task.OnTaskStarted += new EventHandler(getFriendsTask_OnTaskStarted);
                // Same paging scheme as followers, driven by m_friendsPage.
                task.ExcuteTask(IsolatedStorageHelper.GetSetting("Account").ToString(), IsolatedStorageHelper.GetSetting("Password").ToString(),UserID, m_friendsPage);
            }, (CommandArg obj) =>
            {
                return !m_isLoadUserFriendsBusy;
            });

        }
        #endregion

        #region ICommand
        /// <summary>
        /// Each load command is paired with a busy flag that its CanExecute checks and that only
        /// its task handlers change.
        /// </summary>
        private DelegateCommand<CommandArg> m_loadUserInfoCommand;
        private bool m_isLoadUserInfoBusy = false;
        private bool m_isLoadUserFriendsBusy = false;
        private DelegateCommand<CommandArg> m_loadUserFriendCommand;
        private bool m_isLoadUserFollowersBusy = false;
        private DelegateCommand<CommandArg> m_loadUserFollowersCommand;
        private bool m_isLoadUserStatusesBusy = false;
        private DelegateCommand<CommandArg> m_loadUserStatusesCommand;
        private DelegateCommand<CommandArg> m_pivotSelectionChangedCommand;
        private DelegateCommand<CommandArg> m_sendDirectMsgCommand;
        private DelegateCommand<CommandArg> m_replyUserCommand;
        /// <summary>
        /// Shared by follow and unfollow, so neither can start while the other is running.
        /// </summary>
        private bool m_isCreateOrDistoryFriendTaskBusy = false;
        private DelegateCommand<CommandArg> m_createOrDestroyFriend;
        #endregion

        #region Event
        /// <summary>
        /// Captured by the follow/unfollow command so the completion handlers can relabel it.
        /// </summary>
        private ApplicationBarIconButton m_createOrDistoryFriendButton = null;
        /// <summary>
        /// Each started handler sets its own flag and raises IsBusy, since IsBusy is computed and
        /// has no setter to raise it.
        /// </summary>
        private void distoryFriendTask_OnTaskStarted(object sender, EventArgs e)
        {
            m_isCreateOrDistoryFriendTaskBusy = true;
            FirePropertyChanged(new PropertyChangedEventArgs("IsBusy"));
        }

        private void distoryFriendTask_OnTaskComplated(object sender, TaskEventArgs<object> e)
        {
            m_isCreateOrDistoryFriendTaskBusy = false;
            // After unfollowing, the button offers to follow again, and the local flag is flipped
            // so the next command run chooses the follow branch.
            m_createOrDistoryFriendButton.Text = "关注";
            User.Following = false;
            FirePropertyChanged(new PropertyChangedEventArgs("IsBusy"));
            MessageBox.Show("解除成功",string.Empty,MessageBoxButton.OK);
        }

        private void distoryFriendTask_OnException(object sendr, TaskExceptionEventArgs e)
        {
            m_isCreateOrDistoryFriendTaskBusy = false;
            FirePropertyChanged(new PropertyChangedEventArgs("IsBusy"));

            // Shows the HTTP status code when a response came back; otherwise shows a generic
            // error.
            if(e.Response != null)
                MessageBox.Show("发生错误 Status:" + e.Response.StatusCode.ToString(), string.Empty, MessageBoxButton.OK);
            else
                MessageBox.Show("发生错误", string.Empty, MessageBoxButton.OK);
        }

        private void createFriendTask_OnTaskStarted(object sender, EventArgs e)
        {
            m_isCreateOrDistoryFriendTaskBusy = true;
            FirePropertyChanged(new PropertyChangedEventArgs("IsBusy"));
        }

        private void createFriendTask_OnTaskComplated(object sender, TaskEventArgs<object> e)
        {
            m_isCreateOrDistoryFriendTaskBusy = false;
            // After following, the button offers to unfollow, and the local flag is flipped so the
            // next command run chooses the unfollow branch.
            m_createOrDistoryFriendButton.Text = "取消关注";
            User.Following = true;
            FirePropertyChanged(new PropertyChangedEventArgs("IsBusy"));
            MessageBox.Show("添加成功", string.Empty, MessageBoxButton.OK);
        }

        private void createFriendTask_OnException(object sendr, TaskExceptionEventArgs e)
        {
            m_isCreateOrDistoryFriendTaskBusy = false;
            FirePropertyChanged(new PropertyChangedEventArgs("IsBusy"));

            if (e.Response != null)
            {
                // A 403 from the follow request gets its own message instead of the generic error
                // text; User.Following and the button label stay as they were.
                if (e.Response.StatusCode == System.Net.HttpStatusCode.Forbidden)
                {
                    MessageBox.Show("已发送请求", string.Empty, MessageBoxButton.OK);
                }
                else
                {
                    MessageBox.Show("发生错误 Status:" + e.Response.StatusCode.ToString(), string.Empty, MessageBoxButton.OK);
                }
            }
            else
                MessageBox.Show("发生错误", string.Empty, MessageBoxButton.OK);
        }

        private void getFriendsTask_OnTaskStarted(object sender, EventArgs e)
        {
            m_isLoadUserFriendsBusy = true;
            FirePropertyChanged(new PropertyChangedEventArgs("IsBusy"));
        }

        private void getFriendsTask_OnTaskComplated(object sender, TaskEventArgs<Users> e)
        {
            Users result = e.Result;
            // A null result or item list adds nothing, but the page counter below still advances.
            if (result != null && result.Item != null)
            {
                foreach (var item in result.Item)
                {
                    m_friends.Add(new UserItemViewModel(item));
                }
            }
            // Advanced only on success, so after two successful loads the next request is page 3,
            // while a failed request is retried with the same page.
            m_friendsPage++;

            m_isLoadUserFriendsBusy = false;
            // Raises the Friends property too, although the collection already reports its own
            // item changes.
            FirePropertyChanged(new PropertyChangedEventArgs("Friends"));
            FirePropertyChanged(new PropertyChangedEventArgs("IsBusy"));
        }

        private void getFriendsTask_OnException(object sendr, TaskExceptionEventArgs e)
        {
            m_isLoadUserFriendsBusy = false;
            FirePropertyChanged(new PropertyChangedEventArgs("IsBusy"));

            if(e.Response != null)
                MessageBox.Show("发生错误 Status:" + e.Response.StatusCode.ToString(), string.Empty, MessageBoxButton.OK);
            else
                MessageBox.Show("发生错误", string.Empty, MessageBoxButton.OK);
        }

        private void getFollowersTask_OnTaskStarted(object sender, EventArgs e)
        {
            m_isLoadUserFollowersBusy = true;
            FirePropertyChanged(new PropertyChangedEventArgs("IsBusy"));
        }

        private void getFollowersTask_OnTaskComplated(object sender, TaskEventArgs<Users> e)
        {
            Users result = e.Result;
            if (result != null && result.Item != null)
            {
                foreach (var item in result.Item)
                {
                    m_followers.Add(new UserItemViewModel(item));
                }
            }
            // Same paging rule as friends: success moves to the next page, and an exception leaves
            // the counter unchanged.
            m_followersPage++;
            m_isLoadUserFollowersBusy = false;
            FirePropertyChanged(new PropertyChangedEventArgs("IsBusy"));
            FirePropertyChanged(new PropertyChangedEventArgs("Followers"));
        }

        private void getFollowersTask_OnException(object sendr, TaskExceptionEventArgs e)
        {
            m_isLoadUserFollowersBusy = false;
            FirePropertyChanged(new PropertyChangedEventArgs("IsBusy"));

            if(e.Response != null)
                MessageBox.Show("发生错误 Status:" + e.Response.StatusCode.ToString(), string.Empty, MessageBoxButton.OK);
            else
                MessageBox.Show("发生错误", string.Empty, MessageBoxButton.OK);
        }

        private void getUserStatusesTask_OnTaskStarted(object sender, EventArgs e)
        {
            m_isLoadUserStatusesBusy = true;
            FirePropertyChanged(new PropertyChangedEventArgs("IsBusy"));
        }

        private void getUserStatusesTask_OnTaskComplated(object sender, TaskEventArgs<Statuses> e)
        {
            m_isLoadUserStatusesBusy = false;

            // The flag is cleared before merging; AddStatuses itself ignores a null or empty item
            // list.
            AddStatuses(m_userStatuses, e.Result.Items);

            FirePropertyChanged(new PropertyChangedEventArgs("UserStatuses"));
            FirePropertyChanged(new PropertyChangedEventArgs("IsBusy"));
        }

        private void getUserStatusesTask_OnException(object sendr, TaskExceptionEventArgs e)
        {
            m_isLoadUserStatusesBusy = false;
            FirePropertyChanged(new PropertyChangedEventArgs("IsBusy"));

            if(e.Response != null)
                MessageBox.Show("发生错误 Status:" + e.Response.StatusCode.ToString(), string.Empty, MessageBoxButton.OK);
            else
                MessageBox.Show("发生错误", string.Empty, MessageBoxButton.OK);
        }

        private void getUserInfoTask_OnTaskStarted(object sender, EventArgs e)
        {
            m_isLoadUserInfoBusy = true;
            FirePropertyChanged(new PropertyChangedEventArgs("IsBusy"));
        }

        private void getUserInfoTask_OnTaskComplated(object sender, TaskEventArgs<User> e)
        {
            // User is an auto-property with no change notification, so the handler raises "User"
            // itself to refresh the bindings.
            User = e.Result;
            FirePropertyChanged(new PropertyChangedEventArgs("User"));

            m_isLoadUserInfoBusy = false;
            FirePropertyChanged(new PropertyChangedEventArgs("IsBusy"));
        }

        private void getUserInfoTask_OnException(object sendr, TaskExceptionEventArgs e)
        {
            m_isLoadUserInfoBusy = false;
            FirePropertyChanged(new PropertyChangedEventArgs("IsBusy"));

            if(e.Response != null)
                MessageBox.Show("发生错误 Status:" + e.Response.StatusCode.ToString(), string.Empty, MessageBoxButton.OK);
            else
                MessageBox.Show("发生错误", string.Empty, MessageBoxButton.OK);
        }
        #endregion

        #region Public
        /// <summary>
        /// Read from the navigation query string on every access; both properties call ToString on
        /// the stored value.
        /// </summary>
        private string UserID
        {
            get { return NavigationQueryString["userID"].ToString(); }
        }

        private string UserName
        {
            get { return NavigationQueryString["userName"].ToString(); }
        }

        /// <summary>
        /// True while any of the five requests is in flight; every handler that changes a flag
        /// raises this property.
        /// </summary>
        public bool IsBusy
        {
            get { return m_isCreateOrDistoryFriendTaskBusy ||  m_isLoadUserStatusesBusy || m_isLoadUserFollowersBusy || m_isLoadUserFriendsBusy || m_isLoadUserInfoBusy; }
        }
        #region ICommand
        public ICommand LoadUserInfoCommand
        {
            get { return m_loadUserInfoCommand; }
        }
        public ICommand LoadUserFriendCommand
        {
            get { return m_loadUserFriendCommand; }
        }
        public ICommand LoadUserFollowersCommand
        {
            get { return m_loadUserFollowersCommand; }
        }
        public ICommand LoadUserStatusesCommand
        {
            get { return m_loadUserStatusesCommand; }
        }
        public ICommand PivotSelectionChangedCommand
        {
            get { return m_pivotSelectionChangedCommand; }
        }
        public ICommand SendDirectMsgCommand
        {
            get { return m_sendDirectMsgCommand; }
        }
        public ICommand ReplyUserCommand
        {
            get { return m_replyUserCommand; }
        }
        public ICommand CreateOrDestroyFriend
        {
            get { return m_createOrDestroyFriend; }
        }
        #endregion
        #region Binding Property

        /// <summary>
        /// Stays null until the profile request completes; the follow command's CanExecute and the
        /// pivot's profile case depend on that.
        /// </summary>
        public User User { get; set; }

        public ObservableCollection<StatusItemViewModel> UserStatuses
        {
            get { return m_userStatuses; }
        }

        public ObservableCollection<UserItemViewModel> Followers
        {
            get { return m_followers; }
        }

        public ObservableCollection<UserItemViewModel> Friends
        {
            get { return m_friends; }
        }
        #endregion
        #endregion

        #region Private

        /// <summary>
        /// Merges a batch into a list ordered newest first, using CreateTime to decide whether the
        /// batch belongs below or above the current entries.
        /// </summary>
        private void AddStatuses(ObservableCollection<StatusItemViewModel> targetList, ObservableCollection<Status> source)
        {
            // A null or empty batch leaves the list unchanged.
            if (source != null && source.Count > 0)
            {
                if (targetList.Count != 0)
                {
                    // Batch is no newer at both ends than the list, so it is older or equal:
                    // entries whose ID is not already listed are appended in batch order. Equal
                    // times at both ends also take this branch.
                    if ((targetList[0].Status.CreateTime >= source[0].CreateTime) && (targetList[targetList.Count - 1].Status.CreateTime >= source[source.Count - 1].CreateTime))
                    {
                        for (int i = 0; i < source.Count; i++)
                        {
                            bool isStatusExist = false;
                            // Duplicates are found by a linear ID scan over the whole list for
                            // each batch entry.
                            foreach (var oldStatus in targetList)
                            {
                                if (oldStatus.Status.Id == source[i].Id)
                                {
                                    isStatusExist = true;
                                    break;
                                }
                            }

                            if (!isStatusExist)
                            {
                                targetList.Add(new StatusItemViewModel(source[i]));
                            }
                        }
                    }
                    else if ((targetList[0].Status.CreateTime <= source[0].CreateTime) && (targetList[targetList.Count - 1].Status.CreateTime <= source[source.Count - 1].CreateTime))
                    {
                        // Walks the batch from its last entry back to its first, inserting each at
                        // index 0, so batch order is kept at the top. Example: list times [10, 5]
                        // and batch [12, 11] insert 11, then 12, giving [12, 11, 10, 5].
                        for (int i = source.Count - 1; i >= 0; i--)
                        {
                            bool isStatusExist = false;
                            foreach (var oldStatus in targetList)
                            {
                                if (oldStatus.Status.Id == source[i].Id)
                                {
                                    isStatusExist = true;
                                    break;
                                }
                            }

                            if (!isStatusExist)
                            {
                                targetList.Insert(0, new StatusItemViewModel(source[i]));
                            }
                        }
                    }
                }
                else
                {
                    // An empty list takes the whole batch in order, with no duplicate check.
                    for (int i = 0; i < source.Count; i++)
                    {
                        Status status = source[i];
                        targetList.Add(new StatusItemViewModel(status));
                    }
                }
            }
        }

        #endregion
    }
}
