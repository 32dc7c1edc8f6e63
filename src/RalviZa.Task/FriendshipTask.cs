/*
 * Shared base for following and unfollowing: each subclass supplies a path, and ExcuteTask posts
 * the user id there, ignoring the reply body.
 */
using System;

namespace RalviZa.Task
{
    /// <summary>
    /// 对一个用户的关注操作
    /// </summary>
    public abstract class FriendshipTask : BaseTask<Object>
    {
        private readonly String m_path;

        protected FriendshipTask(String path)
        {
            m_path = path;
        }

        public void ExcuteTask(String account, String password, String userID)
        {
            Post(account, password, m_path, "id", userID);
        }
    }
}
