/*
 * Unfollows a user by posting its id to friendships/destroy.xml.
 */
namespace RalviZa.Task
{
    public class DistoryFriendTask : FriendshipTask
    {
        public DistoryFriendTask()
            : base("friendships/destroy.xml")
        {
        }
    }
}
