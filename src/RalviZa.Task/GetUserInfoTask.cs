/*
 * Fetches one user by id from users/show.xml and deserializes the reply as User.
 */
using System;
using RalviZa.Entity;

namespace RalviZa.Task
{
    public class GetUserInfoTask : BaseTask<User>
    {
        public void ExcuteTask(String account, String password, String userID)
        {
            Get(account, password, "users/show.xml", "id", userID);
        }
    }
}
