/*
 * Code-behind for a page that sends a direct message: navigation hands the query string to the
 * view model, and the app bar button passes the text box contents to the view model's publish
 * command.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using Microsoft.Phone.Controls;
using System.Windows.Navigation;
using RalviZa.UI.ViewModel;
using RalviZa.Utiltiy.Command;

namespace RalviZa.UI
{
    public partial class SendDirectMsg : PhoneApplicationPage
    {
        public SendDirectMsg()
        {
            InitializeComponent();
        }




        /// <summary>
        /// DataContext must already be a SendDirectMsgViewModel here, because the result of the
        /// as-cast is dereferenced directly.
        /// </summary>
        protected override void OnNavigatedTo(NavigationEventArgs e)
        {
            (DataContext as SendDirectMsgViewModel).NavigationQueryString = NavigationContext.QueryString;

            base.OnNavigatedTo(e);
        }

        private void ApplicationBarIconButton_Click(object sender,EventArgs e)
        {
            SendDirectMsgViewModel vmContext = (SendDirectMsgViewModel)DataContext;
            CommandArgs vmArgs = new CommandArgs();
            // The view model reads the message text under the "content" key.
            vmArgs.Add(new CommandArg("content", this.textBox_Msg.Text));

            // When CanExecute refuses, the click is ignored with no feedback to the user.
            if (vmContext.PublishCommand.CanExecute(vmArgs))
            {
                vmContext.PublishCommand.Execute(vmArgs);

            }
     

        }
    }
}
