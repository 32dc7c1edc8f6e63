/*
 * Code-behind for the search page; it only loads its XAML.
 */
using Microsoft.Phone.Controls;

namespace RalviZa.UI.View
{
    public partial class Search : PhoneApplicationPage
    {
        // 构造函数
        public Search()
        {
            InitializeComponent();
        }
    }
}
