// The start: does the phone's part for RalviZa, and no more. It points RalviZa.Task at the Fanfou API given
// (the replacement in stubs/FanfouApi), creates App, opens /Login.xaml through App.RootFrame as the phone does,
// signs in as the login button's binding would, selects the first pivot item of the statuses page as the phone
// does when the page shows, and prints the home timeline, a line per status.
//   dotnet run --project examples/PhoneHost -- http://127.0.0.1:5080/ alice secret
using System;
using System.Diagnostics;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Phone.Controls;
using RalviZa.Task;
using RalviZa.UI;
using RalviZa.UI.ViewModel;
using RalviZa.Utiltiy.Command;

BaseTask.ApiUrl = args[0];
App app = null;
OnPhone(() =>
{
    app = new App();
    app.RootFrame.Navigate(new Uri("/Login.xaml", UriKind.Relative));
});

LoginPage login = (LoginPage)app.RootFrame.Content;
OnPhone(() =>
{
    ((TextBox)login.FindName("textBox_Account")).Text = args[1];
    ((PasswordBox)login.FindName("passwordBox_Password")).Password = args[2];
    CommandArgs arg = new CommandArgs();
    arg.Add(new CommandArg("NavigationUrl", "/StatusesPage.xaml"));
    arg.Add(new CommandArg("Account", ((TextBox)login.FindName("textBox_Account")).Text));
    arg.Add(new CommandArg("Password", ((PasswordBox)login.FindName("passwordBox_Password")).Password));
    ((LoginViewModel)login.DataContext).LoginCommand.Execute(arg);
});
Until(() => app.RootFrame.Content is StatusesPage || MessageBox.Shown.Count > 0);
if (!(app.RootFrame.Content is StatusesPage page))
{
    Console.WriteLine(string.Join(Environment.NewLine, MessageBox.Shown));
    return 1;
}

Pivot pivot = (Pivot)page.FindName("pivoit_NewMsg");
StatusesViewModel timeline = (StatusesViewModel)((FrameworkElement)page.FindName("LayoutRoot")).DataContext;
OnPhone(() =>
{
    pivot.SelectedIndex = 0;
    timeline.PivotSelectionChangedCommand.Execute(new CommandArg("Pivot", pivot));
});
Until(() => !timeline.IsBusy);
foreach (StatusItemViewModel item in timeline.NewStatuses)
{
    Console.WriteLine(item.Status.User.ScreenName + ": " + item.Status.Text);
}
return 0;

// What the user does runs on the phone's UI thread, which the dispatcher's lock stands for.
static void OnPhone(Action action)
{
    Deployment.Current.Dispatcher.BeginInvoke(action);
}

static void Until(Func<bool> done)
{
    Stopwatch clock = Stopwatch.StartNew();
    bool result = false;
    while (!result && clock.Elapsed < TimeSpan.FromSeconds(30))
    {
        Thread.Sleep(20);
        OnPhone(() => result = done());
    }
}
