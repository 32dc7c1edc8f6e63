/*
 * Drives a three-tab timeline page: latest statuses, statuses mentioning the user, and the public
 * timeline, each kept in its own ObservableCollection of StatusItemViewModel. Each timeline has a
 * load command that picks a maxID or minID from its current list and starts a fetch task with the
 * stored Account and Password and a page size of 20. It relies on that task's started, completed
 * and exception events to keep its own busy flag. Completed pages are merged by AddStatuses, which
 * appends older items or prepends newer ones and skips IDs already shown; the public list is
 * cleared first, so it is replaced instead. PivotSelectionChangedCommand runs the matching load
 * when the user switches tabs, and IsBusy is true while any of the three loads runs.
 */
using System;
using System.Windows.Input;
using System.Collections.ObjectModel;
using RalviZa.Utiltiy.Command;
using RalviZa.Entity;
using System.Windows.Controls;
using Microsoft.Phone.Controls;
using RalviZa.Task;
using RalviZa.Utiltiy;
using System.ComponentModel;

namespace RalviZa.UI.ViewModel
{
    public class StatusesViewModel : PageViewModel
    {
        //每页数量
        private const Int32 PAGE_SIZE = 20;

        #region Pivot标题属性
        /// <summary>
        /// Fixed tab headers, exposed as properties so the pivot headers can bind to them.
        /// </summary>
        private const String NEW_STATUSES_TITLE = "最新消息";
        public String NewStatusesTitle
        {
            get
            {
                return NEW_STATUSES_TITLE;
            }
        }

        private const String ABOUT_ME_STATUSES_TITLE = "@关于我的";
        public String AboutMeStatusesTitle
        {
            get
            {
                return ABOUT_ME_STATUSES_TITLE;
            }
        }

        private const String PUBLIC_STATUSES_TITLE = "随便看看";
        public String PublicStatusesTiitle
        {
            get
            {
                return PUBLIC_STATUSES_TITLE;
            }
        }
        #endregion

        /// <summary>
        /// 最新动态列表属性
        /// </summary>
        private ObservableCollection<StatusItemViewModel> m_newStatuses = new ObservableCollection<StatusItemViewModel>();
        /// <summary>
        /// The three collections are created once and never reassigned here, so bindings keep the
        /// same instance. The load commands and AddStatuses treat index 0 as the newest item and
        /// the last index as the oldest.
        /// </summary>
        public ObservableCollection<StatusItemViewModel> NewStatuses
        {
            get
            {
                return m_newStatuses;
            }
        }

        /// <summary>
        /// @关于我的属性
        /// </summary>
        private ObservableCollection<StatusItemViewModel> m_aboutMeStatuses = new ObservableCollection<StatusItemViewModel>();
        public ObservableCollection<StatusItemViewModel> AboutMeStatuses
        {
            get
            {
                return m_aboutMeStatuses;
            }
        }

        /// <summary>
        /// 公共timeline属性
        /// </summary>
        private ObservableCollection<StatusItemViewModel> m_publicStatuses = new ObservableCollection<StatusItemViewModel>();
        public ObservableCollection<StatusItemViewModel> PublicStatuses
        {
            get
            {
                return m_publicStatuses;
            }
        }

        /// <summary>
        /// 加载不同类
        /// </summary>
        private Boolean m_isLoadAboutMeStatusesTaskBusy = false;
        /// <summary>
        /// One flag per timeline, so a load on one tab does not block the others. Each load
        /// command's CanExecute reads only its own flag.
        /// </summary>
        private Boolean m_isLoadPublicStatusesTaskBusy = false;
        private Boolean m_isLoadNewStatusesTaskBusy = false;
                
        /// <summary>
        /// Aggregate of the three flags with no backing field. The task event handlers below raise
        /// its change notification by hand after changing a flag.
        /// </summary>
        public Boolean IsBusy
        {
            get
            {
                return m_isLoadAboutMeStatusesTaskBusy || m_isLoadNewStatusesTaskBusy ||m_isLoadPublicStatusesTaskBusy;
            }
        }

