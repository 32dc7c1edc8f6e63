using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows;
using RalviZa.Entity;
using RalviZa.Task;
using RalviZa.Utiltiy;
using RalviZa.Utiltiy.Command;
using Microsoft.Phone.Shell;
using Microsoft.Phone.Controls;


namespace RalviZa.UI.ViewModel
{
    /// <summary>
    /// View model for the direct-message pivot. Received and sent messages are kept in separate
    /// lists, each with its own busy flag. Both lists hold the newest message at index 0 and the
    /// oldest last, which the since_id and max_id paging depends on.
    /// </summary>
    public class DirectMsgViewModel : PageViewModel
    {
        /// <summary>
        /// Passed as the count for every fetch, both refreshes and older pages.
        /// </summary>
        private const int PAGE_SIZE = 20;

        private const string SENT_DIRECT_MSG_TITLE = "发送的私信";

        private const string RESIVE_DIRECT_MSG_TITLE = "收到的私信";

        private ObservableCollection<DirectMsgItemViewModel> m_recivedMsgs = new ObservableCollection<DirectMsgItemViewModel>();

        private ObservableCollection<DirectMsgItemViewModel> m_sentMsgs = new ObservableCollection<DirectMsgItemViewModel>();

        private bool m_isGetReceivedDirectMsgTaskBusy = false;

        private bool m_isGetSentDirectMsgTaskBusy = false;

        private DelegateCommand<CommandArg> m_loadSentDirectMsgsCommand;

        private DelegateCommand<CommandArg> m_loadReceivedDirectMsgsCommand;

        private DelegateCommand<CommandArg> m_pivotSelectionChangedCommand;

        public string SentDirectMsgTitle
        {
            get
            {
                return SENT_DIRECT_MSG_TITLE;
            }
        }

        public string ResiveDirectMsgTitle
        {
            get
            {
                return RESIVE_DIRECT_MSG_TITLE;
            }
        }

        public ObservableCollection<DirectMsgItemViewModel> RecivedMsgs
        {
            get
            {
                return m_recivedMsgs;
            }
        }

        public ObservableCollection<DirectMsgItemViewModel> SentMsgs
        {
            get
            {
                return m_sentMsgs;
            }
        }

        /// <summary>
        /// True while either fetch runs. Each flag change raises IsBusy, so the binding re-reads
        /// this combined value.
        /// </summary>
        public bool IsBusy
        {
            get
            {
                return m_isGetReceivedDirectMsgTaskBusy || m_isGetSentDirectMsgTaskBusy;
            }
        }

        public System.Windows.Input.ICommand LoadSentDirectMsgsCommand
        {
            get
            {
                return m_loadSentDirectMsgsCommand;
            }
        }

        public System.Windows.Input.ICommand LoadReceivedDirectMsgsCommand
        {
            get
            {
                return m_loadReceivedDirectMsgsCommand;
            }
        }

        public System.Windows.Input.ICommand PivotSelectionChangedCommand
        {
            get
            {
                return m_pivotSelectionChangedCommand;
            }
        }

