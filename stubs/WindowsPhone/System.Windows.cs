// Stand-in for Silverlight for Windows Phone's System.Windows: only the members that RalviZa calls, plain.
// Application.LoadComponent reads a view's XAML (see XamlLoader); MessageBox records what it showed and
// returns the answer that the user's part (a test or the start) set.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Interop;
using System.Windows.Threading;

#pragma warning disable CS0067 // raised by the phone
namespace System.Windows
{
    public class DependencyObject
    {
        private readonly Dictionary<DependencyProperty, object> m_values = new Dictionary<DependencyProperty, object>();

        public object GetValue(DependencyProperty dp)
        {
            return m_values.TryGetValue(dp, out object value) ? value : dp.Metadata.DefaultValue;
        }

        public void SetValue(DependencyProperty dp, object value)
        {
            m_values[dp] = value;
        }
    }

    public class DependencyProperty
    {
        internal PropertyMetadata Metadata { get; private set; }

        /// <summary>
        /// The name, property type and owner type are ignored, so registering the same name twice
        /// gives two separate properties, unlike Silverlight, which rejects a second registration
        /// on one owner.
        /// </summary>
        public static DependencyProperty Register(string name, Type propertyType, Type ownerType, PropertyMetadata typeMetadata)
        {
            return new DependencyProperty { Metadata = typeMetadata };
        }
    }

    public class PropertyMetadata
    {
        public PropertyMetadata(object defaultValue)
        {
            DefaultValue = defaultValue;
        }

        public object DefaultValue { get; private set; }
    }

    public enum Visibility { Visible, Collapsed }

    public class UIElement : DependencyObject
    {
        public Visibility Visibility { get; set; }
    }

    public class FrameworkElement : UIElement
    {
        internal readonly Dictionary<string, object> Names = new Dictionary<string, object>();

        public object DataContext { get; set; }

        public object FindName(string name)
        {
            return Names.TryGetValue(name, out object element) ? element : null;
        }
    }

    public class RoutedEventArgs : EventArgs
    {
    }

    public delegate void RoutedEventHandler(object sender, RoutedEventArgs e);

    public class ApplicationUnhandledExceptionEventArgs : EventArgs
    {
    }

    public class Application
    {
        public Application()
        {
            Current = this;
            ApplicationLifetimeObjects = new ArrayList();
            Host = new SilverlightHost();
        }

        public static Application Current { get; private set; }

        public UIElement RootVisual { get; set; }

        public IList ApplicationLifetimeObjects { get; private set; }

        public SilverlightHost Host { get; private set; }

        /// <summary>
        /// Nothing in this stub raises UnhandledException, unlike Silverlight, which raises it for
        /// an exception that nothing else caught.
        /// </summary>
        public event EventHandler<ApplicationUnhandledExceptionEventArgs> UnhandledException;

        public static void LoadComponent(object component, Uri resourceLocator)
        {
            XamlLoader.Load(component, resourceLocator);
        }
    }

    public class Deployment
    {
        public static Deployment Current { get; } = new Deployment();

        public Dispatcher Dispatcher { get; } = new Dispatcher();
    }

    public enum MessageBoxButton { OK, OKCancel }

    public enum MessageBoxResult { None, OK, Cancel }

    public static class MessageBox
    {
        /// <summary>The user's part: what was shown, and the answer to the next ones.</summary>
        public static readonly List<string> Shown = new List<string>();

        public static MessageBoxResult Answer = MessageBoxResult.OK;

        public static MessageBoxResult Show(string messageBoxText)
        {
            return Show(messageBoxText, string.Empty, MessageBoxButton.OK);
        }

        public static MessageBoxResult Show(string messageBoxText, string caption, MessageBoxButton button)
        {
            Shown.Add(messageBoxText);
            return button == MessageBoxButton.OK ? MessageBoxResult.OK : Answer;
        }
    }
}

namespace System.Windows.Interop
{
    public class SilverlightHost
    {
        public Settings Settings { get; } = new Settings();
    }

    public class Settings
    {
        public bool EnableFrameRateCounter { get; set; }
    }
}

namespace System.Windows.Threading
{
    /// <summary>One lock stands for the UI thread: an action that BeginInvoke runs waits for the one running.</summary>
    public class Dispatcher
    {
        /// <summary>
        /// The action runs on the caller's thread before BeginInvoke returns, unlike Silverlight,
        /// which queues it for the UI thread and returns at once.
        /// </summary>
        public void BeginInvoke(Action a)
        {
            lock (this)
            {
                a();
            }
        }
    }
}

namespace System.Windows.Ink
{
    /// <summary>RalviZa imports this namespace and calls nothing in it.</summary>
    public class Stroke
    {
    }
}
