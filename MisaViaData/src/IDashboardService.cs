using System;

namespace MisaVia.Data
{
    /// <summary>
    /// Totals of what the agent did since the user last put the computer to sleep.
    /// </summary>
    public interface IDashboardService
    {
        /// <summary>
        /// Reads the agent's cycles again and recomputes every total.
        /// </summary>
        void RefreshEventHistoryData();

        int Count { get; }

        DateTime? WakeTime { get; }

        DateTime? SleepTime { get; }

        decimal EmailBytes { get; }

        decimal MediaBytes { get; }

        int ExchangeEmail { get; }
    }
}
