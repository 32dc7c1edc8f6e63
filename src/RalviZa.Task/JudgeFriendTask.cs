/*
 * Sends user_a and user_b to friendships/exists.xml and replaces BaseTask's parsing with one that
 * reads a bare boolean.
 */
using System;
using System.IO;
using System.Xml.Serialization;

namespace RalviZa.Task
{
    /// <summary>
    /// userA是否关注了userB
    /// </summary>
    public class JudgeFriendTask : BaseTask<Boolean>
    {
        public void ExcuteTask(String account, String password, String userA, String userB)
        {
            Get(account, password, "friendships/exists.xml", "user_a", userA, "user_b", userB);
        }

        protected override Boolean Parse(Stream stream)
        {
            // The reply's root element is friends rather than the default boolean, so
            // <friends>true</friends> parses to true; any other content makes Deserialize throw,
            // which BaseTask turns into OnException.
            return (Boolean)new XmlSerializer(typeof(Boolean), new XmlRootAttribute("friends")).Deserialize(stream);
        }
    }
}
