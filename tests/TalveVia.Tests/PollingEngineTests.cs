/*
 * Runs the WorkItemPollingEngine against two TalveViaServer processes, each started with a port
 * and a folder of serialized work items; each logs the calls it gets to standard output. The
 * engine starts before either server, so its first polls fail, and the servers come up later. The
 * test then waits for lines in their output, checks the order of completions and of the logged
 * error on the first server, and checks that the second server gets the remaining items after the
 * URL update. Only after the engine is stopped does it read the files the agents wrote into the
 * data root.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Threading;

using RENBEBEX.TalveVia.Client.Engine;
using RENBEBEX.TalveVia.Types.DataTypes;
using RENBEBEX.TalveVia.Types.DTOs;
using TalveViaServer;
using Xunit;

namespace TalveVia.Tests
{
    public class PollingEngineTests : DataRoot
    {
        /// <summary>
        /// The stand-in TalveVia server run as its own process, as a user starts it.
        /// </summary>
        private sealed class StandIn : IDisposable
        {
            private readonly System.Diagnostics.Process m_process;
            private readonly StringBuilder m_output = new StringBuilder();

            public StandIn(int port, string folder)
            {
                // The server is launched under mono with the port and the quoted folder. Standard
                // input is redirected so that Dispose can close it.
                ProcessStartInfo start = new ProcessStartInfo("mono", string.Format("TalveViaServer.exe {0} \"{1}\"", port, folder));
                start.UseShellExecute = false;
                start.RedirectStandardInput = true;
                start.RedirectStandardOutput = true;
                m_process = System.Diagnostics.Process.Start(start);
                // Output lines arrive on another thread, so the buffer is locked here and in
                // Output. The handler is attached before BeginOutputReadLine, so no line is
                // missed.
                m_process.OutputDataReceived += (sender, e) => { lock (m_output) m_output.AppendLine(e.Data); };
                m_process.BeginOutputReadLine();
                // The constructor returns only after the server has printed that it is listening,
                // so the engine cannot reach a port that is not open yet.
                WaitFor("listening on port");
            }

            public string Output
            {
                get { lock (m_output) return m_output.ToString(); }
            }

            public void WaitFor(string text)
            {
                // Polls up to 300 times at 100 ms, about 30 seconds; if the text never comes,
                // Assert.Contains fails the test and shows the whole output.
                for (int i = 0; i < 300 && !this.Output.Contains(text); i++)
                    Thread.Sleep(100);
                Assert.Contains(text, this.Output);
            }

            public void Dispose()
            {
                // Standard input is closed first; if the process has not exited 5 seconds later,
                // it is killed.
                m_process.StandardInput.Close();
                if (!m_process.WaitForExit(5000))
                    m_process.Kill();
            }
        }

        private static string WorkItemFolder(string name, params WorkItem[] items)
        {
            // "../" puts the folder beside the data root, not inside it, so it survives the
            // emptying in the DataRoot constructor and the agents' own writes.
            string folder = PathOf("../" + name);
            Empty(folder);
            for (int i = 0; i < items.Length; i++)
            {
                // Two-digit names (00.xml, 01.xml, …) keep name order the same as array order for
                // up to 100 items.
                using (StreamWriter writer = new StreamWriter(Path.Combine(folder, string.Format("{0:00}.xml", i))))
                    WorkItemSerializer.Instance.Serialize(writer, items[i]);
            }
            return folder;
        }

        [Fact]
        public void EngineRetriesUntilTheServerIsUpCompletesItemsInOrderReportsAFailingOneAndFollowsAURLUpdate()
        {
            // Item 3 carries the broken Xml "<Resident", so it is expected to be logged as an
            // InvalidOperationException and never completed. Item 4 points the engine at port
            // 18089, where the second folder is served.
            string first = WorkItemFolder("WorkItems1",
                WithPayload(new SiteInfoUpdateWorkItem { ID = 1 }, new SiteInfo { Facility = new Facility { name = "Sunny Acres" } }),
                WithPayload(new OrderUpdateWorkItem<MedicationOrder> { ID = 2 }, new MedicationOrder { id = 500, residentID = 42 }),
                new ResidentUpdateWorkItem { ID = 3, Xml = "<Resident" },
                new UpdateTalveViaURLWorkItem { ID = 4, TalveViaDirectory = "http://localhost:18089/" });
            string second = WorkItemFolder("WorkItems2", WithPayload(new UserUpdateWorkItem { ID = 5 }, new User { id = 10, userName = "nurse" }),
                WithPayload(new AdminRecordUpdateWorkItem { ID = 6 }, new AdministrationRecords { AdministrationRecord = new[] { new AdministrationRecord { id = 1, residentID = 99 } } }));
            // Resident 99's damaged file fails its record with an error text that holds a brace: logged, and the item still completes.
            Directory.CreateDirectory(PathOf("Residents/99"));
            // The file content contains a brace, so the error text built from the failed read
            // holds one too, and logging it must not stop item 6 from completing.
            File.WriteAllText(PathOf("Residents/99/AdminRecord.xml"), "<a {");

            WorkItemPollingEngine engine = new WorkItemPollingEngine(1, null);
            engine.Start();
            try
            {
                // The first polls find no server; a later one finds it.
                Thread.Sleep(1500);
                // The servers start only after 1.5 s of polling, so the engine must keep retrying.
                // The second server listens on the port that item 4 names.
                using (StandIn root = new StandIn(18088, first))
                using (StandIn moved = new StandIn(18089, second))
                {
                    // Items 5 and 6 exist only in the second folder, so seeing them completed
                    // shows the engine followed the URL update.
                    moved.WaitFor("CompleteWorkItem appliance 1: work item 5");
                    moved.WaitFor("CompleteWorkItem appliance 1: work item 6");

                    string output = root.Output;
                    int one = output.IndexOf("CompleteWorkItem appliance 1: work item 1");
                    int two = output.IndexOf("CompleteWorkItem appliance 1: work item 2");
                    int three = output.IndexOf("LogWorkItemError appliance 1: work item 3: System.InvalidOperationException");
                    int four = output.IndexOf("CompleteWorkItem appliance 1: work item 4");
                    // Each index must be found and rising: item 1, then 2, then item 3's error,
                    // then 4. The full output is the failure message.
                    Assert.True(0 <= one && one < two && two < three && three < four, output);
                    Assert.DoesNotContain("CompleteWorkItem appliance 1: work item 3", output);
                    // Pswd is the MD5 hex of the remoting config's password, "appliance".
                    Assert.Contains("Request headers: AccountID=1 UserName=appliance Pswd=5CAB5659510BE02868DB23D748D188C8 FacilityID=1", moved.Output);
                }
            }
            finally
            {
                // The engine is stopped even when an assertion fails, so its polling does not
                // outlive the test.
                engine.Stop();
            }

            // These files could only have been written by the agents running items 1, 2 and 5 that
            // the engine fetched from the servers.
            Assert.Equal("Sunny Acres", Read<SiteInfo>("SiteInfo.xml").Facility.name);
            Assert.Equal(500, Read<Orders>("Residents/42/Orders.xml").Medication[0].id);
            Assert.Equal("nurse", Read<Users>("Users/Users.xml").User[0].userName);
        }
    }
}
