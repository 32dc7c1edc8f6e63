/*
 * Checks the credentials against account/verify_credentials.xml and, on success, yields the
 * returned User.
 */
using System;
using RalviZa.Entity;

namespace RalviZa.Task
{
    public class LoginTask : BaseTask<User>
    {
        public void ExcuteTask(String account, String password)
        {
            Get(account, password, "account/verify_credentials.xml");
        }
    }
}
