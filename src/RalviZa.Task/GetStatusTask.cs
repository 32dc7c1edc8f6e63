/*
 * Fetches one status by id from statuses/show.xml; a null id sends no query string.
 */
using System;
using RalviZa.Entity;

namespace RalviZa.Task
{
    public class GetStatusTask : BaseTask<Status>
    {
        public void ExcuteTask(String account, String password, String statusID)
        {
            Get(account, password, "statuses/show.xml", "id", statusID);
        }
    }
}
