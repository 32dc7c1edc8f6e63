/*
 * Phone is the base of the UI tests. For each test it starts a fresh local Fanfou API server,
 * resets the static phone state, and creates App. It then offers the user's actions (open a page,
 * press a button or menu item, pick a pivot item, sign in, publish) as calls dispatched to the UI
 * thread, and waits by polling IsBusy. Api, UploadPhoto and PostStatus act as another client,
 * arranging or checking server data directly with basic authentication. Because the settings,
 * message boxes and tasks are static, tests run one at a time.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO.IsolatedStorage;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading;
using System.Windows;
using System.Xml.Linq;
using FanfouApi;
using Microsoft.AspNetCore.Builder;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;
using Microsoft.Phone.Tasks;
using RalviZa.Task;
using RalviZa.UI;
using RalviZa.UI.ViewModel;
using RalviZa.Utiltiy.Command;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace RalviZa.Tests
{
    /// <summary>
    /// A phone for one test: a fresh replacement of the Fanfou API (alice, bob, carol who is protected), the
    /// phone's state cleared, and App started as the phone starts it. What the user does runs on the UI thread.
    /// </summary>
    public abstract class Phone : IDisposable
    {
        /// <summary>
        /// A single client serves every test. Each request carries its own Authorization header, so
        /// it holds no state per user.
        /// </summary>
        private static readonly HttpClient s_client = new HttpClient();
        private readonly WebApplication m_server;
        protected readonly string Address;
        protected App App;

        protected Phone()
        {
            // Port 0 lets the server choose a free port. The three users all use the password
            // "secret", which Send relies on, and carol is protected.
            m_server = FanfouServer.Start(new[] { "--urls", "http://127.0.0.1:0", "--user", "alice:secret", "--user", "bob:secret", "--user", "carol:secret:protected" });
            // The server's actual address, including the chosen port, becomes the base for both
            // the app and Send.
            Address = m_server.Urls.First() + "/";
            BaseTask.ApiUrl = Address;
            // These statics outlive a test, so they are reset before App is created. Otherwise a
            // previous test's sign-in, message boxes or chosen photo would leak into this one.
            IsolatedStorageSettings.ApplicationSettings.Clear();
            MessageBox.Shown.Clear();
            MessageBox.Answer = MessageBoxResult.OK;
            WebBrowserTask.Shown.Clear();
            PhotoChooserTask.Photo = null;
            App = new App();
        }

        public void Dispose()
        {
            m_server.StopAsync().Wait();
        }

        protected PhoneApplicationFrame Frame { get { return App.RootFrame; } }

        protected PhoneApplicationPage Page { get { return (PhoneApplicationPage)Frame.Content; } }

        protected static void OnPhone(Action action)
        {
            Deployment.Current.Dispatcher.BeginInvoke(action);
        }

        /// <summary>
        /// Evaluates done on the UI thread and polls every 10 ms until it returns true. The
        /// assertion fails the test once 20 seconds have passed.
        /// </summary>
        protected static void Until(Func<bool> done)
        {
            Stopwatch clock = Stopwatch.StartNew();
            bool result = false;
            OnPhone(() => result = done());
            while (!result)
            {
                Assert.True(clock.Elapsed < TimeSpan.FromSeconds(20), "timed out");
                Thread.Sleep(10);
                OnPhone(() => result = done());
            }
        }

        protected void Open(string uri)
        {
            OnPhone(() => Frame.Navigate(new Uri(uri, UriKind.Relative)));
        }

        /// <summary>The page's view model: the page's DataContext, or its LayoutRoot's.</summary>
        protected T ViewModel<T>() where T : class
        {
            // Some pages bind their view model on the page and others on LayoutRoot. The result is
            // null if neither has a T.
            return Page.DataContext as T ?? ((FrameworkElement)Page.FindName("LayoutRoot")).DataContext as T;
        }

        protected T Named<T>(string name)
        {
            return (T)Page.FindName(name);
        }

        /// <summary>
        /// The button is picked by its position in the application bar, for example 0 for the send
        /// button on the send pages.
        /// </summary>
        protected void Click(int button)
        {
            OnPhone(() => ((ApplicationBarMenuItem)Page.ApplicationBar.Buttons[button]).PerformClick());
        }

        protected void Menu(int item)
        {
            OnPhone(() => ((ApplicationBarMenuItem)Page.ApplicationBar.MenuItems[item]).PerformClick());
        }

        /// <summary>Runs a command as the view's binding would, and waits until the view model is idle.</summary>
        protected void Run(dynamic viewModel, System.Windows.Input.ICommand command, object arg = null)
        {
            // viewModel is dynamic, so any view model with an IsBusy property can be waited on.
            OnPhone(() => command.Execute(arg));
            Until(() => !viewModel.IsBusy);
        }

        protected static CommandArg More()
        {
            return new CommandArg("More", true);
        }

        /// <summary>Selects a pivot item as the user does; the view binds SelectionChanged to the command.</summary>
        protected void Select(string pivotName, int index)
        {
            // Sets the index first, then runs the command that the view's SelectionChanged binding
            // would run, passing the pivot so the command can read the index.
            Pivot pivot = Named<Pivot>(pivotName);
            dynamic vm = ViewModel<object>();
            pivot.SelectedIndex = index;
            Run(vm, (System.Windows.Input.ICommand)vm.PivotSelectionChangedCommand, new CommandArg("Pivot", pivot));
        }

        /// <summary>Signs in through the login page as the login button's binding does.</summary>
        protected void SignIn(string account = "alice", string password = "secret")
        {
            // After a successful login the command navigates to NavigationUrl, the statuses page.
            Open("/Login.xaml");
            LoginViewModel vm = ViewModel<LoginViewModel>();
            OnPhone(() =>
            {
                Named<System.Windows.Controls.TextBox>("textBox_Account").Text = account;
                Named<System.Windows.Controls.PasswordBox>("passwordBox_Password").Password = password;
                CommandArgs arg = new CommandArgs();
                arg.Add(new CommandArg("NavigationUrl", "/StatusesPage.xaml"));
                arg.Add(new CommandArg("Account", Named<System.Windows.Controls.TextBox>("textBox_Account").Text));
                arg.Add(new CommandArg("Password", Named<System.Windows.Controls.PasswordBox>("passwordBox_Password").Password));
                vm.LoginCommand.Execute(arg);
            });
            Until(() => !vm.IsBusy);
        }

        /// <summary>Types the text on the PublishStatus page and presses its send button.</summary>
        protected void Publish(string text)
        {
            PublishStatusViewModel vm = ViewModel<PublishStatusViewModel>();
            OnPhone(() => Named<System.Windows.Controls.TextBox>("textBox_Status").Text = text);
            Click(0);
            Until(() => !vm.IsBusy);
        }

        /// <summary>The user's newest status as the server holds it.</summary>
        protected XElement Newest(string user)
        {
            // count=1 asks for one status, and Element takes the first status element of the
            // answer.
            return Api(user, "statuses/user_timeline.xml?count=1").Element("status");
        }

        /// <summary>Another client's call to the API, to arrange what the app then reads; returns the answer.</summary>
        protected XElement Api(string user, string path, params string[] form)
        {
            List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
            // form holds names and values in turn. For example "status", "hi" becomes the single
            // field status=hi.
            for (int i = 0; i < form.Length; i += 2)
            {
                fields.Add(new KeyValuePair<string, string>(form[i], form[i + 1]));
            }
            // With no form fields the call is a GET, and otherwise a form-encoded POST.
            return Send(user, form.Length == 0 ? HttpMethod.Get : HttpMethod.Post, path, new FormUrlEncodedContent(fields));
        }

        private XElement Send(string user, HttpMethod method, string path, HttpContent content)
        {
            HttpRequestMessage request = new HttpRequestMessage(method, Address + path);
            // Every user signs in with the password the constructor gave them, so only the name
            // varies.
            request.Headers.Authorization = new AuthenticationHeaderValue("Basic", Convert.ToBase64String(Encoding.UTF8.GetBytes(user + ":secret")));
            // A GET carries no body, so the empty form content is dropped.
            request.Content = method == HttpMethod.Get ? null : content;
            HttpResponseMessage response = s_client.SendAsync(request).Result;
            // Throws on any error status, so a step that fails while arranging data fails the test
            // at once.
            response.EnsureSuccessStatusCode();
            return XElement.Parse(response.Content.ReadAsStringAsync().Result);
        }

        protected XElement UploadPhoto(string user, byte[] photo, string text)
        {
            MultipartFormDataContent form = new MultipartFormDataContent();
            // Sends the photo and the text as the multipart fields photo and status.
            form.Add(new ByteArrayContent(photo), "photo", "photo.jpg");
            form.Add(new StringContent(text), "status");
            return Send(user, HttpMethod.Post, "photos/upload.xml", form);
        }

        protected XElement PostStatus(string user, string text)
        {
            return Api(user, "statuses/update.xml", "status", text);
        }
    }
}