        public DirectMsgViewModel()
        {
            m_loadReceivedDirectMsgsCommand = new DelegateCommand<CommandArg>(
                (obj) =>
                {
                    // Execute can be called without CanExecute, for example by the pivot command,
                    // so the guard is repeated here. The flag is set by OnTaskStarted, so it only
                    // blocks once the task reports that it has started.
                    if (!m_isGetReceivedDirectMsgTaskBusy)
                    {
                        // A null Value or false asks for messages newer than the top item
                        // (since_id). True asks for messages older than the last item (max_id).
                        // With an empty list neither id is sent, so the first page is fetched.
                        string max_id = null;
                        string since_id = null;

                        if (obj != null)
                        {
                            // Value must be a boxed bool; any other type throws
                            // InvalidCastException.
                            bool loadMore = (bool)obj.Value;

                            if (!loadMore)
                            {
                                if (m_recivedMsgs.Count > 0)
                                {
                                    since_id = m_recivedMsgs[0].Msg.Id;
                                }
                            }
                            else
                            {
                                if (m_recivedMsgs.Count > 0)
                                {
                                    max_id = m_recivedMsgs[m_recivedMsgs.Count - 1].Msg.Id;
                                }
                            }
                        }
                        else
                        {
                            if (m_recivedMsgs.Count > 0)
                            {
                                since_id = m_recivedMsgs[0].Msg.Id;
                            }
                        }

                        GetReceivedDirectMsgsTask task = new GetReceivedDirectMsgsTask();

                        task.OnException += new RalviZa.Task.TaskExceptionEventHandler(getReceivedDirectMsgsTask_OnException);

                        task.OnTaskComplated += new RalviZa.Task.TaskEventHandler<RalviZa.Entity.DirectMsgs>(getReceivedDirectMsgsTask_OnTaskComplated);

                        task.OnTaskStarted += new EventHandler(getReceivedDirectMsgsTask_OnTaskStarted);

                        task.ExcuteTask(IsolatedStorageHelper.GetSetting("Account").ToString(), IsolatedStorageHelper.GetSetting("Password").ToString(), max_id, since_id, PAGE_SIZE);

                    }
                },
                (obj) =>
                {
                    return !m_isGetReceivedDirectMsgTaskBusy;
                });


            // Same paging rules as the received command, applied to the sent list and its own busy
            // flag.
            m_loadSentDirectMsgsCommand = new DelegateCommand<CommandArg>(
                (obj) =>
                {
                    if (!m_isGetSentDirectMsgTaskBusy)
                    {
                        string max_id = null;
                        string since_id = null;

                        if (obj != null)
                        {
                            bool loadMore = (bool)obj.Value;

                            if (!loadMore)
                            {
                                if (m_sentMsgs.Count > 0)
                                {
                                    since_id = m_sentMsgs[0].Msg.Id;
                                }
                            }
                            else
                            {
                                if (m_sentMsgs.Count > 0)
                                {
                                    max_id = m_sentMsgs[m_sentMsgs.Count - 1].Msg.Id;
                                }
                            }
                        }
                        else
                        {
                            if (m_sentMsgs.Count > 0)
                            {
                                since_id = m_sentMsgs[0].Msg.Id;
                            }
                        }

                        GetSentDirectMsgsTask task = new GetSentDirectMsgsTask();

                        task.OnException += new RalviZa.Task.TaskExceptionEventHandler(getSentDirectMsgTask_OnException);

                        task.OnTaskComplated += new RalviZa.Task.TaskEventHandler<RalviZa.Entity.DirectMsgs>(getSentDirectMsgTask_OnTaskComplated);

                        task.OnTaskStarted += new EventHandler(getSentDirectMsgTask_OnTaskStarted);

                        task.ExcuteTask(IsolatedStorageHelper.GetSetting("Account").ToString(), IsolatedStorageHelper.GetSetting("Password").ToString(), max_id, since_id, PAGE_SIZE);

                    }
                },
                (obj) =>
                {
                    return !m_isGetSentDirectMsgTaskBusy;
                });

            // Value must be the Pivot. Page 0 refreshes received messages and page 1 refreshes
            // sent ones. Passing null means "newer than the top item", so switching pages never
            // loads older messages.
            m_pivotSelectionChangedCommand = new DelegateCommand<CommandArg>((obj) =>
                {
                    switch (((Pivot)obj.Value).SelectedIndex)
                    {
                        case 0:
                            if (m_loadReceivedDirectMsgsCommand.CanExecute(null))
                            {
                                m_loadReceivedDirectMsgsCommand.Execute(null);
                            }
                            break;
                        case 1:
                            if (m_loadSentDirectMsgsCommand.CanExecute(null))
                            {
                                m_loadSentDirectMsgsCommand.Execute(null);
                            }
                            break;
                        default:
                            break;
                    }
                });
        }

        private void getSentDirectMsgTask_OnTaskStarted(object sender, EventArgs e)
        {
            m_isGetSentDirectMsgTaskBusy = true;

            this.FirePropertyChanged(new PropertyChangedEventArgs("IsBusy"));
        }


        private void getSentDirectMsgTask_OnTaskComplated(object sender, RalviZa.Task.TaskEventArgs<RalviZa.Entity.DirectMsgs> e)
        {
            // The flag is cleared before merging. A null result leaves the list unchanged, but
            // both notifications still fire.
            m_isGetSentDirectMsgTaskBusy = false;

            if (e.Result != null)
            {
                AddMsgs(m_sentMsgs, e.Result);
            }

            this.FirePropertyChanged(new PropertyChangedEventArgs("SentMsgs"));

            this.FirePropertyChanged(new PropertyChangedEventArgs("IsBusy"));
        }

        /// <summary>
        /// Failure only clears the flag and reports. The list is untouched, and the status code is
        /// shown when a response exists.
        /// </summary>
        private void getSentDirectMsgTask_OnException(object sendr, RalviZa.Task.TaskExceptionEventArgs e)
        {
            m_isGetSentDirectMsgTaskBusy = false;

            if (e.Response != null)
            {
                MessageBox.Show("发生错误 Status:" + e.Response.StatusCode, string.Empty, MessageBoxButton.OK);
            }
            else
            {
                MessageBox.Show("发生错误", string.Empty, MessageBoxButton.OK);
            }

            this.FirePropertyChanged(new PropertyChangedEventArgs("IsBusy"));
        }

