/*
 * These tests walk a status's detail page as the user would: from the new-statuses pivot to a
 * reply, to the status it answers, to that status's photo and its author, then the favourite
 * button once and twice, a status that fails to load, and the storyboard that CustomTransition
 * starts. The server state each test needs is arranged first through direct API calls, and the
 * test then signs in through the app.
 */
using System.Linq;
using System.Net.Http;
using System.Windows;
using System.Xml.Linq;
using RalviZa.UI;
using RalviZa.UI.ViewModel;
using Xunit;

namespace RalviZa.Tests
{
    public class DetailTests : Phone
    {
        [Fact]
        public void ATappedStatusOpensItsDetailItsRepliedToStatusItsUserAndItsPhoto()
        {
            // Alice follows bob, so bob's statuses show up among her new statuses and his user
            // page later reports following as True.
            Api("alice", "friendships/create.xml", "id", "bob");
            string question = UploadPhoto("bob", new byte[] { 1, 2, 3 }, "question").Element("id").Value;
            // The answer is posted after the question, so it is the newest status and sits at
            // index 0 of NewStatuses.
            Api("bob", "statuses/update.xml", "status", "@bob answer", "in_reply_to_status_id", question);
            SignIn();
            Select("pivoit_NewMsg", 0);

            OnPhone(() => ViewModel<StatusesViewModel>().NewStatuses[0].ClickCommand.Execute(null));
            StatusDetailViewModel answer = ViewModel<StatusDetailViewModel>();
            Run(answer, answer.LoadStatusCommand);
            Assert.Equal("@bob answer", answer.Content.Text);
            Assert.True(answer.IsReply);

            // Moves from the reply to the status it answers. That status is not itself a reply, so
            // IsReply is false there.
            OnPhone(() => answer.GoToReplyToStatus.Execute(null));
            StatusDetailViewModel replied = ViewModel<StatusDetailViewModel>();
            Run(replied, replied.LoadStatusCommand);
            Assert.Equal("question", replied.Content.Text);
            Assert.False(replied.IsReply);

            OnPhone(() => replied.ImageClickCommand.Execute(null));
            Assert.IsType<ImagePage>(Page);
            Assert.Equal(replied.Content.Photo.LargeUrl, Page.NavigationContext.QueryString["imageUrl"]);
            Assert.EndsWith("large.jpg", replied.Content.Photo.LargeUrl);

            // Leaves the image page so that the detail page of the question is current again
            // before its user is clicked.
            OnPhone(() => Frame.GoBack());
            OnPhone(() => replied.UserClickCommand.Execute(null));
            Assert.IsType<UserInfo>(Page);
            Assert.Equal(new[] { "bob", "bob", "True" }, new[] { "userID", "userName", "following" }.Select(key => Page.NavigationContext.QueryString[key]));
        }

        [Fact]
        public void TheFavouriteButtonFavouritesTheStatusOnce()
        {
            string id = PostStatus("bob", "nice").Element("id").Value;
            SignIn();
            Open("/ItemDetail.xaml?statusID=" + id);
            StatusDetailViewModel vm = ViewModel<StatusDetailViewModel>();
            Run(vm, vm.LoadStatusCommand);

            // Button 2 is the favourite button. Waiting for IsBusy to clear lets the second press
            // see the first press's result, which gives the second, different message.
            Click(2);
            Until(() => !vm.IsBusy);
            Click(2);

            Assert.Equal(new[] { "收藏成功", "已收藏该消息" }, MessageBox.Shown);
            Assert.True(vm.Content.Favorited);
            // Favourites belong to a user. The status is favourited for alice, who pressed the
            // button, but not for bob, who wrote it.
            Assert.Equal("true", Api("alice", "statuses/show.xml?id=" + id).Element("favorited").Value);
            Assert.Equal("false", Api("bob", "statuses/show.xml?id=" + id).Element("favorited").Value);
        }

        [Fact]
        public void ReplyAndRepostDoNothingWhenTheStatusFailedToLoad()
        {
            SignIn();
            Open("/ItemDetail.xaml?statusID=404");
            StatusDetailViewModel vm = ViewModel<StatusDetailViewModel>();
            Run(vm, vm.LoadStatusCommand);

            // Reply and repost are buttons 0 and 1. With no status loaded, neither opens a page or
            // shows a box, so only the load error remains.
            Click(0);
            Click(1);

            Assert.Equal(new[] { "发生错误 Status:NotFound" }, MessageBox.Shown);
            Assert.IsType<ItemDetail>(Page);
        }

        [Fact]
        public void CustomTransitionRunsItsStoryboardOnTheElement()
        {
            System.Windows.Media.Animation.Storyboard storyboard = new System.Windows.Media.Animation.Storyboard();
            CustomTransition transition = new CustomTransition { Storyboard = storyboard };
            UIElement element = new UIElement();

            transition.GetTransition(element).Begin();

            Assert.Same(element, System.Windows.Media.Animation.Storyboard.GetTarget(storyboard));
            Assert.Equal(System.Windows.Media.Animation.ClockState.Active, storyboard.GetCurrentState());
        }
    }
}
