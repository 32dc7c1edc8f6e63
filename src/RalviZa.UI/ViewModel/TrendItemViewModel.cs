/*
 * View model for one trend item that exposes two commands over its Trend. CreateSavedSearchCommand
 * runs a CreateSavedSearchTask with the account and password read from isolated storage and the
 * trend's query. ClickCommnad, under that exact name, navigates to the search-result page with the
 * query in the URL. Both commands ignore their CommandArg argument and read the Trend captured in
 * the constructor.
 */
using System;
using System.Collections.Generic;
using RalviZa.Entity;
using RalviZa.Utiltiy;
using RalviZa.Utiltiy.Command;
using RalviZa.Task;
using System.Windows.Input;
using System.Windows;
namespace RalviZa.UI.ViewModel
{
    /// <summary>
    /// 热门话题
    /// </summary>
    public class TrendItemViewModel:BaseViewModel
    {
        /// <summary>
        /// 热门话题
        /// </summary>
        private Trend m_trend;

        /// <summary>
        /// 点击命令
        /// </summary>
        DelegateCommand<CommandArg> m_clickCommand;

        /// <summary>
        /// 储存命令
        /// </summary>
        DelegateCommand<CommandArg> m_createSavedSearchCommand;
        /// <summary>
        /// 热门话题
        /// </summary>
        public Trend Trend { get { return m_trend; } }

        /// <summary>
        /// 点击命令
        /// </summary>
        public ICommand ClickCommnad { get { return m_clickCommand; } }

        /// <summary>
        /// 储存命令
        /// </summary>
        public ICommand CreateSavedSearchCommand { get { return m_createSavedSearchCommand; } }

        /// <summary>
        /// 构造
        /// </summary>
        /// <param name="trend"></param>
        public TrendItemViewModel(Trend trend)
        {
            m_trend = trend;
            m_createSavedSearchCommand = new DelegateCommand<CommandArg>((obj) =>
            {
                CreateSavedSearchTask task = new CreateSavedSearchTask();
                // Credentials are read when the command runs, not at construction; if either
                // setting comes back null, the ToString call throws before the task starts.
                task.ExcuteTask(IsolatedStorageHelper.GetSetting("Account").ToString(), IsolatedStorageHelper.GetSetting("Password").ToString(), this.m_trend.Query);
            });

            m_clickCommand = new DelegateCommand<CommandArg>((obj) =>
            {
                Dictionary<string, string> strs = new Dictionary<string, string>();
                // The query goes into the dictionary under the key "query", and
                // URLQueryStringBuilder turns the dictionary into the text after "?".
                strs.Add("query", m_trend.Query);
                // The relative URI points at a page inside the app, with the built query string
                // appended.
                PhoneApplicationFrame.Navigate(new Uri("/SearchResult.xaml?" + HttpUtility.URLQueryStringBuilder(strs), UriKind.Relative));
            });
        }
    }
}
