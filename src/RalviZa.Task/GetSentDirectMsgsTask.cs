/*
 * Reads a page of messages from direct_messages/sent.xml through PagedTask.
 */
using RalviZa.Entity;

namespace RalviZa.Task
{
    public class GetSentDirectMsgsTask : PagedTask<DirectMsgs>
    {
        public GetSentDirectMsgsTask()
            : base("direct_messages/sent.xml")
        {
        }
    }
}
