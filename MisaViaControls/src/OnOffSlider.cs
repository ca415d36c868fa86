using System.Windows.Controls.Primitives;

namespace MisaVia.Controls
{
    /// <summary>
    /// The on/off switch of a feature: a toggle whose IsChecked is the feature's state and whose
    /// Command runs each time it is flipped.
    /// </summary>
    public class OnOffSlider : ToggleButton
    {
    }
}
