/*
 * Reads the appliance ID from the application settings, starts the work item polling engine and
 * then blocks until Ctrl+C or the end of standard input. Both paths set the same ManualResetEvent,
 * so whichever comes first releases the wait and lets Stop run.
 */
using System;
using System.Configuration;
using System.Threading;

using RENBEBEX.TalveVia.Client.Engine;

namespace RENBEBEX.TalveVia.Client
{
    /// <summary>
    /// Console host of the client service: polls for work items until Ctrl+C or end of input.
    /// </summary>
    public static class Program
    {
        public static void Main()
        {
            // long.Parse throws if the ApplianceID setting is missing or not a number, so the
            // program ends before the engine starts.
            long applianceID = long.Parse(ConfigurationManager.AppSettings["ApplianceID"]);
            WorkItemPollingEngine engine = new WorkItemPollingEngine(applianceID, null);

            ManualResetEvent stopped = new ManualResetEvent(false);
            Console.CancelKeyPress += delegate(object sender, ConsoleCancelEventArgs e)
            {
                // Setting Cancel keeps the runtime from ending the process on Ctrl+C, so control
                // returns past WaitOne and engine.Stop still runs.
                e.Cancel = true;
                stopped.Set();
            };
            Thread input = new Thread(delegate()
            {
                while (Console.In.ReadLine() != null)
                {
                }
                stopped.Set();
            });
            // As a background thread, the reader left blocked in ReadLine after Ctrl+C does not
            // keep the process alive once Main returns.
            input.IsBackground = true;
            input.Start();

            engine.Start();
            stopped.WaitOne();
            engine.Stop();
        }
    }
}
