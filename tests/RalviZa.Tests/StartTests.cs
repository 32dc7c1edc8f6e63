/*
 * Covers sign-in, switching users, a failed sign-in, and the login page's auto-forward, back key
 * and register link. It also covers App's root frame and its shared buffer. A successful sign-in
 * stores the account fields in isolated storage and leaves an empty back stack, so Back cannot
 * return to the login page.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Phone.Tasks;
using RalviZa.UI;
using RalviZa.UI.ViewModel;
using RalviZa.Utiltiy;
using RalviZa.Utiltiy.Command;
using Xunit;

namespace RalviZa.Tests
{
    public class StartTests : Phone
    {
        [Fact]
        public void SignInSavesTheAccountAndGoesOnToTheStatusesPage()
        {
            SignIn();

            Assert.IsType<StatusesPage>(Page);
            Assert.Empty(Frame.BackStack);
            Assert.Equal("alice", IsolatedStorageHelper.GetSetting("ScreenName"));
            Assert.Equal("alice", IsolatedStorageHelper.GetSetting("UID"));
            Assert.Equal("alice", IsolatedStorageHelper.GetSetting("Account"));
            Assert.Equal("secret", IsolatedStorageHelper.GetSetting("Password"));
            // The stored avatar URL is built from the test server's Address.
            Assert.Equal(Address + "avatars/alice.jpg", IsolatedStorageHelper.GetSetting("UserProfileImageUrl"));
        }

        [Fact]
        public void SwitchingUserLeavesNoPageToGoBackTo()
        {
            SignIn();
            // Menu item 0 on the statuses page opens the login page, which lets a second account
            // sign in.
            Menu(0);
            SignIn("bob");

            Assert.IsType<StatusesPage>(Page);
            Assert.Empty(Frame.BackStack);
            Assert.Equal("bob", IsolatedStorageHelper.GetSetting("Account"));
        }

        [Fact]
        public void AWrongPasswordShowsTheErrorAndStaysOnTheLoginPage()
        {
            SignIn("alice", "wrong");

            Assert.Equal(new[] { "发生错误 Status:Unauthorized" }, MessageBox.Shown);
            Assert.IsType<LoginPage>(Page);
            // Nothing is stored when sign-in fails, so UID stays null.
            Assert.Null(IsolatedStorageHelper.GetSetting("UID"));
        }

        [Fact]
        public void SignedInAlreadyTheLoginPageGoesOnWhenItLoads()
        {
            SignIn();
            // A new App keeps the settings saved by the earlier SignIn. Given the NavigationUrl
            // argument, the check command must forward straight to StatusesPage.
            App = new App();
            Open("/Login.xaml");

            OnPhone(() => ViewModel<LoginViewModel>().CheckLoginStatusCommand.Execute(new CommandArg("NavigationUrl", "/StatusesPage.xaml")));

            Assert.IsType<StatusesPage>(Page);
        }

        [Fact]
        public void TheBackKeyOnTheLoginPageAsksToExitWhileSignedOut()
        {
            Open("/Login.xaml");
            // Answering Cancel to the exit prompt keeps the login page open.
            MessageBox.Answer = MessageBoxResult.Cancel;

            OnPhone(() => Frame.PressBackKey());

            Assert.Equal(new[] { "是否退出" }, MessageBox.Shown);
            Assert.IsType<LoginPage>(Page);
        }

        [Fact]
        public void TheRegisterLinkOpensTheRegisterPageInTheBrowser()
        {
            Open("/Login.xaml");

            OnPhone(() => Named<HyperlinkButton>("hyperlinkButton1").PerformClick());

            Assert.Equal(new Uri("http://www.fanfou.com/register"), WebBrowserTask.Shown.Single());
        }

        [Fact]
        public void AppShowsItsFrameOnTheFirstNavigationAndKeepsTheSharedBuffer()
        {
            // RootVisual stays null until the first navigation, after which it is the same object
            // as RootFrame.
            Assert.Null(App.RootVisual);
            Open("/Login.xaml");
            Assert.Same(App.RootFrame, App.RootVisual);
            Assert.Same(App.RootFrame, Application.Current.RootVisual);

            // Setting a key twice keeps the last value, and an unknown key reads back as null.
            App.SetGlobalBuffer("status", 1);
            App.SetGlobalBuffer("status", 2);

            Assert.Equal(2, App.GetGlobalBuffer("status"));
            Assert.Null(App.GetGlobalBuffer("none"));
        }
    }
}
