/*
 * Reads a page of statuses from the public timeline using PagedTask's max_id, since_id and count.
 */
using RalviZa.Entity;

namespace RalviZa.Task
{
    public class GetPublicStatusesTask : PagedTask<Statuses>
    {
        public GetPublicStatusesTask()
            : base("statuses/public_timeline.xml")
        {
        }
    }
}
