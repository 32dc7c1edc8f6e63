/*
 * Reads one page of users from statuses/followers.xml for a given user id.
 */
namespace RalviZa.Task
{
    public class GetFollowersTask : UsersPageTask
    {
        public GetFollowersTask()
            : base("statuses/followers.xml")
        {
        }
    }
}
