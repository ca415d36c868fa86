using System.Collections.Generic;
using MisaVia.Core;

namespace MisaVia.Data
{
    /// <summary>
    /// The agent commands the program runs through AgentConnectService.Instance.
    /// </summary>
    public interface IAgentConnectService
    {
        /// <summary>
        /// Reconnects when disconnected and tells whether the agent is connected.
        /// </summary>
        bool AlwaysConnect();

        void DisconnectToAgent();

        string BuildVersion { get; }

        int NumberOfErrors { get; }

        int NumberOfCycles { get; }

        /// <summary>
        /// Error records, newest first.
        /// </summary>
        IList<iSCT.ISCT_ERROR_DATA_CLR> GetAllErrors();

        /// <summary>
        /// Cycle records, newest first.
        /// </summary>
        IList<iSCT.ISCT_CYCLE_DATA_CLR> GetAllCycles();

        string GetStringErrorReason(int errorCode);

        string GetStringSleepReason(int sleepCode);

        string GetStringWakeReason(int wakeCode);

        /// <summary>
        /// The agent's settings, or null when the agent can't be reached.
        /// </summary>
        AgentSettings GetAgentSettings();

        bool SaveAgentSettings(AgentSettings agentSettings);

        OEMDefaultSettings GetOEMSettings();

        bool IsEnterpriseMode();

        /// <summary>
        /// The announced update, or null when there is none.
        /// </summary>
        SoftwareUpdateDetails GetSoftwareUpdateDetails();

        bool IgnoreSoftwareUpdate();

        int GetHibernateTimeoutValue();
    }
}