        #region 加载新Status Command
        /// <summary>
        /// The argument's Value is a Boolean choosing the paging direction, or the argument is null
        /// for a plain load. The about-me and public commands take the same argument.
        /// </summary>
        private DelegateCommand<CommandArg> m_loadNewStatusesCommand;
        public ICommand LoadNewStatusesCommand
        {
            get
            {
                return m_loadNewStatusesCommand;
            }
        }

        #endregion

        # region 加载@me Status Command
        private DelegateCommand<CommandArg> m_loadAboutMeStatusesCommand;
        public ICommand LoadAboutMeStatusesCommand
        {
            get
            {
                return m_loadAboutMeStatusesCommand;
            }
        }
        #endregion

        #region 加载Public Timeline Command
        private DelegateCommand<CommandArg> m_loadPublicStatusesCommand;
        public ICommand LoadPublicStatusesCommand
        {
            get
            {
                return m_loadPublicStatusesCommand;
            }
        }

        #endregion

        #region pivot选项改变calallback command
        /// <summary>
        /// Receives the Pivot control itself as the argument value and loads the timeline for the
        /// newly selected tab.
        /// </summary>
        private DelegateCommand<CommandArg> m_pivotSelectionChangedCommand;
        public ICommand PivotSelectionChangedCommand
        {
            get
            {
                return m_pivotSelectionChangedCommand;
            }
        }
        #endregion

        #region Constructor

