/*
 * Saves an incoming resident record from an XML work item into that resident's data store, stamped
 * with a fresh lastUpdated value. It then passes the same work item to a nested agent that updates
 * the shared resident index. The nested agent finds or adds the index entry by resident ID and
 * copies the summary fields onto it, so each index entry tracks its resident's latest record.
 */
using System.Collections.Generic;

using RENBEBEX.TalveVia.Client.Data;
using RENBEBEX.TalveVia.Types.DataTypes;
using RENBEBEX.TalveVia.Types.DTOs;

namespace RENBEBEX.TalveVia.Client.MessageAgents
{
    public sealed class ResidentMessageAgent : XmlSerializingMessageAgent<Resident>
    {
        public override void ProcessWorkItem(WorkItem item)
        {
            XmlWorkItem xmlItem = (XmlWorkItem)item;
            OpenData(xmlItem);

            Resident message = xmlItem.ToDataObject<Resident>();
            message.lastUpdated = CreateLastUpdatedValue();

            SaveData(message, xmlItem);

            ResidentIndexMessageAgent indexAgent = new ResidentIndexMessageAgent();
            // The original work item is passed on, so the index agent reads the Resident XML
            // rather than index XML.
            indexAgent.ProcessWorkItem(item);
        }

        protected override DataStore<Resident> GetDataStore(WorkItem item)
        {
            XmlWorkItem xmlItem = (XmlWorkItem)item;
            Resident resident = xmlItem.ToDataObject<Resident>();
            // The store is chosen by the id inside the XML, so a record with id 42 goes to
            // resident 42's store.
            return new ResidentDataStore(resident.id);
        }

        private class ResidentIndexMessageAgent
            : XmlSerializingMessageAgent<ResidentIndex>
        {
            protected override DataStore<ResidentIndex> GetDataStore(WorkItem item)
            {
                return new ResidentIndexDataStore();
            }

            protected override void ProcessXmlWorkItem(ResidentIndex index, XmlWorkItem xmlItem)
            {
                Resident message = xmlItem.ToDataObject<Resident>();
                // A null entry array is treated as empty, so the first resident starts a new list.
                List<ResidentIndexItem> items = index.ResidentIndexItem != null ?
                    new List<ResidentIndexItem>(index.ResidentIndexItem) : 
                    new List<ResidentIndexItem>();
                // Matching by id makes a repeated message update the existing entry instead of
                // adding a duplicate.
                ResidentIndexItem indexItem = items.Find(item => item.id == message.id);
                if (indexItem == null)
                {
                    indexItem = new ResidentIndexItem();
                    indexItem.id = message.id;
                    items.Add(indexItem);
                }

                // New and existing entries both get the fields copied, so a freshly added entry is
                // filled in before it is stored.
                UpdateResidentIndexItem(indexItem, message);
                index.ResidentIndexItem = items.ToArray();
                // The index is only changed in place here; nothing in this method saves it.
                index.lastUpdated = CreateLastUpdatedValue();
            }

            /// <summary>
            /// Only these five summary fields reach the index; other Resident fields stay out of
            /// it.
            /// </summary>
            private void UpdateResidentIndexItem(ResidentIndexItem item, Resident message)
            {
                item.firstName = message.firstName;
                item.lastName = message.lastName;
                item.dateOfBirth = message.dateOfBirth;
                item.gender = message.gender;
                item.unit = message.unit;
            }
        }
    }
}
