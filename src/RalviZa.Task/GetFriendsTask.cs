/*
 * Reads one page of users from statuses/friends.xml for a given user id.
 */
namespace RalviZa.Task
{
    public class GetFriendsTask : UsersPageTask
    {
        public GetFriendsTask()
            : base("statuses/friends.xml")
        {
        }
    }
}
