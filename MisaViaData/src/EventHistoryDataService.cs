using MisaVia.Core;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;

namespace MisaVia.Data
{
    /// <summary>
    /// A service to collect iSCT Agent data regarding power history and errors encountered.
    /// </summary>
    /// <remarks>
    /// This service implements IEventHistoryDataService.
    /// </remarks>
    public partial class EventHistoryDataService : IEventHistoryDataService
    {
        /// <summary>
        /// Used to convert iSCT timestamps to C# DateTimes
        /// </summary>
        private TimestampConverter timeStampConverter;

        /// <summary>
        /// a converter used to get readable strings out of error codes
        /// </summary>
        private ErrorReasonToTranslationConverter errorReasonTranslationConverter;

        /// <summary>
        /// Initializes a new instance of the EventHistoryDataService class.
        /// </summary>
        public EventHistoryDataService()
        {
            this.timeStampConverter = new TimestampConverter();
            this.errorReasonTranslationConverter = new ErrorReasonToTranslationConverter();
        }

        /// <summary>
        /// Create event history from the Agent's cycle and error data.
        /// </summary>
        /// <returns>A list of ordered EventHistoryItems.</returns>
        public IList<EventHistoryItem> CreateEventHistoryData()
        {
            // if AlwaysConnect() is false, then we can't retrieve cycle and error information
            if (AgentConnectService.Instance.AlwaysConnect())
            {
                // Cycles arrive newest first; the helpers below reorder the history list as they
                // need it.
                IList<iSCT.ISCT_CYCLE_DATA_CLR> cycles = AgentConnectService.Instance.GetAllCycles();

                //build list of events that make up the event history
                IList<EventHistoryItem> eventHistory = CreateEventHistoryFromCycleData(cycles);  
              
                // create list of errors that we'll graft into our event history
                IList<ErrorDataItem> errorCollection = new List<ErrorDataItem>();

                // Every error is given a timestamp and text first, so the matching steps compare
                // DateTime values.
                IList<iSCT.ISCT_ERROR_DATA_CLR> errors = AgentConnectService.Instance.GetAllErrors();

                foreach (iSCT.ISCT_ERROR_DATA_CLR error in errors)
                {
                    errorCollection.Add(new ErrorDataItem()
                    {
                        ErrorTime = (DateTime)this.timeStampConverter.Convert(error.ErrorTimeStamp, typeof(DateTime), null, CultureInfo.CurrentUICulture),
                        ErrorCode = error.ErrorCode,
                        ErrorString = AgentConnectService.Instance.GetStringErrorReason(error.ErrorCode)
                    });
                }
               
                //Attach any errors tied to timestamps of sleeps and wakes in our event history list
                eventHistory = AddErrorMessagesToEventCycles(eventHistory, cycles, errorCollection);

                //remaining errors (those not tied to a sleep or wake) should
                // be appended to eventHistoryList as standalone error records
                eventHistory = InsertErrorRecs(eventHistory, errorCollection);

                return eventHistory;
            }

            //if we can't retrieve cycle and error information, return an empty list
            return new List<EventHistoryItem>();
        }

        public IList<EventHistoryItem> AddErrorMessagesToEventCycles(IList<EventHistoryItem> eventHistory,
                                                                     IList<iSCT.ISCT_CYCLE_DATA_CLR> cycleData,
                                                                     IList<ErrorDataItem> errorCollection)
        {
            IList<ErrorDataItem> errorsFound;
            
            if (AgentConnectService.Instance.AlwaysConnect())
            {
                // The history and the raw cycles are both sorted by sleep time so that index i
                // refers to the same cycle in each list. This relies on the history holding
                // exactly one item per cycle.
                eventHistory = eventHistory.OrderBy(e => e.SleepTime).ToList();
                cycleData = cycleData.OrderBy(c => c.SleepTimeStamp).ToList();

                for (int i = 0; i < eventHistory.Count(); i++)
                {
                    if (i != eventHistory.Count() - 1)
                    {
                        // Errors between this cycle's wake and the next cycle's sleep are attached
                        // to this row. Both ends are inclusive, so an error exactly at a boundary
                        // can be attached to two rows.
                        errorsFound = errorCollection.Where(e => e.ErrorTime >= eventHistory[i].WakeTime &&
                                                                 e.ErrorTime <= eventHistory[i + 1].SleepTime)
                                                           .ToList();
                        AddErrorMessages(eventHistory, i, errorsFound);

                        // find sysKnown or sysUnknown type sleeps
                        if (((cycleData[i].WakeReason == (uint)iSCT.ISCT_WAKEUP_REASON.SW_INITIATED) ||
                             (cycleData[i].WakeReason == (uint)iSCT.ISCT_WAKEUP_REASON.BMC_S3_COMPLETE) ||
                             (cycleData[i].WakeReason == (uint)iSCT.ISCT_WAKEUP_REASON.BMC_S4_COMPLETE) ||
                             (cycleData[i].WakeReason == (uint)iSCT.ISCT_WAKEUP_REASON.BMC_S5_COMPLETE) ||
                             (cycleData[i].WakeReason == (uint)iSCT.ISCT_WAKEUP_REASON.RETURN_FROM_POST_ON_MINI_ME) ||
                             (cycleData[i].WakeReason == (uint)iSCT.ISCT_WAKEUP_REASON.RETURN_FROM_POST_ON_RSO) ||
                             (cycleData[i].WakeReason == (uint)iSCT.ISCT_WAKEUP_REASON.BMC_RANDOM_TRIGGERED_WAKE)) &&
                            (cycleData[i + 1].SleepReason == (uint)iSCT.ISCT_SUSPEND_REASON.BMC_O_S_EVENT
                             && !eventHistory[i + 1].IsUserInitiatedWake))
                        {                            
                            eventHistory[i].IsUserInitiatedSleep = true; // mark this row-item as a sysKnown sleep 
                        }
                    }
                    else
                    {
                        // The last cycle has no next sleep, so every error after its wake is
                        // attached to it.
                        errorsFound = errorCollection.Where(e => e.ErrorTime >= eventHistory[i].WakeTime)
                                                           .ToList();
                        AddErrorMessages(eventHistory, i, errorsFound);
                    }
                }
                return eventHistory;
            }
            return eventHistory;
        }

