/*
 * Fetches the account's saved searches with a GET that takes no parameters and deserializes the
 * reply as SavedSearchs.
 */
using System;
using RalviZa.Entity;

namespace RalviZa.Task
{
    public class GetSavedSearchesTask : BaseTask<SavedSearchs>
    {
        public void ExcuteTask(String account, String password)
        {
            Get(account, password, "saved_searches/list.xml");
        }
    }
}
