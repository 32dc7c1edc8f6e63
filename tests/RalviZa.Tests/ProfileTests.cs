/*
 * Covers the user profile page, reached either from a timeline item or opened directly with
 * userID, userName and following in the query. The first test sets up a mutual follow between
 * alice and bob plus 22 of bob's statuses. It then steps through pivot items 0 to 3 and checks the
 * user, statuses, followers and friends that the view model fills. The second test drives the
 * follow toggle through message box answers and checks the server's relation with Follows. The
 * third checks that app bar buttons 0 and 1 lead to a direct message and an @-reply.
 */
using System.Linq;
using System.Windows;
using Microsoft.Phone.Shell;
using RalviZa.UI;
using RalviZa.UI.ViewModel;
using Xunit;

namespace RalviZa.Tests
{
    public class ProfileTests : Phone
    {
        private ApplicationBarIconButton Button(int index)
        {
            return (ApplicationBarIconButton)Page.ApplicationBar.Buttons[index];
        }

        /// <summary>
        /// Asks the server, as user a, whether a follows b. Only an element whose value is exactly
        /// the text true counts as following.
        /// </summary>
        private bool Follows(string a, string b)
        {
            return Api(a, "friendships/exists.xml?user_a=" + a + "&user_b=" + b).Value == "true";
        }

        [Fact]
        public void TheProfilePivotLoadsTheUserTheirStatusesFollowersAndFriends()
        {
            Api("alice", "friendships/create.xml", "id", "bob");
            Api("bob", "friendships/create.xml", "id", "alice");
            for (int i = 1; i <= 22; i++)
            {
                PostStatus("bob", "bob " + i);
            }
            SignIn();
            Select("pivoit_NewMsg", 0);
            // Alice follows bob and has posted nothing herself, so the newest home status is
            // bob's, and its user click opens his profile.
            OnPhone(() => ViewModel<StatusesViewModel>().NewStatuses[0].UserClickCommand.Execute(null));
            UserInfoViewMode vm = ViewModel<UserInfoViewMode>();

            Select("pivot_UserInfo", 0);
            Assert.Equal("bob", vm.User.ScreenName);
            Assert.True(vm.User.Following);
            Assert.Equal("取消关注", Button(2).Text);
            Select("pivot_UserInfo", 1);
            // More() pulls the page below the first 20. bob's 23rd status, posted afterwards, must
            // then appear on top when the pivot is reselected, giving 23 down to 1 with no
            // repeats.
            Run(vm, vm.LoadUserStatusesCommand, More());
            PostStatus("bob", "bob 23");
            Select("pivot_UserInfo", 1);
            Assert.Equal(Enumerable.Range(1, 23).Reverse().Select(i => "bob " + i), vm.UserStatuses.Select(item => item.Status.Text));
            Select("pivot_UserInfo", 2);
            // Followers need their load command run, while friends are already filled when pivot 3
            // is selected.
            Run(vm, vm.LoadUserFollowersCommand);
            Assert.Equal(new[] { "alice" }, vm.Followers.Select(item => item.User.ID));
            Select("pivot_UserInfo", 3);
            Assert.Equal(new[] { "alice" }, vm.Friends.Select(item => item.User.ID));

            // Opening alice's own profile from the follower list is expected to disable all three
            // app bar buttons.
            OnPhone(() => vm.Followers[0].ClickCommand.Execute(null));
            Assert.True(new[] { 0, 1, 2 }.All(index => !Button(index).IsEnabled));
        }

        [Fact]
        public void TheFollowButtonFollowsUnfollowsOnOkAndOnlyRequestsAProtectedUser()
        {
            SignIn();
            Open("/UserInfo.xaml?userID=bob&userName=bob&following=False");
            UserInfoViewMode vm = ViewModel<UserInfoViewMode>();
            Select("pivot_UserInfo", 0);

            // Following happens without a prompt. Unfollowing asks first, so Cancel keeps the
            // relation and OK removes it. Both prompts are recorded in Shown, which is why the
            // confirm text appears twice in the final list.
            Click(2);
            Until(() => !vm.IsBusy);
            Assert.Equal("取消关注", Button(2).Text);
            Assert.True(Follows("alice", "bob"));
            MessageBox.Answer = MessageBoxResult.Cancel;
            Click(2);
            Assert.True(Follows("alice", "bob"));
            MessageBox.Answer = MessageBoxResult.OK;
            Click(2);
            Until(() => !vm.IsBusy);
            Assert.Equal("关注", Button(2).Text);
            Assert.False(Follows("alice", "bob"));

            // For carol the follow click is expected to end with the request-sent message, and
            // Follows stays false.
            Open("/UserInfo.xaml?userID=carol&userName=carol&following=False");
            UserInfoViewMode carol = ViewModel<UserInfoViewMode>();
            Select("pivot_UserInfo", 0);
            Click(2);
            Until(() => !carol.IsBusy);

            Assert.Equal(new[] { "添加成功", "是否取消关注", "是否取消关注", "解除成功", "已发送请求" }, MessageBox.Shown);
            Assert.False(Follows("alice", "carol"));
        }

        [Fact]
        public void TheProfileOpensADirectMessageAndAnAtReplyToTheUser()
        {
            SignIn();
            Open("/UserInfo.xaml?userID=bob&userName=bob&following=False");

            Click(0);
            Assert.IsType<SendDirectMsg>(Page);
            Assert.Equal("bob", Page.NavigationContext.QueryString["userID"]);
            OnPhone(() => Frame.GoBack());
            Click(1);
            // The reply button passes "@bob " as the content query, and Publish appends its text
            // to that prefix before returning to UserInfo.
            Assert.Equal("@bob ", Page.NavigationContext.QueryString["content"]);
            Assert.True(Button(1).IsEnabled);
            Publish("你好");

            Assert.IsType<UserInfo>(Page);
            Assert.Equal("@bob 你好", Newest("alice").Element("text").Value);
        }
    }
}
