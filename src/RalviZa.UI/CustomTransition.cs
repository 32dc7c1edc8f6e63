/*
 * Lets a page transition be defined by any Storyboard set in XAML, held in a dependency property
 * that defaults to null.
 */
using Microsoft.Phone.Controls;
using System.Windows.Media.Animation;
using System.Windows;
using Microsoft.Phone.Controls.Primitives;

namespace RalviZa.UI
{
    public class CustomTransition : TransitionElement
    {
        public const string StoryboardPropertyName = "Storyboard";

        public static readonly DependencyProperty StoryboardProperty = DependencyProperty.Register(StoryboardPropertyName,
                                typeof(Storyboard), typeof(CustomTransition), new PropertyMetadata(null));

        public Storyboard Storyboard
        {
            get { return (Storyboard)GetValue(StoryboardProperty); }
            set { SetValue(StoryboardProperty, value); }
        }

        public override ITransition GetTransition(UIElement element)
        {
            // Reads Storyboard at call time, so each transition pairs the element with whatever
            // storyboard is current then.
            return new Transition(element, Storyboard);
        }
    }
}
