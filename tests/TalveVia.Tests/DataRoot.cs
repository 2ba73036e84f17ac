using System;
using System.Configuration;
using System.IO;
using System.Xml.Serialization;

using RENBEBEX.TalveVia.Client.MessageAgents;
using RENBEBEX.TalveVia.Types.DTOs;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace TalveVia.Tests
{
    /// <summary>
    /// The client's DataRootPath (TestData under the test folder), emptied before each test.
    /// </summary>
    public abstract class DataRoot
    {
        protected DataRoot()
        {
            Empty(Root);
        }

        /// <summary>
        /// Creates the folder, or deletes all that it holds.
        /// </summary>
        public static void Empty(string folder)
        {
            if (Directory.Exists(folder))
                Directory.Delete(folder, true);
            Directory.CreateDirectory(folder);
        }

        public static string Root
        {
            get { return Path.GetFullPath(ConfigurationManager.AppSettings["DataRootPath"]); }
        }

        public static string PathOf(string relative)
        {
            return Path.Combine(Root, relative.Replace('/', Path.DirectorySeparatorChar));
        }

        public static T Read<T>(string relative)
        {
            using (StreamReader reader = new StreamReader(PathOf(relative)))
                return (T)new XmlSerializer(typeof(T)).Deserialize(reader);
        }

        public static T WithPayload<T>(T item, object payload) where T : XmlWorkItem
        {
            StringWriter writer = new StringWriter();
            new XmlSerializer(payload.GetType()).Serialize(writer, payload);
            item.Xml = writer.ToString();
            return item;
        }

        /// <summary>
        /// Runs a work item as the polling engine does.
        /// </summary>
        public static void Process(WorkItem item)
        {
            MessageAgentFactory.GetMessageAgent(item).ProcessWorkItem(item);
        }
    }
}
