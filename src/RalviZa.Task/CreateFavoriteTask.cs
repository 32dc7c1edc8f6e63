/*
 * Favorites a status by posting to a path that holds the escaped status id; the reply body is
 * ignored.
 */
using System;

namespace RalviZa.Task
{
    public class CreateFavoriteTask : BaseTask<Object>
    {
        public void ExcuteCreateFavoriteTask(String account, String password, String statusID)
        {
            Post(account, password, "favorites/create/" + Uri.EscapeDataString(statusID) + ".xml");
        }
    }
}