        /// <summary>
        /// Add error messages to all events that give context to why that event must be drawn
        /// </summary>
        /// <param name="eventHistory">Event list to add error messages to</param>
        /// <param name="i">Current event index in our data source</param>
        /// <param name="errorFound">Errors related to the current index </param>
        private void AddErrorMessages(IList<EventHistoryItem> eventHistory, int i, IList<ErrorDataItem> errorFound)
        {
            string[] infoMsgs = new string[errorFound.Count()];

            for (int j = 0; j < errorFound.Count(); j++)
            {
                infoMsgs[j] = (string)this.errorReasonTranslationConverter.Convert(errorFound[j].ErrorCode, typeof(string), null, null);
            }

            // This overwrites Information, so any text set earlier on the row is replaced; no
            // errors gives an empty string.
            eventHistory[i].Information = string.Join("  ", infoMsgs);
        }

        public IList<EventHistoryItem> InsertErrorRecs(IList<EventHistoryItem> eventHistory, IList<ErrorDataItem> errorCollection)
        {
            IList<ErrorDataItem> errorsFound;
                
            if(AgentConnectService.Instance.AlwaysConnect())
            {
                // The list is reordered newest wake first, so the inserts below place error rows
                // directly after the cycle they fall inside.
                eventHistory = eventHistory.OrderByDescending(e => e.WakeTime).ToList();
                if (eventHistory.Count > 0)
                {
                    for (int i = 0; i < eventHistory.Count(); i++)
                    {
                        // for errors between this sleep and its wake
                        errorsFound = errorCollection.Where(e => e.ErrorTime > eventHistory[i].SleepTime)
                                                               .Where(e => e.ErrorTime < eventHistory[i].WakeTime)
                                                               .ToList();
                        // The index is passed by reference so the loop skips over the rows just
                        // inserted instead of visiting them as cycles.
                        InsertErrorRec(eventHistory, ref i, errorsFound);
                        // for errors before the earliest wake
                        if (i == eventHistory.Count() - 1)
                        {
                            errorsFound = errorCollection.Where(e => e.ErrorTime < eventHistory[i].WakeTime)
                                                               .ToList();

                            foreach (var error in errorsFound)
                            {
                                eventHistory.Add(new EventHistoryItem()
                                {
                                    IsError = true,
                                    WakeCode = 99,  //using 99 (not a real wake reason) to signify standalone error recs vs errors that should be combined with a wake or sleep
                                    WakeTime = error.ErrorTime,
                                    Information = error.ErrorString
                                });
                            }
                            break;
                        }
                       
                    }
                }
                else // no cycles, so create an error-only rec for each error
                {
                    // With no cycles at all, every error becomes a standalone row, in the order
                    // the agent returned them.
                    foreach (var error in errorCollection)
                    {
                        eventHistory.Add(new EventHistoryItem()
                        {
                            IsError = true,
                            WakeCode = 99,  //using 99 (not a real wake reason) to signify standalone error recs vs errors that should be combined with a wake or sleep
                            WakeTime = error.ErrorTime,
                            Information = error.ErrorString
                        });
                    }
                }
                      
                return eventHistory;
            }
            return eventHistory;
        }
                
        private void InsertErrorRec(IList<EventHistoryItem> eventHistory, ref int i, IList<ErrorDataItem> errorFound)
        {
            foreach (ErrorDataItem d in errorFound)
            {
                // Each insert goes directly after the current row, and i advances with it, so the
                // errors keep the collection's order beneath their cycle.
                eventHistory.Insert(i+1, new EventHistoryItem()
                {
                    IsError = true,
                    WakeCode = 99,  //using 99 (not a real wake reason) to signify standalone error recs vs errors that should be combined with a wake or sleep
                    WakeTime = d.ErrorTime,
                    Information = d.ErrorString
                });
                i = i + 1;
            }
        }
    }
}
