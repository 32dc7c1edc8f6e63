/*
 * Code-behind for the main statuses page. App bar buttons and menu items either navigate to other
 * pages or run commands on the StatusesViewModel bound to LayoutRoot. Refresh chooses its command
 * from the selected pivot index. On arrival the page drops the login page from the back stack when
 * it is the only entry, so Back does not return to login.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Phone.Controls;
using RalviZa.UI.ViewModel;
using System.Linq;
 

using RalviZa.Utiltiy;
using RalviZa.Utiltiy.Command;

namespace RalviZa.UI
{
    public partial class StatusesPage : PhoneApplicationPage
    {
        // 构造函数
        public StatusesPage()
        {
            InitializeComponent();
         
        }


        protected override void OnNavigatedTo(System.Windows.Navigation.NavigationEventArgs e)
        {
            base.OnNavigatedTo(e);

            IEnumerable<System.Windows.Navigation.JournalEntry> backStack = NavigationService.BackStack;
            // Only an exact match on the source string "/Login.xaml" counts, and only when it is
            // the sole back entry.
            if (backStack.Count() == 1 && backStack.First().Source.ToString() ==  "/Login.xaml")
            {
                NavigationService.RemoveBackEntry();
            }
        } 

        private void appbar_button_create_Click(object sender, System.EventArgs e)
        {
            NavigationService.Navigate(new Uri("/PublishStatus.xaml", UriKind.Relative));
        }

        private void appbar_button_refresh_Click(object sender, System.EventArgs e)
        {
            StatusesViewModel vm = (StatusesViewModel)LayoutRoot.DataContext;
            // Pivot index 2 refreshes through LoadPublicStatusesCommand. Any other index reruns
            // the pivot-selection command, handing it the pivot itself under the name "Pivot".
            if (pivoit_NewMsg.SelectedIndex == 2)
            {
                // CanExecute is checked first, so a command that declines is skipped without any
                // message.
                if (vm.LoadPublicStatusesCommand.CanExecute(null))
                    vm.LoadPublicStatusesCommand.Execute(null);
                
            }else 
            {
                CommandArg arg = new CommandArg("Pivot", pivoit_NewMsg);
                if (vm.PivotSelectionChangedCommand.CanExecute(arg))
                    vm.PivotSelectionChangedCommand.Execute(arg);
            }
          
        }

        private void  menuItem_changeuser_Click(object sender, System.EventArgs e)
        {
            NavigationService.Navigate(new Uri("/Login.xaml", UriKind.Relative));
        }

        private void menuItem_directMsg_Click(object sender, System.EventArgs e)
        {
            NavigationService.Navigate(new Uri("/DirectMsg.xaml", UriKind.Relative));
        }

        private void appbar_button_search_Click(object sender, System.EventArgs e)
        {
            NavigationService.Navigate(new Uri("/Search.xaml", UriKind.Relative));
        }
    }
}
