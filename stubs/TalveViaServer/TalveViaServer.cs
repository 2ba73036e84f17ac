// Stand-in for the central TalveVia server, which commands the appliances and is not rebuilt
// here. It serves, over .NET Remoting, the routing service (answering its own URL root) and the
// work item queue, handing out the work items that a user prepared as files.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Http;
using System.Xml.Serialization;

using RENBEBEX.TalveVia.Types.DataTypes;
using RENBEBEX.TalveVia.Types.DTOs;
using RENBEBEX.TalveVia.Types.Interfaces;

namespace TalveViaServer
{
    public static class Program
    {
        /// <summary>
        /// TalveViaServer PORT WORKITEMFOLDER: serves until Enter, end of input or Ctrl+C.
        /// </summary>
        public static void Main(string[] args)
        {
            if (args.Length != 2)
            {
                Console.Error.WriteLine("usage: TalveViaServer.exe PORT WORKITEMFOLDER");
                Environment.Exit(2);
            }

            Start(int.Parse(args[0]), args[1]);
            Console.WriteLine("TalveVia stand-in listening on port {0}, work items from {1}", args[0], args[1]);
            Console.In.ReadLine();
        }

        /// <summary>
        /// Publishes TalveViaRoutingService.rem and TalveViaService.rem on the port.
        /// </summary>
        public static HttpServerChannel Start(int port, string workItemFolder)
        {
            IDictionary properties = new Hashtable();
            properties["port"] = port;
            HeaderLoggingSinkProvider headerLogger = new HeaderLoggingSinkProvider();
            headerLogger.Next = new BinaryServerFormatterSinkProvider();
            HttpServerChannel channel = new HttpServerChannel(properties, headerLogger);
            ChannelServices.RegisterChannel(channel, false);

            RemotingServices.Marshal(
                new RoutingService(string.Format("http://localhost:{0}/", port)), "TalveViaRoutingService.rem");
            RemotingServices.Marshal(new WorkItemQueue(workItemFolder), "TalveViaService.rem");
            return channel;
        }
    }

    public sealed class RoutingService : MarshalByRefObject, ITalveViaRoutingService
    {
        private readonly string m_urlRoot;

        public RoutingService(string urlRoot)
        {
            m_urlRoot = urlRoot;
        }

        public string GetTalveViaURL(long accountID)
        {
            Console.WriteLine("GetTalveViaURL account {0}: {1}", accountID, m_urlRoot);
            return m_urlRoot;
        }

        public override object InitializeLifetimeService()
        {
            return null;
        }
    }

    /// <summary>
    /// Hands out the work items in a folder, one file each, in name order, each once. A file is a
    /// WorkItem serialized with XmlSerializer (see WorkItemSerializer).
    /// </summary>
    public sealed class WorkItemQueue : MarshalByRefObject, ITalveViaService
    {
        private readonly string m_folder;
        private readonly HashSet<string> m_handedOut = new HashSet<string>();

        public WorkItemQueue(string folder)
        {
            m_folder = folder;
        }

        public WorkItem GetNextWorkItem(long applianceID)
        {
            lock (m_handedOut)
            {
                string file = Directory.GetFiles(m_folder, "*.xml")
                    .OrderBy(name => name, StringComparer.Ordinal)
                    .FirstOrDefault(name => !m_handedOut.Contains(name));
                if (file == null)
                {
                    return null;
                }

                m_handedOut.Add(file);
                using (StreamReader reader = new StreamReader(file))
                {
                    WorkItem item = (WorkItem)WorkItemSerializer.Instance.Deserialize(reader);
                    Console.WriteLine("GetNextWorkItem appliance {0}: work item {1} ({2}) from {3}",
                        applianceID, item.ID, item.GetType().Name, Path.GetFileName(file));
                    return item;
                }
            }
        }

        public void CompleteWorkItem(long applianceID, long workItemID)
        {
            Console.WriteLine("CompleteWorkItem appliance {0}: work item {1}", applianceID, workItemID);
        }

        public void LogWorkItemError(long applianceID, long workItemID, string error)
        {
            Console.WriteLine("LogWorkItemError appliance {0}: work item {1}: {2}", applianceID, workItemID, error);
        }

        public override object InitializeLifetimeService()
        {
            return null;
        }
    }

    /// <summary>
    /// Reads and writes work item files: the root element is WorkItem, its xsi:type the work item
    /// class (OrderUpdateWorkItemOfMedicationOrder for OrderUpdateWorkItem&lt;MedicationOrder&gt;).
    /// </summary>
    public static class WorkItemSerializer
    {
        public static readonly XmlSerializer Instance = new XmlSerializer(
            typeof(WorkItem),
            typeof(WorkItem).Assembly.GetTypes()
                .Where(type => typeof(WorkItem).IsAssignableFrom(type) && !type.IsAbstract && !type.IsGenericTypeDefinition)
                .Concat(typeof(Order).Assembly.GetTypes()
                    .Where(type => typeof(Order).IsAssignableFrom(type))
                    .Select(type => typeof(OrderUpdateWorkItem<>).MakeGenericType(type)))
                .ToArray());
    }
}
