/*
 * Code-behind for the search result page; it hands the page's navigation query string to its view
 * model.
 */
using System.Windows.Navigation;
using Microsoft.Phone.Controls;
using RalviZa.UI.ViewModel;

namespace RalviZa.UI.View
{
    public partial class SearchResult : PhoneApplicationPage
    {
        // 构造函数
        public SearchResult()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Runs on each navigation to the page, so the view model's query string is replaced every
        /// time.
        /// </summary>
        protected override void OnNavigatedTo(NavigationEventArgs e)
        {
            (DataContext as SearchResultViewModel).NavigationQueryString = NavigationContext.QueryString;
            base.OnNavigatedTo(e);
        }
    }
}
