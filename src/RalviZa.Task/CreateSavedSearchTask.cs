/*
 * Saves a search query by form post; a null query sends an empty form.
 */
using System;

namespace RalviZa.Task
{
    public class CreateSavedSearchTask : BaseTask<Object>
    {
        public void ExcuteTask(String account, String password, String query)
        {
            Post(account, password, "saved_searches/create.xml", "query", query);
        }
    }
}
