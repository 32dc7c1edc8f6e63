/*
 * Backs a search-result page with two commands. Each execution builds a new task, subscribes this
 * object's started, completed and exception handlers to it, and runs it with the account and
 * password from isolated storage and the query from the navigation query string. Started handlers
 * raise a per-command busy flag, which the command's can-execute check reads and IsBusy combines;
 * completion and exception handlers lower it and announce IsBusy. Search results are merged into
 * StatusItems by AddStatuses, which skips repeated ids and puts newer pages at the top and older
 * pages at the bottom.
 */
using System;
using RalviZa.Utiltiy.Command;
using System.ComponentModel;
using System.Collections.ObjectModel;
using RalviZa.Entity;
using RalviZa.Task;
using System.Windows;
using RalviZa.Utiltiy;


namespace RalviZa.UI.ViewModel
{
    public class SearchResultViewModel : PageViewModel
    {
        private DelegateCommand<CommandArg> m_searchCommand;
        private DelegateCommand<CommandArg> m_createSavedSearchCommand;
        /// <summary>
        /// Set true only by the search task's started handler, not by Execute itself, and cleared
        /// by its completion or exception handler.
        /// </summary>
        private bool m_isSearchCommandBusy;
        private bool m_isCreateSavedSearchBusy;

        /// <summary>
        /// Looked up under the "query" key on each access, so NavigationQueryString must be set
        /// before either command runs.
        /// </summary>
        public string Query { get { return NavigationQueryString["query"].ToString(); } }

        public System.Windows.Input.ICommand SearchCommand { get { return m_searchCommand; } }
        public System.Windows.Input.ICommand CreateSavedSearchCommand { get { return m_createSavedSearchCommand; } }

        public bool IsBusy
        {
            // True while either task sits between its started event and its completion or
            // exception; each handler that changes a flag raises a notification for this property.
            get { return m_isCreateSavedSearchBusy || m_isSearchCommandBusy; }
        }

        private ObservableCollection<StatusItemViewModel> m_statusItems = new ObservableCollection<StatusItemViewModel>();
        public ObservableCollection<StatusItemViewModel> StatusItems
        {
            get { return m_statusItems; }

        }

        public SearchResultViewModel()
        {
            m_isSearchCommandBusy = false;
            m_isCreateSavedSearchBusy = false;

            // Saves the current query as a saved search for the stored account; the command
            // argument is not used.
            m_createSavedSearchCommand = new DelegateCommand<CommandArg>(
                            (obj) =>
                            {
                                CreateSavedSearchTask weiboTask = new CreateSavedSearchTask();
                                weiboTask.OnException += createSavedSearchTask_OnException;

                                weiboTask.OnTaskComplated += createSavedSearchTask_OnTaskComplated;

                                weiboTask.OnTaskStarted += createSavedSearchTask_OnTaskStarted;

                                weiboTask.ExcuteTask(IsolatedStorageHelper.GetSetting("Account").ToString(),
                                                         IsolatedStorageHelper.GetSetting("Password").ToString(),
                                                         Query);
 

                            },
                                                (obj) =>
                                                {
                                                    return !m_isCreateSavedSearchBusy;
                                                    
                                                }
                            );

            // Fetches a page of search results for Query; the argument decides which page.
            m_searchCommand = new DelegateCommand<CommandArg>(
                                             (obj) =>
                                             {
                                                 PublicSearchTask weiboTask = new PublicSearchTask();
                                                 weiboTask.OnException += publicSearchTask_OnException;

                                                 weiboTask.OnTaskComplated += publicSearchTask_OnTaskComplated;

                                                 weiboTask.OnTaskStarted += publicSearchTask_OnTaskStarted;

                                                 // Both ids stay null when the list is empty, so the
                                                 // first search passes no paging ids.
                                                 string maxId=null;
                                                 string sinceId = null;
                                                // A null argument means refresh and asks for items
                                                // newer than the first one; otherwise true asks for
                                                // items older than the last one (maxId) and false
                                                // for items newer than the first one (sinceId).
                                                if (obj != null)
                                                {//上下
                                                    // Unboxing cast: obj.Value must be a boolean, or
                                                    // this throws InvalidCastException.
                                                    if (!((bool)obj.Value))//下
                                                    {
                                                        if (m_statusItems.Count > 0)
                                                            sinceId = m_statusItems[0].Status.Id;
                                                    }
                                                    else//上
                                                    {
                                                        if (m_statusItems.Count > 0)
                                                            maxId = m_statusItems[m_statusItems.Count - 1].Status.Id;
                                                    }
                                                }
                                                else
                                                {//else 刷新最新
                                                    if (m_statusItems.Count > 0)
                                                        sinceId = m_statusItems[0].Status.Id;
                                                }
                                                weiboTask.ExcuteTask(IsolatedStorageHelper.GetSetting("Account").ToString(),
                                                                          IsolatedStorageHelper.GetSetting("Password").ToString(),
                                                                          Query,
                                                                          maxId,
                                                                          sinceId);

                                             },
                                                (obj) =>
                                                {
                                                    return !m_isSearchCommandBusy;
                                                  
                                                }
                            );
        }

        void createSavedSearchTask_OnTaskStarted(object sender, EventArgs e)
        {
            m_isCreateSavedSearchBusy = true;
            FirePropertyChanged(new PropertyChangedEventArgs("IsBusy"));
        }

