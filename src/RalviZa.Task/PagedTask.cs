/*
 * Holds the endpoint path given by each subclass and builds a GET with max_id, since_id and count,
 * leaving out null ids; e.g. since_id "7" and count 20 give ?since_id=7&count=20.
 */
using System;

namespace RalviZa.Task
{
    /// <summary>
    /// 按max_id、since_id、count分页取列表
    /// </summary>
    public abstract class PagedTask<T> : BaseTask<T>
    {
        private readonly String m_path;

        protected PagedTask(String path)
        {
            m_path = path;
        }

        public void ExcuteTask(String account, String password, String maxID, String sinceID, Int32 count)
        {
            Get(account, password, m_path, "max_id", maxID, "since_id", sinceID, "count", count.ToString());
        }
    }
}