        public StatusesViewModel()
        {
            #region pivot选项改变callback
            // The lambda reads the load command fields when it runs, not when it is created. That
            // is why it can be built before those fields are assigned further down in this
            // constructor.
            m_pivotSelectionChangedCommand = new DelegateCommand<CommandArg>((obj) =>
            {
                // Indices follow the tab order: 0 latest, 1 about me, 2 public; any other index
                // does nothing. Each load gets a null argument, which makes it take minID from the
                // first item of its list.
                switch (((Pivot)obj.Value).SelectedIndex)
                {
                    case 0://最新消息
                        // CanExecute is checked by hand here because Execute is called directly
                        // rather than through a bound control.
                        if (m_loadNewStatusesCommand.CanExecute(null))
                        {
                            m_loadNewStatusesCommand.Execute(null);
                        }
                        break;
                    case 1://关于我的
                        if (m_loadAboutMeStatusesCommand.CanExecute(null))
                        {
                            m_loadAboutMeStatusesCommand.Execute(null);
                        }
                        break;
                    case 2://随便看看
                        if (m_loadPublicStatusesCommand.CanExecute(null) && m_publicStatuses.Count == 0) //只有在首次加载的时候才调用，以后都是只有下拉的时候才调用
                        {
                            m_loadPublicStatusesCommand.Execute(null);
                        }
                        break;
                }
            });
            #endregion

            #region 加载@me Statuses Command
            m_loadAboutMeStatusesCommand = new DelegateCommand<CommandArg>((obj) =>
                                                                           {
                                                                               // The flag is set before the login check so
                                                                               // CanExecute reports false at once. It is reset on
                                                                               // the early return when no UID is stored, which
                                                                               // leaves the list untouched.
                                                                               m_isLoadAboutMeStatusesTaskBusy = true;
                                                                               if (IsolatedStorageHelper.GetSetting("UID") == null)
                                                                               {
                                                                                   m_isLoadAboutMeStatusesTaskBusy = false;
                                                                                   return;
                                                                               }
                                                                               GetAboutMeStatusesTask aboutMeTask = new GetAboutMeStatusesTask();
                                                                               // At most one of maxID and minID is set. A true
                                                                               // argument takes the last (oldest) item's ID as
                                                                               // maxID; false or a null argument takes the first
                                                                               // (newest) item's ID as minID. With an empty list,
                                                                               // both stay null.
                                                                               String maxID = null, minID = null;
                                                                               if (obj != null)
                                                                               {
                                                                                   if ((Boolean)obj.Value) //下拉刷新
                                                                                   {
                                                                                       if (m_aboutMeStatuses.Count > 0)
                                                                                       {
                                                                                           maxID = m_aboutMeStatuses[m_aboutMeStatuses.Count - 1].Status.Id;
                                                                                       }
                                                                                   }
                                                                                   else //上划刷新
                                                                                   {
                                                                                       if (m_aboutMeStatuses.Count > 0)
                                                                                           minID = m_aboutMeStatuses[0].Status.Id;
                                                                                   }
                                                                               }
                                                                               else
                                                                               {
                                                                                   if (m_aboutMeStatuses.Count > 0)
                                                                                       minID = m_aboutMeStatuses[0].Status.Id;
                                                                               }

                                                                               // Handlers are attached before ExcuteTask is called.
                                                                               // The started handler sets the flag again and raises
                                                                               // IsBusy, which this command does not do itself.
                                                                               aboutMeTask.OnTaskComplated += getAboutMeStatusesTask_OnTaskComplated;
                                                                               aboutMeTask.OnTaskStarted += getAboutMeStatusesTask_OnTaskStarted;
                                                                               aboutMeTask.OnException += getAboutMeStatusesTask_OnException;
                                                                               aboutMeTask.ExcuteTask(IsolatedStorageHelper.GetSetting("Account").ToString(), IsolatedStorageHelper.GetSetting("Password").ToString(), maxID, minID, PAGE_SIZE);                              
                                                                           },
                                                                           (obj) =>
                                                                               {
                                                                                   return !m_isLoadAboutMeStatusesTaskBusy;
                                                                               }
                                                                         );
            #endregion

            #region 加载新Statuses Command
            // Mirrors the about-me command step for step, using m_newStatuses, its own busy flag
            // and GetNewStatusesTask.
            m_loadNewStatusesCommand = new DelegateCommand<CommandArg>((obj) =>
                                                                        {
                                                                            m_isLoadNewStatusesTaskBusy = true;
                                                                            if (IsolatedStorageHelper.GetSetting("UID") == null) //未登录用户不加载
                                                                            {
                                                                                m_isLoadNewStatusesTaskBusy = false;
                                                                                return;
                                                                            }
                                                                            GetNewStatusesTask getNewStatusesTask = new GetNewStatusesTask();
                                                                            String maxID = null, minID = null;
                                                                            if (obj != null)
                                                                            {
                                                                                if ((Boolean)obj.Value) //下拉刷新
                                                                                {
                                                                                    if(m_newStatuses.Count > 0)
                                                                                        maxID = m_newStatuses[m_newStatuses.Count - 1].Status.Id;
                                                                                }
                                                                                else //上拉刷新
                                                                                {
                                                                                    if (m_newStatuses.Count > 0)
                                                                                        minID = m_newStatuses[0].Status.Id;
                                                                                }
                                                                            }
                                                                            else
                                                                            {
                                                                                if (m_newStatuses.Count > 0)
                                                                                    minID = m_newStatuses[0].Status.Id;
                                                                            }
                                                                            getNewStatusesTask.OnTaskComplated += getNewStatusesTask_OnTaskComplated;
                                                                            getNewStatusesTask.OnTaskStarted += getNewStatusesTask_OnTaskStarted;
                                                                            getNewStatusesTask.OnException += getNewStatusesTask_OnException;
                                                                            getNewStatusesTask.ExcuteTask(IsolatedStorageHelper.GetSetting("Account").ToString(), IsolatedStorageHelper.GetSetting("Password").ToString(), maxID, minID, PAGE_SIZE);                                                                           
                                                                        },
                                                                        (obj) =>
                                                                        {
                                                                            return !m_isLoadNewStatusesTaskBusy;
                                                                        } 
                                                                  );
            #endregion       

            #region 加载Public Timeline Command
            // Also mirrors the about-me command. Because its completion handler clears
            // m_publicStatuses before merging, the maxID or minID chosen here only decides which
            // page replaces the list.
            m_loadPublicStatusesCommand = new DelegateCommand<CommandArg>((obj) =>
                                                                           {
                                                                               //每次点击pivot刷新的时候会触发一次
                                                                               m_isLoadPublicStatusesTaskBusy = true;
                                                                               if (IsolatedStorageHelper.GetSetting("UID") == null) //未登录用户不加载
                                                                               {
                                                                                   m_isLoadPublicStatusesTaskBusy = false;
                                                                                   return;
                                                                               }
                                                                               GetPublicStatusesTask getPublicStatusesTask = new GetPublicStatusesTask();
                                                                               String maxID = null, minID = null;
                                                                               if (obj != null)
                                                                               {
                                                                                   if ((Boolean)obj.Value) //下拉刷新
                                                                                   {
                                                                                       if (m_publicStatuses.Count > 0)
                                                                                           maxID = m_publicStatuses[m_publicStatuses.Count - 1].Status.Id;
                                                                                   }
                                                                                   else //上拉刷新
                                                                                   {
                                                                                       if (m_publicStatuses.Count > 0)
                                                                                           minID = m_publicStatuses[0].Status.Id;
                                                                                   }
                                                                               }
                                                                               else
                                                                               {
                                                                                   if (m_publicStatuses.Count > 0)
                                                                                       minID = m_publicStatuses[0].Status.Id;
                                                                               }
                                                                               getPublicStatusesTask.OnTaskComplated += getPublicStatusesTask_OnTaskComplated;
                                                                               getPublicStatusesTask.OnTaskStarted += getPublicStatusesTask_OnTaskStarted;
                                                                               getPublicStatusesTask.OnException += getPublicStatusesTask_OnException;
                                                                               getPublicStatusesTask.ExcuteTask(IsolatedStorageHelper.GetSetting("Account").ToString(), IsolatedStorageHelper.GetSetting("Password").ToString(), maxID, minID, PAGE_SIZE);
                                                                               
                                                                           },
                                                                            (obj) =>
                                                                            {
                                                                                return !m_isLoadPublicStatusesTaskBusy;
                                                                            } 
                                                                         );
            #endregion
        }
        #endregion

