/*
 * Wraps one saved search for a list and, when clicked, opens the search result page with the
 * search's query.
 */
using System;
using System.Collections.Generic;
using System.Windows.Input;
using RalviZa.Entity;
using RalviZa.Utiltiy;
using RalviZa.Utiltiy.Command;

namespace RalviZa.UI.ViewModel
{
    /// <summary>
    /// 保存的搜索
    /// </summary>
    public class SavedSearchItemViewModel : BaseViewModel
    {
        private SavedSearch m_savedSearch;

        private DelegateCommand<CommandArg> m_clickCommand;

        public SavedSearchItemViewModel(SavedSearch savedSearch)
        {
            m_savedSearch = savedSearch;

            m_clickCommand = new DelegateCommand<CommandArg>((obj) =>
            {
                // E.g. query "a b" navigates to /SearchResult.xaml?query=a%20b, which SearchResult
                // passes to its view model; a null Query makes the escaping throw.
                Dictionary<string, string> strs = new Dictionary<string, string>();
                strs.Add("query", m_savedSearch.Query);
                PhoneApplicationFrame.Navigate(new Uri("/SearchResult.xaml?" + HttpUtility.URLQueryStringBuilder(strs), UriKind.Relative));
            });
        }

        public SavedSearch SavedSearch
        {
            get
            {
                return m_savedSearch;
            }
        }

        /// <summary>
        /// 点击命令
        /// </summary>
        public ICommand ClickCommand
        {
            get
            {
                return m_clickCommand;
            }
        }
    }
}
