/*
 * Reads a page of statuses from statuses/mentions.xml using PagedTask's paging parameters.
 */
using RalviZa.Entity;

namespace RalviZa.Task
{
    public class GetAboutMeStatusesTask : PagedTask<Statuses>
    {
        public GetAboutMeStatusesTask()
            : base("statuses/mentions.xml")
        {
        }
    }
}
