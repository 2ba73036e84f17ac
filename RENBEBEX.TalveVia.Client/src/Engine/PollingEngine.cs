/*
 * Runs a subclass's ExecuteInternal on the thread pool each time PollingRate elapses or Start
 * signals the event, and never lets two runs overlap. A lock-guarded flag skips any callback that
 * arrives while a run is still in progress. Any exception from a run is logged rather than allowed
 * to escape. Stop unregisters the wait so that no further runs are queued.
 */
using System;
using System.Diagnostics;
using System.Threading;

namespace RENBEBEX.TalveVia.Client.Engine
{
    public abstract class PollingEngine
    {
        private EventLog m_eventLog;
        private AutoResetEvent m_event;
        private RegisteredWaitHandle m_handle;
        private bool m_processing;

        protected PollingEngine(EventLog eventLog)
        {
            m_eventLog = eventLog;
            m_event = new AutoResetEvent(false);
            // Because executeOnlyOnce is false, the wait re-arms after every callback, and timed
            // polling starts here. PollingRate is read before the derived constructor body runs,
            // so an override must not rely on derived fields.
            m_handle = ThreadPool.RegisterWaitForSingleObject(m_event, this.Execute, null, this.PollingRate, false);
            m_processing = false;
        }

        public void Start()
        {
            m_event.Set();
        }

        public void Stop()
        {
            if (m_handle != null)
                m_handle.Unregister(null);
        }

        protected abstract TimeSpan PollingRate { get; }

        protected abstract void ExecuteInternal();

        protected void LogMessage(EventLogEntryType eventType, string format, params object[] args)
        {
            if (m_eventLog != null)
                m_eventLog.WriteEntry(String.Format(format, args), eventType);
            else
                Trace.WriteLine(String.Format(format, args));
        }

        private void Execute(object state, bool timedOut)
        {
            lock (this)
            {
                if (m_processing)
                {
                    Trace.WriteLine("PollingEngine::Execute called again while processing still ocurring, returning immediately.");
                    return;
                }

                m_processing = true;
            }

            try
            {
                ExecuteInternal();
            }
            catch (Exception e)
            {
                this.LogMessage(EventLogEntryType.Error, "Unhandled exception in ExecuteInternal.\r\nError was: {0}", e.ToString());
            }
            finally
            {
                lock (this)
                    m_processing = false;
            }
        }
    }
}
