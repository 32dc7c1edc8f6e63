// Stand-in for Microsoft.Phone.Controls (the phone's frame and page) and the Silverlight for Windows Phone
// toolkit's Pivot, transitions and gestures. The frame creates the page that the URI's XAML names, fills its
// query string, keeps the back stack and answers the back key; no drawing.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Reflection;
using System.Windows;
using System.Windows.Media.Animation;
using System.Windows.Navigation;
using System.Xml.Linq;
using Microsoft.Phone.Shell;

#pragma warning disable CS0067 // gestures are raised by reflection (GestureListener.Raise)
namespace Microsoft.Phone.Controls
{
    public class PhoneApplicationPage : FrameworkElement
    {
        public IApplicationBar ApplicationBar { get; set; }

        public NavigationContext NavigationContext { get; internal set; }

        public NavigationService NavigationService { get; internal set; }

        protected internal virtual void OnNavigatedTo(NavigationEventArgs e)
        {
        }

        protected internal virtual void OnNavigatedFrom(NavigationEventArgs e)
        {
        }

        protected internal virtual void OnBackKeyPress(CancelEventArgs e)
        {
        }
    }

    public class PhoneApplicationFrame : FrameworkElement
    {
        private readonly Stack<JournalEntry> m_backStack = new Stack<JournalEntry>();
        private JournalEntry m_current;

        public event EventHandler<NavigationEventArgs> Navigated;

        public event EventHandler<NavigationFailedEventArgs> NavigationFailed;

        public object Content { get { return m_current == null ? null : m_current.Page; } }

        public IEnumerable<JournalEntry> BackStack { get { return m_backStack.ToArray(); } }

        public bool CanGoBack { get { return m_backStack.Count > 0; } }

        /// <summary>
        /// Unlike the phone's frame, which navigates asynchronously and raises Navigated later,
        /// this stub builds the page and raises Navigated before returning. It finds the XAML by
        /// file name alone, so any folders in the URI are ignored.
        /// </summary>
        public bool Navigate(Uri source)
        {
            string[] parts = source.OriginalString.Split('?');
            Assembly app = Application.Current.GetType().Assembly;
            Stream xaml = app.GetManifestResourceStream(Path.GetFileName(parts[0]));
            if (xaml == null)
            {
                NavigationFailed?.Invoke(this, new NavigationFailedEventArgs());
                return false;
            }
            string className = XDocument.Load(xaml).Root.Attribute(XamlLoader.X + "Class").Value;
            PhoneApplicationPage page = (PhoneApplicationPage)Activator.CreateInstance(app.GetType(className));
            Dictionary<string, string> query = new Dictionary<string, string>();
            foreach (string pair in (parts.Length > 1 ? parts[1] : string.Empty).Split('&', StringSplitOptions.RemoveEmptyEntries))
            {
                string[] kv = pair.Split('=', 2);
                query[Uri.UnescapeDataString(kv[0])] = kv.Length > 1 ? Uri.UnescapeDataString(kv[1]) : string.Empty;
            }
            page.NavigationContext = new NavigationContext(query);
            page.NavigationService = new NavigationService(this);
            if (m_current != null)
            {
                m_backStack.Push(m_current);
            }
            Show(new JournalEntry(source, page));
            return true;
        }

        public void GoBack()
        {
            Show(m_backStack.Pop());
        }

        public JournalEntry RemoveBackEntry()
        {
            return m_backStack.Count > 0 ? m_backStack.Pop() : null;
        }

        /// <summary>The user's part: the hardware back key.</summary>
        public void PressBackKey()
        {
            CancelEventArgs e = new CancelEventArgs();
            m_current.Page.OnBackKeyPress(e);
            // With an empty back stack this stub stays on the page, whereas on the phone an
            // uncancelled back key on the first page closes the app.
            if (!e.Cancel && CanGoBack)
            {
                GoBack();
            }
        }

        /// <summary>
        /// The page being left never gets OnNavigatedFrom here, while the phone's frame calls it on
        /// each navigation away.
        /// </summary>
        private void Show(JournalEntry entry)
        {
            m_current = entry;
            NavigationEventArgs e = new NavigationEventArgs();
            Navigated?.Invoke(this, e);
            entry.Page.OnNavigatedTo(e);
        }
    }

    public class TransitionFrame : PhoneApplicationFrame
    {
    }

    public class Pivot : FrameworkElement
    {
        /// <summary>
        /// Setting SelectedIndex raises no SelectionChanged in this stub, unlike the toolkit's
        /// Pivot, so tests run the bound command themselves.
        /// </summary>
        public int SelectedIndex { get; set; }
    }

    public interface ITransition
    {
        void Begin();
    }

    public abstract class TransitionElement : DependencyObject
    {
        public abstract ITransition GetTransition(UIElement element);
    }

    public class Transition : ITransition
    {
        private readonly UIElement m_element;
        private readonly Storyboard m_storyboard;

        public Transition(UIElement element, Storyboard storyboard)
        {
            m_element = element;
            m_storyboard = storyboard;
        }

        public void Begin()
        {
            Storyboard.SetTarget(m_storyboard, m_element);
            m_storyboard.Begin();
        }
    }

    public class GestureEventArgs : EventArgs
    {
    }

    public class DragStartedGestureEventArgs : GestureEventArgs
    {
    }

    public class DragDeltaGestureEventArgs : GestureEventArgs
    {
        public double HorizontalChange { get; set; }
        public double VerticalChange { get; set; }
    }

    public class DragCompletedGestureEventArgs : GestureEventArgs
    {
    }

    public class PinchStartedGestureEventArgs : GestureEventArgs
    {
    }

    public class PinchGestureEventArgs : GestureEventArgs
    {
        public double TotalAngleDelta { get; set; }
        public double DistanceRatio { get; set; }
    }

    public class FlickGestureEventArgs : GestureEventArgs
    {
    }

    public class GestureListener
    {
        public event EventHandler<GestureEventArgs> Tap, DoubleTap, Hold;
        public event EventHandler<DragStartedGestureEventArgs> DragStarted;
        public event EventHandler<DragDeltaGestureEventArgs> DragDelta;
        public event EventHandler<DragCompletedGestureEventArgs> DragCompleted;
        public event EventHandler<PinchStartedGestureEventArgs> PinchStarted;
        public event EventHandler<PinchGestureEventArgs> PinchDelta, PinchCompleted;
        public event EventHandler<FlickGestureEventArgs> Flick;

        /// <summary>The user's part: a gesture, by the name of its event.</summary>
        public void Raise(string gesture, GestureEventArgs e)
        {
            FieldInfo field = typeof(GestureListener).GetField(gesture, BindingFlags.NonPublic | BindingFlags.Instance);
            ((Delegate)field.GetValue(this))?.DynamicInvoke(this, e);
        }
    }

    public static class GestureService
    {
        private static readonly DependencyProperty GestureListenerProperty = DependencyProperty.Register(
            "GestureListener", typeof(GestureListener), typeof(GestureService), new PropertyMetadata(null));

        public static GestureListener GetGestureListener(DependencyObject obj)
        {
            return (GestureListener)obj.GetValue(GestureListenerProperty);
        }

        public static void SetGestureListener(DependencyObject obj, GestureListener value)
        {
            obj.SetValue(GestureListenerProperty, value);
        }
    }
}
