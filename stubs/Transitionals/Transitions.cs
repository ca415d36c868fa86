// Stand-in for the Transitionals library: a content host that names the transition to play when
// its content changes. No animation is played; the new content simply replaces the old.
using System.Windows;
using System.Windows.Controls;

namespace Transitionals
{
    /// <summary>
    /// A way to pass from one content to the next.
    /// </summary>
    public abstract class Transition : DependencyObject
    {
    }
}

namespace Transitionals.Transitions
{
    public class FadeTransition : Transition
    {
    }
}

namespace Transitionals.Controls
{
    /// <summary>
    /// Hosts one content and the transition meant for its changes.
    /// </summary>
    public class TransitionElement : ContentControl
    {
        public static readonly DependencyProperty TransitionProperty =
            DependencyProperty.Register("Transition", typeof(Transition), typeof(TransitionElement));

        public Transition Transition
        {
            get { return (Transition)this.GetValue(TransitionProperty); }
            set { this.SetValue(TransitionProperty, value); }
        }
    }
}