        /// <summary>
        /// The busy flag is cleared before the confirmation box is shown; the new saved search is
        /// not added to any list here.
        /// </summary>
        void createSavedSearchTask_OnTaskComplated(object sender, TaskEventArgs<object> e)
        {
            m_isCreateSavedSearchBusy = false;
            FirePropertyChanged(new PropertyChangedEventArgs("IsBusy"));
            MessageBox.Show("添加关注成功", string.Empty, MessageBoxButton.OK);
        }

        /// <summary>
        /// Shows the response's status code when the exception carries a response, otherwise a
        /// generic error; the flag is cleared and announced first so the command can run again.
        /// </summary>
        void createSavedSearchTask_OnException(object sendr, TaskExceptionEventArgs e)
        {
            m_isCreateSavedSearchBusy = false;
            FirePropertyChanged(new PropertyChangedEventArgs("IsBusy"));
            if (e.Response != null)
            {
                MessageBox.Show("发生错误 Status:" + e.Response.StatusCode.ToString(), string.Empty, MessageBoxButton.OK);
            }
            else
            {
                MessageBox.Show("发生错误", string.Empty, MessageBoxButton.OK);
            }
        }

        void publicSearchTask_OnTaskStarted(object sender, EventArgs e)
        {
            m_isSearchCommandBusy = true;
            FirePropertyChanged(new PropertyChangedEventArgs("IsBusy"));
        }

        /// <summary>
        /// Merges only when both the result and its items are present; a missing result leaves
        /// StatusItems unchanged but still clears the flag and raises both notifications.
        /// </summary>
        void publicSearchTask_OnTaskComplated(object sender, TaskEventArgs<Statuses> e)
        {
            m_isSearchCommandBusy = false;

            if (e.Result != null && e.Result.Items != null)
            {
                AddStatuses(m_statusItems, e.Result.Items);
            }
            FirePropertyChanged(new PropertyChangedEventArgs("StatusItems"));
            FirePropertyChanged(new PropertyChangedEventArgs("IsBusy"));
        }

        /// <summary>
        /// Unlike the saved-search handler, IsBusy is announced only after the message box is
        /// dismissed, since MessageBox.Show blocks until then.
        /// </summary>
        void publicSearchTask_OnException(object sendr, TaskExceptionEventArgs e)
        {
            m_isSearchCommandBusy = false;
            if (e.Response != null)
            {
                MessageBox.Show("发生错误 Status:" + e.Response.StatusCode.ToString(), string.Empty, MessageBoxButton.OK);
            }
            else
            {
                MessageBox.Show("发生错误", string.Empty, MessageBoxButton.OK);
            }
            FirePropertyChanged(new PropertyChangedEventArgs("IsBusy"));
        }

        /// <summary>
        /// Merges one page of results, treating index 0 of each list as the newest item by
        /// CreateTime. An empty target takes every source item in order, with no id check.
        /// Otherwise the page is appended when its first and last items are no newer than the
        /// target's, or prepended when both are no older. A page fitting neither test is dropped
        /// whole, such as target [t=50 … t=10] with page [t=60 … t=5].
        /// </summary>
        void AddStatuses(ObservableCollection<StatusItemViewModel> targetList, ObservableCollection<Status> source)
        {
            if (source != null && source.Count > 0)
            {
                if (targetList.Count != 0)
                {
                    // 上拉更多
                    if (targetList[0].Status.CreateTime >= source[0].CreateTime
                        && targetList[targetList.Count - 1].Status.CreateTime >= source[source.Count - 1].CreateTime
                        )
                    {
                        // Equal timestamps at both ends pass this test first, so a repeated page
                        // lands here and every item is skipped as a duplicate.
                        for (int i = 0; i < source.Count; i++)
                        {
                            bool exsistOne = false;
                            // Linear scan of the whole target for each source item, so cost grows
                            // with the product of both list sizes.
                            foreach (var itemvm in targetList)
                            {
                                if (itemvm.Status.Id == source[i].Id)
                                {
                                    exsistOne = true;
                                    break;
                                }
                            }
                            if (!exsistOne)
                            {
                                targetList.Add(new StatusItemViewModel(source[i]));
                            }

                        }
                    }
                    //下拉刷新
                    else if (targetList[0].Status.CreateTime <= source[0].CreateTime
                        && targetList[targetList.Count - 1].Status.CreateTime <= source[source.Count - 1].CreateTime
                         )
                    {
                        // Walks the page from last to first, inserting each at index 0, so the
                        // page keeps its order at the top: target [t=50, t=40] with page [t=70,
                        // t=60] inserts 60 then 70, giving [70, 60, 50, 40].
                        for (int i = source.Count - 1; i >= 0; i--)
                        {
                            bool exsistOne = false;
                            foreach (var itemvm in targetList)
                            {
                                if (itemvm.Status.Id == source[i].Id)
                                {
                                    exsistOne = true;
                                    break;
                                }
                            }
                            if (!exsistOne)
                            {
                                targetList.Insert(0, new StatusItemViewModel(source[i]));
                            }
                        }
                    }
                }
                else
                {
                    for (int i = 0; i < source.Count; i++)
                    {
                        targetList.Add(new StatusItemViewModel(source[i]));
                    }
                }
            }
        }
    }
}
