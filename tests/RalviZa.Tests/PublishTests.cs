/*
 * Exercises the publish page from the timeline, from the photo chooser, and from a status detail
 * page's reply and repost buttons, checking each result on the server through Newest. It also
 * checks the two cases the page refuses to send: blank text and a 141-character text.
 */
using System;
using System.Linq;
using System.Net.Http;
using System.Windows;
using System.Windows.Controls;
using System.Xml.Linq;
using Microsoft.Phone.Shell;
using Microsoft.Phone.Tasks;
using RalviZa.UI;
using RalviZa.UI.ViewModel;
using Xunit;

namespace RalviZa.Tests
{
    public class PublishTests : Phone
    {
        [Fact]
        public void ANewStatusReachesTheServerAndTheTimeline()
        {
            SignIn();
            Select("pivoit_NewMsg", 0);
            Click(0);

            Publish("第一条");

            Assert.IsType<StatusesPage>(Page);
            Assert.Equal("第一条", Newest("alice").Element("text").Value);
            // Click(1) on the statuses page refreshes, and the new status must then head
            // NewStatuses.
            Click(1);
            Until(() => !ViewModel<StatusesViewModel>().IsBusy);
            Assert.Equal("第一条", ViewModel<StatusesViewModel>().NewStatuses[0].Status.Text);
        }

        [Fact]
        public void AChosenPhotoIsUploadedWithTheTextAndServedBack()
        {
            SignIn();
            Click(0);
            // Photo is set before Click(1) so that the chooser opened by that click yields these
            // bytes. The test then downloads largeurl and expects the same three bytes back.
            PhotoChooserTask.Photo = new byte[] { 9, 8, 7 };

            Click(1);
            Publish("看图");

            XElement status = Newest("alice");
            Assert.Equal("看图", status.Element("text").Value);
            Assert.Equal(new byte[] { 9, 8, 7 }, new HttpClient().GetByteArrayAsync(status.Element("photo").Element("largeurl").Value).Result);
        }

        [Fact]
        public void TheDetailPageRepliesToAndRepostsTheStatusWithoutAPhoto()
        {
            string id = PostStatus("bob", "原文").Element("id").Value;
            SignIn();
            Open("/ItemDetail.xaml?statusID=" + id);
            StatusDetailViewModel detail = ViewModel<StatusDetailViewModel>();
            // The status is loaded first, because the reply and repost below carry bob's name and
            // this id.
            Run(detail, detail.LoadStatusCommand);

            Click(0);
            // On a reply, button 1 is disabled, so no photo can be attached. The same holds for
            // the repost below.
            Assert.False(((ApplicationBarIconButton)Page.ApplicationBar.Buttons[1]).IsEnabled);
            Publish("回复");
            XElement reply = Newest("alice");
            Assert.Equal("@bob 回复", reply.Element("text").Value);
            Assert.Equal(id, reply.Element("in_reply_to_status_id").Value);
            Assert.Equal("bob", reply.Element("in_reply_to_user_id").Value);

            Click(1);
            Assert.False(((ApplicationBarIconButton)Page.ApplicationBar.Buttons[1]).IsEnabled);
            Publish("转发");
            XElement repost = Newest("alice");
            // A repost places the new text before 转@bob and the original text, sets
            // repost_status_id, and carries no in_reply_to_status_id.
            Assert.Equal("转发 转@bob 原文", repost.Element("text").Value);
            Assert.Equal(id, repost.Element("repost_status_id").Value);
            Assert.Null(repost.Element("in_reply_to_status_id"));
        }

        [Fact]
        public void AnEmptyOrTooLongStatusIsNotSent()
        {
            SignIn();
            Click(0);

            // Both attempts leave the page on PublishStatus and alice with no status, so Newest
            // returns null.
            Publish(" ");
            Publish(new string('长', 141));

            Assert.Equal(new[] { "请输入内容", "内容过长" }, MessageBox.Shown);
            Assert.IsType<PublishStatus>(Page);
            Assert.Null(Newest("alice"));
        }
    }
}
