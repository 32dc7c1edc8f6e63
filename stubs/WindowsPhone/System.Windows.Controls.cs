// Stand-in for Silverlight's System.Windows.Controls: the elements that RalviZa's views name, with the
// members that its code calls. No layout and no drawing.
using System.Windows.Media;

namespace System.Windows.Controls
{
    public class Grid : FrameworkElement
    {
    }

    public class StackPanel : FrameworkElement
    {
    }

    public class TextBlock : FrameworkElement
    {
    }

    public class TextBox : FrameworkElement
    {
        public string Text { get; set; } = string.Empty;
    }

    public class PasswordBox : FrameworkElement
    {
        public string Password { get; set; } = string.Empty;
    }

    public class Image : FrameworkElement
    {
        public ImageSource Source { get; set; }
    }

    public class ProgressBar : FrameworkElement
    {
        public bool IsIndeterminate { get; set; }
    }

    public class HyperlinkButton : FrameworkElement
    {
        public event RoutedEventHandler Click;

        /// <summary>The user's part: a tap on the link.</summary>
        public void PerformClick()
        {
            Click?.Invoke(this, new RoutedEventArgs());
        }
    }
}
