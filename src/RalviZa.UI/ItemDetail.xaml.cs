/*
 * Code-behind for a status detail page whose LayoutRoot DataContext is a StatusDetailViewModel: it
 * passes the navigation query string to that view model and forwards the three app-bar buttons to
 * its reply, repost and favorite commands.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Phone.Controls;
using RalviZa.UI.ViewModel;
using RalviZa.Utiltiy;
using Microsoft.Phone.Tasks;

namespace RalviZa.UI
{
    public partial class ItemDetail : PhoneApplicationPage
    {
        // 构造函数
        public ItemDetail()
        {
            InitializeComponent();
            
        }

        /// <summary>
        /// The query string is handed over on every navigation; if the DataContext is not a
        /// StatusDetailViewModel the cast gives null and this line throws.
        /// </summary>
        protected override void OnNavigatedTo(System.Windows.Navigation.NavigationEventArgs e)
        {
            (LayoutRoot.DataContext as StatusDetailViewModel).NavigationQueryString = this.NavigationContext.QueryString;
            base.OnNavigatedTo(e);
        }

        private void ApplicationBarIconButton_Click(object sender, EventArgs e)
        {
            //详细信息回复
            (LayoutRoot.DataContext as StatusDetailViewModel).ReplyStatusCommand.Execute(null);
        }

        private void ApplicationBarIconButton_Click_1(object sender, EventArgs e)
        {
            (LayoutRoot.DataContext as StatusDetailViewModel).RepostStatusCommand.Execute(null);
        }

        /// <summary>
        /// Only the favorite button checks CanExecute first; reply and repost execute directly with
        /// a null argument.
        /// </summary>
        private void ApplicationBarIconButton_Click_2(object sender, EventArgs e)
        {
            //添加到喜欢命令
            if ((LayoutRoot.DataContext as StatusDetailViewModel).CreateFavoriteCommand.CanExecute(null))
            {
                (LayoutRoot.DataContext as StatusDetailViewModel).CreateFavoriteCommand.Execute(null);
            }
        }

    }
}
