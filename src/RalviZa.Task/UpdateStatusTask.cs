/*
 * Publishes a status with optional reply and repost ids.
 */
using System;
using RalviZa.Entity;

namespace RalviZa.Task
{
    public class UpdateStatusTask : BaseTask<Status>
    {
        /// <summary>
        /// 发布消息，回复时给出被回复的消息和用户，转发时给出被转发的消息
        /// </summary>
        public void ExcuteTask(String account, String password, String status, String replyToStatusID, String replyToUserID, String repostStatusID)
        {
            // Each null id is dropped from the form, so a plain post sends only status;
            // PublishStatusViewModel passes statusID as either the reply id or the repost id,
            // never as both.
            Post(account, password, "statuses/update.xml", "status", status, "in_reply_to_status_id", replyToStatusID,
                "in_reply_to_user_id", replyToUserID, "repost_status_id", repostStatusID);
        }
    }
}
