/*
 * Reads a page of messages from direct_messages/inbox.xml, paged by PagedTask's parameters.
 */
using RalviZa.Entity;

namespace RalviZa.Task
{
    public class GetReceivedDirectMsgsTask : PagedTask<DirectMsgs>
    {
        public GetReceivedDirectMsgsTask()
            : base("direct_messages/inbox.xml")
        {
        }
    }
}