        #region TaskEvent Callback
        /// <summary>
        /// Failures only clear the flag and update IsBusy. The list keeps what it had and no
        /// message is shown; the other two exception handlers do the same for their timelines.
        /// </summary>
        private void getPublicStatusesTask_OnException(Object sendr, TaskExceptionEventArgs e)
        {
            m_isLoadPublicStatusesTaskBusy = false;
            FirePropertyChanged(new PropertyChangedEventArgs("IsBusy"));
        }

        /// <summary>
        /// Sets the flag again (the command already did) and raises IsBusy, which the command
        /// itself never does.
        /// </summary>
        private void getPublicStatusesTask_OnTaskStarted(Object sender, EventArgs e)
        {
            m_isLoadPublicStatusesTaskBusy = true;
            FirePropertyChanged(new PropertyChangedEventArgs("IsBusy"));
        }

        /// <summary>
        /// Clearing first sends AddStatuses down its empty-list branch, so the new page is shown in
        /// the order the task returned it, with no duplicate check.
        /// </summary>
        private void getPublicStatusesTask_OnTaskComplated(Object sender, TaskEventArgs<Statuses> e)
        {
            m_publicStatuses.Clear();
            FirePropertyChanged(new PropertyChangedEventArgs("PublicStatuses"));//清除之前的状态，否则界面会出异常
            AddStatuses(m_publicStatuses, e.Result.Items);

            m_isLoadPublicStatusesTaskBusy = false;
            FirePropertyChanged(new PropertyChangedEventArgs("PublicStatuses"));
            FirePropertyChanged(new PropertyChangedEventArgs("IsBusy"));
        }

        private void getNewStatusesTask_OnException(Object sendr, TaskExceptionEventArgs e)
        {
            m_isLoadNewStatusesTaskBusy = false;
            FirePropertyChanged(new PropertyChangedEventArgs("IsBusy"));
        }

        private void getNewStatusesTask_OnTaskStarted(Object sender, EventArgs e)
        {
            m_isLoadNewStatusesTaskBusy = true;
            FirePropertyChanged(new PropertyChangedEventArgs("IsBusy"));
        }

        /// <summary>
        /// Merged into the existing list rather than replacing it, so paging in either direction
        /// grows the list.
        /// </summary>
        private void getNewStatusesTask_OnTaskComplated(Object sender, TaskEventArgs<Statuses> e)
        {
            AddStatuses(m_newStatuses, e.Result.Items);

            m_isLoadNewStatusesTaskBusy = false;
            FirePropertyChanged(new PropertyChangedEventArgs("NewStatuses"));
            FirePropertyChanged(new PropertyChangedEventArgs("IsBusy"));
        }

