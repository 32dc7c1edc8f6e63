/*
 * Builds the GET for a page of users: a null userID is left out and page is always sent, so userID
 * "bob" with page 2 gives ?id=bob&page=2.
 */
using System;
using RalviZa.Entity;

namespace RalviZa.Task
{
    /// <summary>
    /// 按页取用户列表
    /// </summary>
    public abstract class UsersPageTask : BaseTask<Users>
    {
        private readonly String m_path;

        protected UsersPageTask(String path)
        {
            m_path = path;
        }

        public void ExcuteTask(String account, String password, String userID, Int32 page)
        {
            Get(account, password, m_path, "id", userID, "page", page.ToString());
        }
    }
}
