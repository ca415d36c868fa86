using System.Globalization;
using Microsoft.Practices.Prism.Events;

namespace MisaVia.Core
{
    /// <summary>
    /// The system resumed from sleep.
    /// </summary>
    public class SystemResumeEvent : CompositePresentationEvent<object>
    {
    }

    /// <summary>
    /// The power source changed; the payload is the new source (0 is AC).
    /// </summary>
    public class ACDCPowerChangedEvent : CompositePresentationEvent<byte>
    {
    }

    /// <summary>
    /// Help was asked for (F1).
    /// </summary>
    public class ShowHelpEvent : CompositePresentationEvent<object>
    {
    }

    /// <summary>
    /// The user interface language changed.
    /// </summary>
    public class LanguageChangeEvent : CompositePresentationEvent<CultureInfo>
    {
    }

    /// <summary>
    /// The Always Update panel should show its content again.
    /// </summary>
    public class ReloadPWContentEvent : CompositePresentationEvent<object>
    {
    }
}
