/*
 * These tests cover direct messages end to end: the received and sent pivots with paging, replying
 * from a received message, and sending from the send page. Each test arranges messages and follows
 * through the API as bob and alice, drives the app as alice, and then checks the app's lists and
 * pages, its message boxes, or the server's inbox.
 */
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Xml.Linq;
using RalviZa.UI;
using RalviZa.UI.View;
using RalviZa.UI.ViewModel;
using RalviZa.Utiltiy.Command;
using Xunit;

namespace RalviZa.Tests
{
    public class DirectMsgTests : Phone
    {
        /// <summary>
        /// Makes alice and bob follow each other. The last test shows that a one-way follow is
        /// refused when a message is sent.
        /// </summary>
        private void Friends()
        {
            Api("alice", "friendships/create.xml", "id", "bob");
            Api("bob", "friendships/create.xml", "id", "alice");
        }

        private XElement SendDirect(string from, string to, string text)
        {
            return Api(from, "direct_messages/new.xml", "user", to, "text", text);
        }

        private static string[] Texts(ObservableCollection<DirectMsgItemViewModel> list)
        {
            return list.Select(item => item.Msg.Text).ToArray();
        }

        /// <summary>
        /// Types into textBox_Msg and presses button 0, the send button, then waits for the view
        /// model to finish.
        /// </summary>
        private void SendOnPage(string text)
        {
            SendDirectMsgViewModel vm = ViewModel<SendDirectMsgViewModel>();
            OnPhone(() => Named<TextBox>("textBox_Msg").Text = text);
            Click(0);
            Until(() => !vm.IsBusy);
        }

        [Fact]
        public void ReceivedAndSentMessagesLoadByPivotAndOpenRepliesAndUsers()
        {
            Friends();
            // Twenty-three messages are more than one page, so the first load fills 20 and the
            // More load adds the other 3.
            for (int i = 1; i <= 22; i++)
            {
                SendDirect("bob", "alice", "私信 " + i);
            }
            string replyID = SendDirect("bob", "alice", "私信 23").Element("id").Value;
            SendDirect("alice", "bob", "发出");
            SignIn();
            Menu(1);
            DirectMsgViewModel vm = ViewModel<DirectMsgViewModel>();

            Select("pivot_DirectMsg", 0);
            Assert.Equal(20, vm.RecivedMsgs.Count);
            Run(vm, vm.LoadReceivedDirectMsgsCommand, More());
            // Arrives after both loads. Selecting the received pivot again has to add it at the
            // top, giving 24 down to 1.
            SendDirect("bob", "alice", "私信 24");
            Select("pivot_DirectMsg", 0);
            Assert.Equal(Enumerable.Range(1, 24).Reverse().Select(i => "私信 " + i), Texts(vm.RecivedMsgs));
            Select("pivot_DirectMsg", 1);
            Assert.Equal(new[] { "发出" }, Texts(vm.SentMsgs));

            // Index 1 is "私信 23", because message 24 now sits at index 0, so the reply fields
            // carry replyID and its text.
            OnPhone(() => vm.RecivedMsgs[1].MsgClickCommand.Execute(null));
            Assert.IsType<SendDirectMsg>(Page);
            Assert.Equal(new[] { "bob", "bob", replyID, "私信 23" },
                new[] { "userID", "userName", "replyID", "replyContent" }.Select(key => Page.NavigationContext.QueryString[key]));
            OnPhone(() => Frame.GoBack());
            OnPhone(() => vm.RecivedMsgs[0].SenderClickCommand.Execute(null));
            Assert.Equal("bob", Page.NavigationContext.QueryString["userID"]);
            OnPhone(() => Frame.GoBack());
            // Alice's sent message went to bob, whom she follows, so his user page opens with
            // following True.
            OnPhone(() => vm.SentMsgs[0].RecipientCommandClickCommand.Execute(null));
            Assert.IsType<UserInfo>(Page);
            Assert.Equal("True", Page.NavigationContext.QueryString["following"]);
        }

        [Fact]
        public void AReplyIsSentToTheSendersInboxAndThePageGoesBack()
        {
            Friends();
            string replyID = SendDirect("bob", "alice", "在吗").Element("id").Value;
            SignIn();
            Menu(1);
            Select("pivot_DirectMsg", 0);
            OnPhone(() => ViewModel<DirectMsgViewModel>().RecivedMsgs[0].MsgClickCommand.Execute(null));

            SendOnPage("在");

            // After a successful send the page goes back to the list it came from.
            Assert.IsType<DirectMsg>(Page);
            XElement message = Api("bob", "direct_messages/inbox.xml").Element("direct_message");
            Assert.Equal("在", message.Element("text").Value);
            Assert.Equal(replyID, message.Element("in_reply_to_id").Value);
            Assert.Equal("alice", message.Element("sender").Element("id").Value);
        }

        [Fact]
        public void OnlyFriendsGetMessagesAndEmptyOrLongOnesAreNotSent()
        {
            Api("alice", "friendships/create.xml", "id", "bob");
            SignIn();
            Open("/SendDirectMsg.xaml?userID=bob&userName=bob");
            SendDirectMsgViewModel vm = ViewModel<SendDirectMsgViewModel>();

            // A length of 10 leaves 130, which fits the 140-character limit that the 141-character
            // case below exceeds.
            OnPhone(() => vm.TextChangeCommand.Execute(new CommandArg("Length", 10)));
            Assert.Equal(130, vm.LastInputLength);
            SendOnPage("");
            SendOnPage(new string('长', 141));
            // Neither the empty text nor the long text is sent or leaves the page. Only the third
            // attempt reaches the server.
            Assert.IsType<SendDirectMsg>(Page);
            SendOnPage("你好");

            Assert.Equal(new[] { "请输入收信人和内容", "内容过长", "发生错误,只有互为好友才能发送私信" }, MessageBox.Shown);
            // Bob does not follow alice, so the server refuses the message. The app shows its
            // error and ends on the statuses page, and bob's inbox stays empty.
            Assert.IsType<StatusesPage>(Page);
            Assert.Empty(Api("bob", "direct_messages/inbox.xml").Elements());
        }
    }
}
