// Stand-in for Silverlight's System.Windows.Navigation: the journal and the page's view of its frame.
using System.Collections.Generic;
using Microsoft.Phone.Controls;

namespace System.Windows.Navigation
{
    /// <summary>
    /// This stub carries no Uri or Content, unlike Silverlight's NavigationEventArgs, which carries
    /// both.
    /// </summary>
    public class NavigationEventArgs : EventArgs
    {
    }

    public class NavigationFailedEventArgs : EventArgs
    {
    }

    public class JournalEntry
    {
        internal JournalEntry(Uri source, PhoneApplicationPage page)
        {
            Source = source;
            Page = page;
        }

        public Uri Source { get; private set; }

        internal PhoneApplicationPage Page { get; private set; }
    }

    public class NavigationContext
    {
        internal NavigationContext(IDictionary<string, string> queryString)
        {
            QueryString = queryString;
        }

        public IDictionary<string, string> QueryString { get; private set; }
    }

    public class NavigationService
    {
        private readonly PhoneApplicationFrame m_frame;

        internal NavigationService(PhoneApplicationFrame frame)
        {
            m_frame = frame;
        }

        public IEnumerable<JournalEntry> BackStack { get { return m_frame.BackStack; } }

        public bool Navigate(Uri source)
        {
            return m_frame.Navigate(source);
        }

        public JournalEntry RemoveBackEntry()
        {
            return m_frame.RemoveBackEntry();
        }
    }
}
