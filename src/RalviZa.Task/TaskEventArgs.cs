/*
 * Delegates and event arguments through which BaseTask reports completion and failure to its
 * subscribers.
 */
using System;
using System.Net.Http;

namespace RalviZa.Task
{
    public delegate void TaskEventHandler<T>(Object sender, TaskEventArgs<T> e);

    public delegate void TaskExceptionEventHandler(Object sendr, TaskExceptionEventArgs e);

    /// <summary>
    /// 任务完成：结果和发起任务的帐号
    /// </summary>
    public class TaskEventArgs<T> : EventArgs
    {
        public TaskEventArgs(T result, String account, String password)
        {
            Result = result;
            Account = account;
            Password = password;
        }

        public T Result { get; private set; }

        public String Account { get; private set; }

        /// <summary>
        /// Handlers receive the credentials exactly as they were passed to ExcuteTask.
        /// </summary>
        public String Password { get; private set; }
    }

    /// <summary>
    /// 任务出错：服务器的回应，没有回应或回应读不出时为null
    /// </summary>
    public class TaskExceptionEventArgs : EventArgs
    {
        public TaskExceptionEventArgs(HttpResponseMessage response)
        {
            Response = response;
        }

        /// <summary>
        /// Set only for non-success status codes, and BaseTask does not dispose it before raising
        /// the event.
        /// </summary>
        public HttpResponseMessage Response { get; private set; }
    }
}
