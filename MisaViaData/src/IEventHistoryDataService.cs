using System.Collections.Generic;
using MisaVia.Core;

namespace MisaVia.Data
{
    /// <summary>
    /// Builds the event history from the agent's cycles and errors.
    /// </summary>
    public interface IEventHistoryDataService
    {
        IList<EventHistoryItem> CreateEventHistoryData();
    }
}
