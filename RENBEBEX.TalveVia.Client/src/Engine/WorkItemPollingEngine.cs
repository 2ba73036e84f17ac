/*
 * Polls the remote service for this appliance's work items and drains the queue on each run. It
 * fetches one item, hands it to a message agent with retries, reports the outcome to the service,
 * then fetches the next until none is returned. Failures are logged rather than thrown, so a bad
 * item does not stop the ones after it, while a failed fetch ends the run until the next poll. The
 * retry count and polling rate come from application settings.
 */
using System;
using System.Configuration;
using System.Diagnostics;
using System.Threading;

using RENBEBEX.TalveVia.Client.Communications;
using RENBEBEX.TalveVia.Types.Interfaces;
using RENBEBEX.TalveVia.Types.DTOs;
using RENBEBEX.TalveVia.Client.MessageAgents;

namespace RENBEBEX.TalveVia.Client.Engine
{
    public sealed class WorkItemPollingEngine : PollingEngine
    {
        private const int DEFAULT_RETRY_COUNT = 3;

        private long m_applianceID;

        public WorkItemPollingEngine(long applianceID, EventLog eventLog)
            : base(eventLog)
        {
            m_applianceID = applianceID;
        }

        protected override TimeSpan PollingRate
        {
            get
            {
                // The setting is in milliseconds, so "30000" polls every 30 seconds; without the
                // setting the rate is one hour.
                if (ConfigurationManager.AppSettings["WorkItemPollingRate"] != null)
                    return TimeSpan.FromMilliseconds(Double.Parse(ConfigurationManager.AppSettings["WorkItemPollingRate"]));
                else
                    return TimeSpan.FromHours(1);
            }
        }

        protected override void ExecuteInternal()
        {
            ITalveViaService service = this.GetService();
            if (service == null)
                return;

            Trace.WriteLine("ISigmaServiceSafe proxy created successfully.");

            WorkItem item = this.GetNextWorkItem(service);
            if (item == null)
            {
                Trace.WriteLine("No Work Items are present.");
                return;
            }

            // The service is asked again after each item, so the loop ends only when it returns
            // null or the fetch fails.
            while (item != null)
            {
                Exception agentError = this.ProcessWorkItem(item);
                this.UpdateWorkItemStatus(service, item, agentError);

                item = this.GetNextWorkItem(service);
            }
        }

        private int AgentRetryCount
        {
            get
            {
                // Read on every call; when the setting is absent, each item gets up to three
                // attempts.
                if (ConfigurationManager.AppSettings["WorkItemRetryCount"] != null)
                    return Int32.Parse(ConfigurationManager.AppSettings["WorkItemRetryCount"]);
                else
                    return DEFAULT_RETRY_COUNT;
            }
        }

        private ITalveViaService GetService()
        {
            try
            {
                return EndpointFactory.GetEndpoint<ITalveViaService>();
            }
            catch (Exception e)
            {
                this.LogMessage(EventLogEntryType.Error, "Unable to obtain ITalveViaService remote implementation.  Error was\r\n{0}", e.ToString());
                // Null tells ExecuteInternal to skip this run, and the error has already been
                // logged.
                return null;
            }
        }

        private WorkItem GetNextWorkItem(ITalveViaService service)
        {
            try
            {
                return service.GetNextWorkItem(m_applianceID);
            }
            catch (Exception e)
            {
                this.LogMessage(EventLogEntryType.Error, "Unable to obtain next work item.  Error was\r\n{0}", e.ToString());
                // To the caller, a failed fetch looks the same as an empty queue, so it ends the
                // loop.
                return null;
            }
        }

        private Exception ProcessWorkItem(WorkItem item)
        {
            Trace.WriteLine(String.Format("Processing Work Item ID {0:D}.", item.ID));

            // This call sits outside any try, so an exception here ends the whole run in the base
            // class handler and the item's status is not reported.
            MessageAgent agent = MessageAgentFactory.GetMessageAgent(item);
            // The handler relays the agent's own error and warning reports to the log, and it is
            // removed before this method returns.
            agent.Errored += this.MessageAgent_Errored;

            Exception lastException = null;

            // With a limit of 3, fail, fail, succeed returns null, while three failures return the
            // third exception after three one-second waits. A limit of zero or less runs nothing
            // and returns null, which counts as success.
            for (int i = 0, limit = this.AgentRetryCount; i < limit; i++)
            {
                try
                {
                    agent.ProcessWorkItem(item);
                    lastException = null;
                }
                catch (Exception workError)
                {
                    lastException = workError;
                    this.LogMessage(EventLogEntryType.Warning, "Recoverable Error (Retry Count = {0:D}) occurred processing Work Item ID {1:D}.\r\nError was: {2}", i + 1, item.ID, workError.ToString());
                    Thread.Sleep(1000);
                    continue;
                }

                break;
            }

            agent.Errored -= this.MessageAgent_Errored;
            return lastException;
        }

        private void MessageAgent_Errored(MessageAgent sender, MessageAgentErrorEventArgs e)
        {
            this.LogMessage(e.IsWarning ? EventLogEntryType.Warning : EventLogEntryType.Error, "{0}", e.Text);
        }

        private void UpdateWorkItemStatus(ITalveViaService service, WorkItem item, Exception error)
        {
            try
            {
                if (error == null)
                {
                    service.CompleteWorkItem(m_applianceID, item.ID);
                    Trace.WriteLine(String.Format("Work Item ID {0:D} processed successfully.", item.ID));
                }
                else
                {
                    this.LogMessage(EventLogEntryType.Error, "Unable to process Work Item ID {0:D}.  Error was\r\n{1}", item.ID, error.ToString());
                    // The full exception text is sent to the service along with the local log
                    // entry.
                    service.LogWorkItemError(m_applianceID, item.ID, error.ToString());
                }
            }
            catch (Exception e)
            {
                // A failure to report status is only logged, so the loop goes on to the next item.
                this.LogMessage(EventLogEntryType.Error, "Unable to update work item status for Work Item ID {0:D}.  Error was\r\n{1}", item.ID, e.ToString());
            }
        }
    }
}
