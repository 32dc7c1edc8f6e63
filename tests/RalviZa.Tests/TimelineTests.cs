/*
 * Tests the three pivots of the statuses page: home, mentions and public. Each loads a first page
 * of 20 and is then extended with older items through More() and with newer ones through the
 * refresh button. Texts turns a list into its status texts, and Numbered builds the expected
 * newest-first list. The last test checks which page each app bar button and menu item opens.
 */
using System.Collections.ObjectModel;
using System.Linq;
using RalviZa.UI;
using RalviZa.UI.View;
using RalviZa.UI.ViewModel;
using Xunit;

namespace RalviZa.Tests
{
    public class TimelineTests : Phone
    {
        private static string[] Texts(ObservableCollection<StatusItemViewModel> list)
        {
            return list.Select(item => item.Status.Text).ToArray();
        }

        private static string[] Numbered(string prefix, int from, int to)
        {
            // The count is to - from + 1 and Reverse puts the newest first. For example,
            // Numbered("home ", 6, 25) gives home 25 down to home 6, which is 20 items.
            return Enumerable.Range(from, to - from + 1).Reverse().Select(i => prefix + i).ToArray();
        }

        [Fact]
        public void HomeTimelineLoadsNewerOnTopAndOlderBelowWithoutDuplicates()
        {
            // Alice follows bob, so the home timeline alternates their statuses and leaves out
            // carol's. Of the 25 statuses, the first page holds 25 down to 6.
            Api("alice", "friendships/create.xml", "id", "bob");
            for (int i = 1; i <= 25; i++)
            {
                PostStatus(i % 2 == 0 ? "bob" : "alice", "home " + i);
            }
            PostStatus("carol", "not followed");
            SignIn();
            StatusesViewModel vm = ViewModel<StatusesViewModel>();

            Select("pivoit_NewMsg", 0);
            Assert.Equal(Numbered("home ", 6, 25), Texts(vm.NewStatuses));

            // Loading more appends 5 down to 1 with no repeats.
            Run(vm, vm.LoadNewStatusesCommand, More());
            Assert.Equal(Numbered("home ", 1, 25), Texts(vm.NewStatuses));

            PostStatus("bob", "home 26");
            PostStatus("alice", "home 27");
            // Click(1) refreshes, and the two new statuses must go on top.
            Click(1);
            Until(() => !vm.IsBusy);
            Assert.Equal(Numbered("home ", 1, 27), Texts(vm.NewStatuses));
        }

        [Fact]
        public void MentionsListTheStatusesThatMentionTheUser()
        {
            for (int i = 1; i <= 22; i++)
            {
                PostStatus("bob", "@alice " + i);
            }
            PostStatus("bob", "no mention");
            SignIn();
            StatusesViewModel vm = ViewModel<StatusesViewModel>();

            Select("pivoit_NewMsg", 1);
            // Only the 22 mentioning statuses count, so the first page holds 22 down to 3. More
            // adds 2 and 1, and carol's new mention goes on top after the refresh.
            Assert.Equal(Numbered("@alice ", 3, 22), Texts(vm.AboutMeStatuses));

            Run(vm, vm.LoadAboutMeStatusesCommand, More());
            PostStatus("carol", "@alice 23");
            Click(1);
            Until(() => !vm.IsBusy);
            Assert.Equal(Numbered("@alice ", 1, 23), Texts(vm.AboutMeStatuses));
        }

        [Fact]
        public void PublicTimelineShowsEveryonesStatusesAPageAtATime()
        {
            for (int i = 1; i <= 21; i++)
            {
                PostStatus("bob", "public " + i);
            }
            SignIn();
            StatusesViewModel vm = ViewModel<StatusesViewModel>();

            Select("pivoit_NewMsg", 2);
            Assert.Equal(Numbered("public ", 2, 21), Texts(vm.PublicStatuses));
            // Selecting the public pivot again must not load another page, so the count stays 20.
            Select("pivoit_NewMsg", 2);
            Assert.Equal(20, vm.PublicStatuses.Count);

            Run(vm, vm.LoadPublicStatusesCommand, More());
            // Unlike the other lists, the public list is expected to be replaced by More, leaving
            // only public 2 and 1. A refresh replaces it again with the newest 20, which are 22
            // down to 3.
            Assert.Equal(Numbered("public ", 1, 2), Texts(vm.PublicStatuses));

            PostStatus("alice", "public 22");
            Click(1);
            Until(() => !vm.IsBusy);
            Assert.Equal(Numbered("public ", 3, 22), Texts(vm.PublicStatuses));
        }

        [Fact]
        public void TheStatusesPageOpensPublishSearchLoginAndDirectMessages()
        {
            SignIn();

            // Button 0 opens publishing, button 2 opens search, menu item 1 opens direct messages
            // and menu item 0 opens the login page, each followed by Back.
            Click(0);
            Assert.IsType<PublishStatus>(Page);
            OnPhone(() => Frame.PressBackKey());
            Click(2);
            Assert.IsType<Search>(Page);
            OnPhone(() => Frame.PressBackKey());
            Menu(1);
            Assert.IsType<DirectMsg>(Page);
            OnPhone(() => Frame.PressBackKey());
            Menu(0);
            Assert.IsType<LoginPage>(Page);
        }
    }
}