        private void getAboutMeStatusesTask_OnException(Object sendr, TaskExceptionEventArgs e)
        {
            m_isLoadAboutMeStatusesTaskBusy = false;
            FirePropertyChanged(new PropertyChangedEventArgs("IsBusy"));
        }

        private void getAboutMeStatusesTask_OnTaskStarted(Object sender, EventArgs e)
        {
            m_isLoadAboutMeStatusesTaskBusy = true;
            FirePropertyChanged(new PropertyChangedEventArgs("IsBusy"));
        }

        private void getAboutMeStatusesTask_OnTaskComplated(Object sender, TaskEventArgs<Statuses> e)
        {
            // Same merge as for the latest timeline. The flag is cleared only after the items are
            // added, so CanExecute stays false during the merge.
            AddStatuses(m_aboutMeStatuses, e.Result.Items);

            m_isLoadAboutMeStatusesTaskBusy = false;
            FirePropertyChanged(new PropertyChangedEventArgs("AboutMeStatuses"));
            FirePropertyChanged(new PropertyChangedEventArgs("IsBusy"));
        }
        #endregion

        /// <summary>
        /// 添加Status到列表
        /// </summary>
        /// <param name="targetList"></param>
        /// <param name="source"></param>
        private void AddStatuses(ObservableCollection<StatusItemViewModel> targetList, ObservableCollection<Status> source)
        {
            // A null or empty source leaves the list as it is. A non-empty list takes one of two
            // paths by comparing CreateTime at both ends: if the list's newest and oldest are each
            // at least as late as the page's, the page is appended; if each is at most as late, it
            // is prepended. A page wider than the list at both ends, or narrower at both ends,
            // fits neither test and adds nothing.
            if (source != null && source.Count > 0)
            {
                if (targetList.Count != 0)
                {
                    //targetList[0].Status.CreateTime可能小于source[0].CreateTime(普通模式插入最新的)
                    //也有可能大于source[0].CreateTime(特殊情况下例如时候用错ID加载) 
                    if (targetList[0].Status.CreateTime >= source[0].CreateTime && targetList[targetList.Count - 1].Status.CreateTime >= source[source.Count - 1].CreateTime)
                    {
                        // Each page item is checked against every list item by Id before it is
                        // added, so a status already shown, such as the boundary item of an
                        // overlapping page, is not added twice. The cost grows with list size
                        // times page size.
                        for (Int32 i = 0; i < source.Count; i++)
                        {
                            Boolean isSame = false;
                            foreach (StatusItemViewModel si in targetList)
                            {
                                if (si.Status.Id == source[i].Id)
                                {
                                    isSame = true;
                                    break;
                                }
                            }

                            if (!isSame)
                                targetList.Add(new StatusItemViewModel(source[i]));
                        }
                    }
                    else if (targetList[0].Status.CreateTime <= source[0].CreateTime && targetList[targetList.Count - 1].Status.CreateTime <= source[source.Count - 1].CreateTime)
                    {
                        // For a newer page, walking it from last to first and inserting each item
                        // at index 0 leaves the page's first item on top. Example: a list of
                        // 10,9,8 and a page of 12,11 fail the first test (10>=12 is false) but
                        // pass this one, inserting 11 and then 12 to give 12,11,10,9,8.
                        for (Int32 i = source.Count - 1; i >= 0; i--)
                        {
                            Boolean isSame = false;
                            foreach (StatusItemViewModel si in targetList)
                            {
                                if (si.Status.Id == source[i].Id)
                                {
                                    isSame = true;
                                    break;
                                }
                            }

                            if (!isSame)
                                targetList.Insert(0, new StatusItemViewModel(source[i]));
                        }
                    }
                }
                else
                {
                    // An empty list takes the whole page in the order received, with no Id check,
                    // since nothing can collide yet.
                    for (Int32 i = 0; i < source.Count; i++)
                    {
                        targetList.Add(new StatusItemViewModel(source[i]));
                    }
                }
            }
        }
    }
}
