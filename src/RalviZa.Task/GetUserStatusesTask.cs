/*
 * Reads a page of one user's statuses; a null id, max_id or since_id is left out, while count is
 * always sent, so count 20 alone gives ?count=20.
 */
using System;
using RalviZa.Entity;

namespace RalviZa.Task
{
    public class GetUserStatusesTask : BaseTask<Statuses>
    {
        public void ExcuteTask(String account, String password, String maxID, String sinceID, Int32 count, String userID)
        {
            Get(account, password, "statuses/user_timeline.xml", "id", userID, "max_id", maxID, "since_id", sinceID, "count", count.ToString());
        }
    }
}
