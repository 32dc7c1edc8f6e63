/*
 * Posts a direct message to a user, optionally as a reply; a null reply id is left out of the
 * form.
 */
using System;

namespace RalviZa.Task
{
    public class SendDirectMsgTask : BaseTask<Object>
    {
        public void ExcuteTask(String account, String password, String userID, String replyID, String text)
        {
            Post(account, password, "direct_messages/new.xml", "user", userID, "in_reply_to_id", replyID, "text", text);
        }
    }
}
