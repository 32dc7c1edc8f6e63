/*
 * Reads a page of statuses from the home timeline through PagedTask's paging parameters.
 */
using RalviZa.Entity;

namespace RalviZa.Task
{
    public class GetNewStatusesTask : PagedTask<Statuses>
    {
        public GetNewStatusesTask()
            : base("statuses/home_timeline.xml")
        {
        }
    }
}
