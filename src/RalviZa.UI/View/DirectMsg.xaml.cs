/*
 * Code-behind for the direct message page; it only loads its XAML.
 */
using Microsoft.Phone.Controls;

namespace RalviZa.UI.View
{
    public partial class DirectMsg : PhoneApplicationPage
    {
        // 构造函数
        public DirectMsg()
        {
            InitializeComponent();
        }
    }
}
