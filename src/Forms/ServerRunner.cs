using System;
using System.Collections.Generic;
using log4net;
using GW2Plotty.Database.ORM;

namespace GW2Plotty.Forms
{
    /// <summary>
    /// This class is designed to run on seperate thread and handle server communications
    /// in the background
    /// </summary>
    public class ServerRunner
    {
        /// <summary>
        /// Contains a pointer to our parent object
        /// </summary>
        private HistoryForm _parent;

        /// <summary>
        /// Internal logging system
        /// </summary>
        private ILog Log
        {
            // The logger is named after the runtime type, so a subclass logs under its own name.
            get { return LogManager.GetLogger(GetType()); }
        }

        /// <summary>
        /// Flag to check if we are currently running or not
        /// </summary>
        public bool CurrentlyRunning
        {
            get;
            set;
        }

        /// <summary>
        /// Indicates if the process should stop running altogether
        /// </summary>
        public bool StopRunning
        {
            get;
            set;
        }

        /// <summary>
        /// Contains all the records to be sent
        /// </summary>
        public List<History> Records
        {
            get;
            set;
        }

        /// <summary>
        /// Contains the options for the server
        /// </summary>
        public Dictionary<string, string> options
        {
            get;
            set;
        }

        /// <summary>
        /// The purpose of this is to pass a pointer to the parent so we can 
        /// tell it when the results have been sent off.
        /// </summary>
        /// <param name="theParent">ParentForm</param>
        public ServerRunner(HistoryForm theParent)
        {
            _parent = theParent;
            StopRunning = false;
        }

        /// <summary>
        /// This runs as a new thread, see HistoryForm.startSendToServer for more details
        /// </summary>
        public void Run()
        {
            if (CurrentlyRunning)
                return;
            CurrentlyRunning = true;
            try
            {
                // A missing option key throws before any record is sent, and the error reaches the
                // window through the catch below.
                Server s = new Server() { ServerUrl = options["server_url"], SaveTag = options["save_tag"], PlayerName = options["player_name"] };
                // Totals start at zero, so an empty Records list still finishes and reports 0
                // pass, 0 fail and 0 dup.
                Dictionary<string, int> finalTotals = new Dictionary<string, int>();
                finalTotals.Add("pass", 0);
                finalTotals.Add("fail", 0);
                finalTotals.Add("dup", 0);
                foreach (History h in Records)
                {
                    // Returning here skips the reset at the end, so CurrentlyRunning stays true
                    // and later calls to Run return at once.
                    if (StopRunning)
                        return;
                    // The result must hold "pass", "fail" and "dup" keys, or the lookups throw and
                    // the catch below reports the error; progress already sent for earlier records
                    // stays with the window.
                    Dictionary<string, int> result = s.send(h);
                    finalTotals["pass"] += result["pass"];
                    finalTotals["fail"] += result["fail"];
                    finalTotals["dup"] += result["dup"];
                    // Update parent with nr transferred
                    _parent.TransferToServer(result);
                }
                // Finish server transfer at the end
                _parent.FinishedTransfer(finalTotals);
            }
            catch (Exception e)
            {
                // After an error FinishedTransfer is never called, so the window gets no totals
                // for this run.
                _parent.MessageParent("There was an error whilst sending to the server.", e);
            }
            // Reached after a full run or a caught error, which lets Run be called again.
            CurrentlyRunning = false;
        }
    }
}
