/*
 * Fetches the trend list with a GET that takes no parameters and deserializes the reply as Trends.
 */
using System;
using RalviZa.Entity;

namespace RalviZa.Task
{
    public class GetTrendsTask : BaseTask<Trends>
    {
        public void ExcuteTask(String account, String password)
        {
            Get(account, password, "trends/list.xml");
        }
    }
}
