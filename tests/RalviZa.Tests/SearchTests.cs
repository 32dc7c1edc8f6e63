/*
 * Tests the search page's trends and saved searches, and the result page's paging, saving and
 * error message. Trends come from the hashtags in the statuses posted before sign-in. A saved
 * search is created from a trend and checked against the server's saved_searches list. The result
 * page is driven through its view model commands.
 */
using System;
using System.Linq;
using System.Windows;
using RalviZa.UI.View;
using RalviZa.UI.ViewModel;
using Xunit;

namespace RalviZa.Tests
{
    public class SearchTests : Phone
    {
        [Fact]
        public void TheSearchPageShowsTrendsAndSavedSearchesThatOpenResults()
        {
            PostStatus("bob", "#咖啡# 一杯");
            PostStatus("bob", "#咖啡# 两杯 #茶#");
            PostStatus("alice", "#茶# #咖啡#");
            PostStatus("carol", "#茶# #茶# protected");
            SignIn();
            Click(2);
            SearchViewModel vm = ViewModel<SearchViewModel>();

            Run(vm, vm.LoadTrendsCommand);
            Run(vm, vm.LoadSavedSearchCommand);
            Assert.Equal(new[] { "咖啡", "茶" }, vm.TrendItems.Select(item => item.Trend.Name));
            // Alice starts with no saved searches.
            Assert.Empty(vm.SavedSearchs);

            OnPhone(() => vm.TrendItems[1].CreateSavedSearchCommand.Execute(null));
            // Saving from a trend is not awaited through Run, so the test polls the server list
            // until an entry exists before reloading.
            Until(() => Api("alice", "saved_searches/list.xml").Elements().Any());
            Run(vm, vm.LoadSavedSearchCommand);
            Assert.Equal("茶", vm.SavedSearchs.Single().SavedSearch.Query);

            OnPhone(() => vm.SavedSearchs[0].ClickCommand.Execute(null));
            Assert.IsType<SearchResult>(Page);
            Assert.Equal("茶", Page.NavigationContext.QueryString["query"]);
            OnPhone(() => Frame.GoBack());
            // After going back, a click on the first trend opens a result page whose view model
            // holds the query 咖啡.
            OnPhone(() => vm.TrendItems[0].ClickCommnad.Execute(null));
            Assert.Equal("咖啡", ViewModel<SearchResultViewModel>().Query);
        }

        [Fact]
        public void SearchResultsPageNewerOnTopOlderBelowAndTheSearchCanBeSaved()
        {
            for (int i = 1; i <= 22; i++)
            {
                PostStatus("bob", "饭 " + i);
            }
            PostStatus("bob", "other");
            SignIn();
            Open("/SearchResult.xaml?query=" + Uri.EscapeDataString("饭"));
            SearchResultViewModel vm = ViewModel<SearchResultViewModel>();

            // The first search returns 20 of the 22 matches, and More() fetches the older two. A
            // plain search run after alice's new match adds it on top, giving 23 down to 1. bob's
            // status "other" never matches.
            Run(vm, vm.SearchCommand);
            Assert.Equal(20, vm.StatusItems.Count);
            Run(vm, vm.SearchCommand, More());
            PostStatus("alice", "饭 23");
            Run(vm, vm.SearchCommand);
            Assert.Equal(Enumerable.Range(1, 23).Reverse().Select(i => "饭 " + i), vm.StatusItems.Select(item => item.Status.Text));

            Run(vm, vm.CreateSavedSearchCommand);
            Assert.Equal(new[] { "添加关注成功" }, MessageBox.Shown);
            Assert.Equal("饭", Api("alice", "saved_searches/list.xml").Element("saved_search").Element("query").Value);
        }

        [Fact]
        public void AnEmptyQueryShowsTheServersError()
        {
            SignIn();
            Open("/SearchResult.xaml?query=");
            SearchResultViewModel vm = ViewModel<SearchResultViewModel>();

            // The empty query reaches the server, which answers BadRequest. The page shows that
            // status in its error text and adds no items.
            Run(vm, vm.SearchCommand);

            Assert.Equal(new[] { "发生错误 Status:BadRequest" }, MessageBox.Shown);
            Assert.Empty(vm.StatusItems);
        }
    }
}
