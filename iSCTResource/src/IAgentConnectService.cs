/*
 * Contract for a session with the agent: connect and start sync, read feature, error and cycle
 * data, then signal sync done and disconnect.
 */
using System.Collections.Generic;
using iSCT;

namespace iSCTResource
{
    public interface IAgentConnectService
    {
        uint ConnectStatus { get; }
        uint SyncStartStatus { get; }
        /// <summary>
        /// In AgentConnectService, ConnectStatus and SyncStartStatus only hold results after this
        /// call.
        /// </summary>
        void ConnectToAgent();

        iSCT.FeatureAvailability FeatureAvailability { get; }
        iSCT.FeatureCapability FeatureCapability { get; }

        uint NumberOfErrors { get; }
        System.Collections.Generic.IList<iSCT.ISCT_ERROR_DATA_CLR> GetAllErrors();
        /// <summary>
        /// The implementation casts these int codes straight to the agent's enums.
        /// </summary>
        string GetStringErrorReason(int errorCode);
        string GetStringSleepReason(int sleepCode);
        string GetStringWakeReason(int wakeCode);

        uint NumberOfCycles { get; }
        System.Collections.Generic.IList<iSCT.ISCT_CYCLE_DATA_CLR> GetAllCycles();

        ISCT_CUSTOMER_REPORT_METHOD_CLR GetCustomerReport();

        uint DisconnectStatus { get; }
        uint SyncDoneStatus { get; }
        void DisconnectToAgent();
    }
}
