/*
 * Searches public statuses for q, narrowed by max_id or since_id when given; null values are left
 * out of the query string.
 */
using System;
using RalviZa.Entity;

namespace RalviZa.Task
{
    public class PublicSearchTask : BaseTask<Statuses>
    {
        public void ExcuteTask(String account, String password, String query, String maxID, String sinceID)
        {
            Get(account, password, "search/public_timeline.xml", "q", query, "max_id", maxID, "since_id", sinceID);
        }
    }
}
