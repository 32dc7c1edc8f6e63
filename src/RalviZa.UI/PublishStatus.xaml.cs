/*
 * Code-behind for a status-publishing page that hands its navigation query string to a
 * PublishStatusViewModel and forwards application-bar clicks to that view model's commands. Each
 * click checks CanExecute before Execute. The publish click wraps the text box contents in a
 * CommandArg keyed "status". The menu item only clears the displayed photo.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;
using RalviZa.Utiltiy.Command;
using RalviZa.UI.ViewModel;


namespace RalviZa.UI
{
    public partial class PublishStatus : PhoneApplicationPage
    {
        public PublishStatus()
        {
            InitializeComponent();
        }

        protected override void OnNavigatedTo(NavigationEventArgs e)
        {
            (base.DataContext as PublishStatusViewModel).NavigationQueryString = base.NavigationContext.QueryString;

            // With more than one query-string entry, the second application-bar button (index 1)
            // is disabled.
            if (base.NavigationContext.QueryString.Count > 1)
            {
                (base.ApplicationBar.Buttons[1] as ApplicationBarIconButton).IsEnabled = false;
            }

            base.OnNavigatedTo(e);
        }

        private void ApplicationBarIconButton_Click(object sender, EventArgs e)
        {
            PublishStatusViewModel vm = base.DataContext as PublishStatusViewModel;

            if (vm.PhotoCommand.CanExecute(null))
            {
                vm.PhotoCommand.Execute(null);
            }
        }

        private void ApplicationBarIconButton_Click_1(object sender, EventArgs e)
        {
            PublishStatusViewModel vm = base.DataContext as PublishStatusViewModel;

            CommandArg arg = new CommandArg("status", this.textBox_Status.Text);

            if (vm.PublishCommand.CanExecute(arg))
            {
                vm.PublishCommand.Execute(arg);
            }
        }

        private void MenuItem_Click(object sender, RoutedEventArgs e)
        {
            // Only the Image control is cleared; the view model is not told.
            this.image_Photo.Source = null;
        }
    }
}