        private void getReceivedDirectMsgsTask_OnTaskStarted(object sender, EventArgs e)
        {
            m_isGetReceivedDirectMsgTaskBusy = true;

            this.FirePropertyChanged(new PropertyChangedEventArgs("IsBusy"));
        }

        private void getReceivedDirectMsgsTask_OnTaskComplated(object sender, RalviZa.Task.TaskEventArgs<RalviZa.Entity.DirectMsgs> e)
        {
            // Same completion order as the sent handler: clear the flag, merge, then notify.
            m_isGetReceivedDirectMsgTaskBusy = false;

            if (e.Result != null)
            {
                AddMsgs(m_recivedMsgs, e.Result);
            }

            this.FirePropertyChanged(new PropertyChangedEventArgs("RecivedMsgs"));

            this.FirePropertyChanged(new PropertyChangedEventArgs("IsBusy"));
        }

        private void getReceivedDirectMsgsTask_OnException(object sendr, RalviZa.Task.TaskExceptionEventArgs e)
        {
            // Same error handling as the sent list: the flag is cleared and the received list is
            // left as it was.
            m_isGetReceivedDirectMsgTaskBusy = false;

            if (e.Response != null)
            {
                MessageBox.Show("发生错误 Status:" + e.Response.StatusCode, string.Empty, MessageBoxButton.OK);
            }
            else
            {
                MessageBox.Show("发生错误", string.Empty, MessageBoxButton.OK);
            }

            this.FirePropertyChanged(new PropertyChangedEventArgs("IsBusy"));
        }

        /// <summary>
        /// Merges one fetched page into a list, with both sorted newest first. The CreateTime of
        /// the first and last items in each decides where the page goes. Example: the list spans
        /// 10..5. A page 4..1 is older and is appended. A page 12..8 is newer and is inserted at
        /// the front. A page that matches neither test, such as 9..6 inside the list's span, is
        /// dropped.
        /// </summary>
        private void AddMsgs(ObservableCollection<DirectMsgItemViewModel> targetList, ObservableCollection<DirectMsg> source)
        {
            // A null or empty page changes nothing.
            if (source != null && source.Count > 0)
            {
                //按时间顺序添加
                if (targetList.Count == 0)
                {
                    // Into an empty list the page is copied as-is, keeping its newest-first order.
                    for (int index = 0; index < source.Count; index++)
                    {
                        DirectMsg msg = source[index];

                        targetList.Add(new DirectMsgItemViewModel(msg));
                    }
                }
                else
                {
                    //比较链表和source在处于同一时段
                    if (targetList[0].Msg.CreateTime >= source[0].CreateTime && targetList[targetList.Count - 1].Msg.CreateTime >= source[source.Count - 1].CreateTime)
                    {
                        //比较添加
                        for (int index = 0; index < source.Count; index++)
                        {
                            // Duplicates are detected by Id with a scan of the whole list, so each
                            // merge costs list size times page size. Equal end times on both sides
                            // take this append branch.
                            bool exsit = false;

                            foreach (DirectMsgItemViewModel msgItemVM in targetList)
                            {
                                if (msgItemVM.Msg.Id == source[index].Id)
                                {
                                    exsit = true;

                                    break;
                                }
                            }

                            if (!exsit)
                            {
                                targetList.Add(new DirectMsgItemViewModel(source[index]));
                            }
                        }
                    }
                    else if (targetList[0].Msg.CreateTime <= source[0].CreateTime && targetList[targetList.Count - 1].Msg.CreateTime <= source[source.Count - 1].CreateTime)
                    {
                        //倒序比较添加
                        for (int index = source.Count - 1; index >= 0; index--)
                        {
                            // Walks the page from its oldest item and inserts each one at index 0.
                            // The page's newest item therefore ends up on top. Example: page
                            // 12,11,10 over list 10..5 inserts 11, then 12; 10 is skipped only if
                            // its Id is already present.
                            bool exsit = false;

                            foreach (DirectMsgItemViewModel statusItemVM in targetList)
                            {
                                if (statusItemVM.Msg.Id == source[index].Id)
                                {
                                    exsit = true;

                                    break;
                                }
                            }

                            if (!exsit)
                            {
                                targetList.Insert(0, new DirectMsgItemViewModel(source[index]));
                            }
                        }
                    }
                }
            }
        }
    }
}
