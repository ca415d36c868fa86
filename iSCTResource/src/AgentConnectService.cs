/*
 * Wraps static calls on iSCT.AgentConnect behind IAgentConnectService. ConnectToAgent and
 * DisconnectToAgent keep the agent's status codes in fields, and the status properties read those
 * fields. Every other member calls the agent again each time it is used. GetAllErrors and
 * GetAllCycles read the agent's records from the last one backwards.
 */
using System.Collections.Generic;
using iSCT;

namespace iSCTResource
{
    public class AgentConnectService : IAgentConnectService
    {
        /// <summary>
        /// Raw status codes from the latest connect and disconnect calls; each stays 0, its
        /// default, until its method runs.
        /// </summary>
        uint connectStatus;
        uint syncStartStatus;

        uint disconnectStatus;
        uint syncDoneStatus;

        public AgentConnectService() { }

        public uint ConnectStatus
        {
            get
            {
                return this.connectStatus;
            }
        }

        public uint SyncStartStatus
        {
            get
            {
                return this.syncStartStatus;
            }
        }

        public void ConnectToAgent()
        {
            this.connectStatus = iSCT.AgentConnect.isctConnect();
            // Sync start is tried only when the connect status is 0; otherwise syncStartStatus
            // keeps its earlier value.
            if (this.connectStatus == 0)
            {
                this.syncStartStatus = AgentConnect.isvAppSyncStart();
            }
        }

        public iSCT.FeatureAvailability FeatureAvailability
        {
            get { return iSCT.AgentConnect.GetFeatureAvailability(); }
        }

        public iSCT.FeatureCapability FeatureCapability
        {
            get { return iSCT.AgentConnect.GetFeatureCapability(); }
        }

        public uint NumberOfErrors
        {
            get { return iSCT.AgentConnect.isctGetNumberOfErrors(); }
        }

        public IList<iSCT.ISCT_ERROR_DATA_CLR> GetAllErrors()
        {
            IList<iSCT.ISCT_ERROR_DATA_CLR> errorLog = new List<iSCT.ISCT_ERROR_DATA_CLR>();
            iSCT.ISCT_ERROR_DATA_CLR errorData = new ISCT_ERROR_DATA_CLR();
            // A status of 0 means errorData was filled. The loop stops at the first nonzero
            // status, so an empty list comes back when the agent has no error to give.
            uint retriveStatus = AgentConnect.isctGetLastError(errorData);

            while (retriveStatus == 0)
            {
                errorLog.Add(errorData);
                // A fresh object on each pass gives every list entry its own instance, so the next
                // call does not fill an object already in the list.
                errorData = new ISCT_ERROR_DATA_CLR();
                retriveStatus = AgentConnect.isctGetPreviousError(errorData);
            }

            return errorLog;
        }

        public string GetStringErrorReason(int errorCode)
        {
            // The int is cast to the agent's enum without a range check and passed on unchanged;
            // the sleep and wake lookups below do the same.
            return iSCT.AgentConnect.isctGetErrorStringByCode((ISCT_ERROR_CODE)errorCode);
        }

        public string GetStringSleepReason(int sleepCode)
        {
            return iSCT.AgentConnect.isctGetNameStringOfSuspendReason((ISCT_SUSPEND_REASON)sleepCode);
        }

        public string GetStringWakeReason(int wakeCode)
        {
            return iSCT.AgentConnect.isctGetNameStringOfWakeReason((ISCT_WAKEUP_REASON)wakeCode);
        }


        public uint NumberOfCycles
        {
            get { return iSCT.AgentConnect.isctGetNumberOfCycles(); } 
        }

        public IList<iSCT.ISCT_CYCLE_DATA_CLR> GetAllCycles()
        {
            IList<iSCT.ISCT_CYCLE_DATA_CLR> cycles = new List<iSCT.ISCT_CYCLE_DATA_CLR>();
            iSCT.ISCT_CYCLE_DATA_CLR cycleLog = new ISCT_CYCLE_DATA_CLR();
            // Walks the cycles in the same way as GetAllErrors: the last one first, then previous
            // ones until the status is nonzero.
            uint retriveStatus = AgentConnect.isctGetLastCycle(cycleLog);

            while (retriveStatus == 0)
            {
                cycles.Add(cycleLog);
                cycleLog = new ISCT_CYCLE_DATA_CLR();
                retriveStatus = AgentConnect.isctGetPreviousCycle(cycleLog);
            }

            return cycles;
        }

        public ISCT_CUSTOMER_REPORT_METHOD_CLR GetCustomerReport()
        {
            ISCT_CUSTOMER_REPORT_METHOD_CLR report = new ISCT_CUSTOMER_REPORT_METHOD_CLR();
            // The report object is handed to the agent to fill and then returned; the call's
            // status does not reach the caller.
            iSCT.AgentConnect.isctGetCustomerReportMechanism(report);
            return report;
        }

        public uint DisconnectStatus
        {
            get { return this.disconnectStatus; }
        }

        public uint SyncDoneStatus
        {
            get
            {
                return this.syncDoneStatus;
            }
        }

        public void DisconnectToAgent()
        {
            // Sync done is signalled before the disconnect, which reverses the connect order. Both
            // calls run whatever the first one returns, and both codes are kept for the
            // properties.
            this.syncDoneStatus = iSCT.AgentConnect.isvAppSyncDone();
            this.disconnectStatus = iSCT.AgentConnect.isctDisconnect();
        }
    }
}
