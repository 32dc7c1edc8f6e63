/*
 * Composes and publishes a status from typed text, an optional chosen photo and the page's
 * navigation query. PhotoCommand opens the phone's photo chooser and keeps the picked stream.
 * PublishCommand builds the final text from the query values and checks it. It then starts
 * UploadPhotoTask when a photo is held, and UpdateStatusTask otherwise. Both tasks share one set
 * of handlers that drive IsBusy, go back on success and show a message on failure. Both commands
 * report CanExecute as false while IsBusy is set.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Windows;
using System.Windows.Input;
using Microsoft.Phone.Tasks;
using RalviZa.Entity;
using RalviZa.Task;
using RalviZa.Utiltiy;
using RalviZa.Utiltiy.Command;

namespace RalviZa.UI.ViewModel
{
    /// <summary>
    /// 发布消息：新消息、带照片、回复、转发、从用户信息页@某人
    /// </summary>
    public class PublishStatusViewModel : PageViewModel
    {
        /// <summary>
        /// The limit is checked against the composed text, not just the typed part, and counts
        /// UTF-16 chars.
        /// </summary>
        private const Int32 MAX_LENGTH = 140;

        /// <summary>
        /// Holds the chosen photo; picking a new one disposes the previous stream.
        /// </summary>
        private Stream m_photo;

        #region 选择照片命令
        private DelegateCommand<CommandArg> m_photoCommand;
        public ICommand PhotoCommand
        {
            get
            {
                return m_photoCommand;
            }
        }
        #endregion

        #region 发送命令
        private DelegateCommand<CommandArg> m_publishCommand;
        public ICommand PublishCommand
        {
            get
            {
                return m_publishCommand;
            }
        }
        #endregion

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
            }
        }

        #region Constructor
        public PublishStatusViewModel()
        {
            m_photoCommand = new DelegateCommand<CommandArg>((obj) =>
            {
                PhotoChooserTask task = new PhotoChooserTask();
                task.Completed += photoChooserTask_Completed;
                task.Show();
            }, (obj) => !IsBusy);

            m_publishCommand = new DelegateCommand<CommandArg>((obj) =>
            {
                // obj.Value carries the typed text, and empty text is accepted only when a photo
                // is held.
                String text = obj.Value.ToString();
                if (String.IsNullOrWhiteSpace(text) && m_photo == null)
                {
                    MessageBox.Show("请输入内容");
                    return;
                }

                // The query values decide the form: isReply present means a reply to statusID,
                // statusID alone means a repost, and neither means a new post prefixed by the
                // content value.
                Boolean isReply = GetQueryValue("isReply") != null;
                String statusID = GetQueryValue("statusID");
                String status;
                if (isReply)
                {
                    // E.g. userName bob and text hi give "@bob hi".
                    status = "@" + GetQueryValue("userName") + " " + text;
                }
                else if (statusID != null)
                {
                    // E.g. text nice, userName bob and content hello give "nice 转@bob hello".
                    status = text + " 转@" + GetQueryValue("userName") + " " + GetQueryValue("content");
                }
                else
                {
                    // A missing content value concatenates as empty, so the new post is just the
                    // text.
                    status = GetQueryValue("content") + text;
                }
                // E.g. a composed text of 141 chars is rejected even if the typed part was short.
                if (status.Length > MAX_LENGTH)
                {
                    MessageBox.Show("内容过长");
                    return;
                }

                String account = IsolatedStorageHelper.GetSetting("Account").ToString();
                String password = IsolatedStorageHelper.GetSetting("Password").ToString();
                if (m_photo != null)
                {
                    UploadPhotoTask uploadPhotoTask = new UploadPhotoTask();
                    uploadPhotoTask.OnException += task_OnException;
                    uploadPhotoTask.OnTaskComplated += task_OnTaskComplated;
                    uploadPhotoTask.OnTaskStarted += task_OnTaskStarted;
                    uploadPhotoTask.ExcuteTask(account, password, m_photo, status);
                }
                else
                {
                    UpdateStatusTask updateStatusTask = new UpdateStatusTask();
                    updateStatusTask.OnException += task_OnException;
                    updateStatusTask.OnTaskComplated += task_OnTaskComplated;
                    updateStatusTask.OnTaskStarted += task_OnTaskStarted;
                    // A reply sends statusID as in_reply_to_status_id and a repost sends it as
                    // repost_status_id; userID is sent in either case when present, and BaseTask
                    // drops the nulls.
                    updateStatusTask.ExcuteTask(account, password, status, isReply ? statusID : null, GetQueryValue("userID"), isReply ? null : statusID);
                }
            }, (obj) => !IsBusy);
        }
        #endregion

        private String GetQueryValue(String key)
        {
            // A missing key gives null, which the publish logic treats as absent.
            return NavigationQueryString.ContainsKey(key) ? NavigationQueryString[key] : null;
        }

        private void photoChooserTask_Completed(Object sender, PhotoResult e)
        {
            // A cancelled chooser leaves any earlier photo in place.
            if (e.TaskResult == TaskResult.OK)
            {
                m_photo?.Dispose();
                m_photo = e.ChosenPhoto;
            }
        }

        private void task_OnTaskStarted(Object sender, EventArgs e)
        {
            // BaseTask raises this through the dispatcher, so the IsBusy change notification runs
            // on the UI thread.
            IsBusy = true;
        }

        private void task_OnTaskComplated(Object sender, TaskEventArgs<Status> e)
        {
            IsBusy = false;
            m_photo?.Dispose();
            // Returns to the page that opened the composer once the server accepts the status.
            PhoneApplicationFrame.GoBack();
        }

        private void task_OnException(Object sendr, TaskExceptionEventArgs e)
        {
            IsBusy = false;
            // A null Response means there was no reply or the body could not be read; otherwise
            // the HTTP status code is shown.
            if (e.Response != null)
                MessageBox.Show("发生错误 Status:" + e.Response.StatusCode.ToString(), String.Empty, MessageBoxButton.OK);
            else
                MessageBox.Show("发生错误", String.Empty, MessageBoxButton.OK);
        }
    }
}
