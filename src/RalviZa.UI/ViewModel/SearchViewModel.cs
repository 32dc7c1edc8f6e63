/*
 * Backs a search page that lists trends and saved searches for the stored account. Each of two
 * commands creates a new task, subscribes this object's started, completed and exception handlers
 * to it, and runs it with the account and password read from isolated storage. Started handlers
 * raise a per-command busy flag that the command's can-execute check reads and IsBusy combines;
 * completion and exception handlers lower it. A successful load replaces the matching collection's
 * contents.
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
    public class SearchViewModel : PageViewModel
    {
        private DelegateCommand<CommandArg> m_loadTrendsCommand;
        /// <summary>
        /// Set by the trends task's started handler and cleared on completion or exception; the
        /// trends command will not run while it is true.
        /// </summary>
        private bool m_isloadTrendsTaskBusy;
      
        private DelegateCommand<CommandArg> m_loadSavedSearchsCommand;
        /// <summary>
        /// Starts false by field default, since the constructor sets only the trends flag; only the
        /// saved-search handlers change it.
        /// </summary>
        private bool m_isloadSavedSearchBusy;

        public System.Windows.Input.ICommand LoadTrendsCommand { get { return m_loadTrendsCommand; } }
        public System.Windows.Input.ICommand LoadSavedSearchCommand { get { return m_loadSavedSearchsCommand; } }

        /// <summary>
        /// Either load in progress makes the page busy; every handler that changes a flag raises a
        /// notification for this property.
        /// </summary>
        public bool IsBusy
        {
            get { return m_isloadTrendsTaskBusy || m_isloadSavedSearchBusy; }
        }
        private ObservableCollection<TrendItemViewModel> m_trendItems = new ObservableCollection<TrendItemViewModel>();
        private ObservableCollection<SavedSearchItemViewModel> m_savedSearchs = new ObservableCollection<SavedSearchItemViewModel>();
        public ObservableCollection<TrendItemViewModel> TrendItems
        {
            get { return m_trendItems; }

        }
        public ObservableCollection<SavedSearchItemViewModel> SavedSearchs
        {
            get { return m_savedSearchs; }
        }

        public SearchViewModel()
        {
            m_isloadTrendsTaskBusy = false;

          
            // Each execution creates and subscribes a new task; the command argument is not used.
            m_loadTrendsCommand = new DelegateCommand<CommandArg>(
                            (obj) =>
                            {
                                GetTrendsTask weiboTask = new GetTrendsTask();
                                weiboTask.OnException += getTrendsTask_OnException;

                                weiboTask.OnTaskComplated += getTrendsTask_OnTaskComplated;

                                weiboTask.OnTaskStarted += getTrendsTask_OnTaskStarted;

                                weiboTask.ExcuteTask(IsolatedStorageHelper.GetSetting("Account").ToString(),
                                                         IsolatedStorageHelper.GetSetting("Password").ToString());

                            },
                                                (obj) =>
                                                {
                                                    if (!m_isloadTrendsTaskBusy)
                                                        return true;
                                                    else
                                                        return false;
                                                }
                            );

            // Loads the account's saved searches, guarded by its own busy flag so it can run while
            // trends are loading.
            m_loadSavedSearchsCommand = new DelegateCommand<CommandArg>(
                                             (obj) =>
                                             {
                                                 GetSavedSearchesTask weiboTask = new GetSavedSearchesTask();
                                                 weiboTask.OnException += getSaveSearchsTask_OnException;

                                                 weiboTask.OnTaskComplated += getSaveSearchsTask_OnTaskComplated;

                                                 weiboTask.OnTaskStarted += getSaveSearchsTask_OnTaskStarted;

                                                 weiboTask.ExcuteTask(IsolatedStorageHelper.GetSetting("Account").ToString(),
                                                                          IsolatedStorageHelper.GetSetting("Password").ToString());

                                             },
                                                (obj) =>
                                                {
                                                    if (!m_isloadSavedSearchBusy)
                                                        return true;
                                                    else
                                                        return false;
                                                }
                            );
        }
        void getSaveSearchsTask_OnTaskStarted(object sender, EventArgs e)
        {
            m_isloadSavedSearchBusy = true;
            FirePropertyChanged(new PropertyChangedEventArgs("IsBusy"));
        }

        /// <summary>
        /// Clears and refills SavedSearchs only when a result with items arrives: a null result or
        /// null Items keeps the old list, while an empty item collection clears it.
        /// </summary>
        void getSaveSearchsTask_OnTaskComplated(object sender, TaskEventArgs<SavedSearchs> e)
        {
            m_isloadSavedSearchBusy = false;

            if (e.Result != null && e.Result.Items != null)
            {
                SavedSearchs.Clear();
                foreach (SavedSearch item in e.Result.Items)
                {
                    SavedSearchs.Add(new SavedSearchItemViewModel(item));
                }
            }
            FirePropertyChanged(new PropertyChangedEventArgs("IsBusy"));
            FirePropertyChanged(new PropertyChangedEventArgs("SavedSearchs"));
        }

        /// <summary>
        /// The flag is cleared and announced before the blocking message box, so the command's
        /// can-execute check already passes while the error is still shown.
        /// </summary>
        void getSaveSearchsTask_OnException(object sendr, TaskExceptionEventArgs e)
        {
            m_isloadSavedSearchBusy = false;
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

        void getTrendsTask_OnTaskStarted(object sender, EventArgs e)
        {
            m_isloadTrendsTaskBusy = true;
            FirePropertyChanged(new PropertyChangedEventArgs("IsBusy"));
        }

        /// <summary>
        /// Same rule as the saved-search load: a result with zero items empties TrendItems, and a
        /// null result or null Items leaves the previous trends shown.
        /// </summary>
        void getTrendsTask_OnTaskComplated(object sender, TaskEventArgs<Trends> e)
        {
            m_isloadTrendsTaskBusy = false;

            if (e.Result != null && e.Result.Items != null)
            {
                TrendItems.Clear();
                foreach (Trend item in e.Result.Items)
                {
                    TrendItems.Add(new TrendItemViewModel(item));
                }
            }
            FirePropertyChanged(new PropertyChangedEventArgs("IsBusy"));
            FirePropertyChanged(new PropertyChangedEventArgs("TrendItems"));
        }

        /// <summary>
        /// The status code is shown only when the exception carries a response; otherwise a generic
        /// error message appears.
        /// </summary>
        void getTrendsTask_OnException(object sendr, TaskExceptionEventArgs e)
        {
            m_isloadTrendsTaskBusy = false;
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
    }
}
