/*
 * Follows a user by posting its id to friendships/create.xml.
 */
namespace RalviZa.Task
{
    public class CreateFriendTask : FriendshipTask
    {
        public CreateFriendTask()
            : base("friendships/create.xml")
        {
        }
    }
}
