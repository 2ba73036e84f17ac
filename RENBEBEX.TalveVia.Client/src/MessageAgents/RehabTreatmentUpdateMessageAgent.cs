/*
 * Merges the rehab treatment records from an update work item into a resident's stored treatment
 * records. Stored records that share an ID are replaced and new ones are appended, with the
 * document changed in place.
 */
using System.Collections.Generic;

using RENBEBEX.TalveVia.Types.DTOs;
using RENBEBEX.TalveVia.Types.DataTypes;
using RENBEBEX.TalveVia.Client.Data;

namespace RENBEBEX.TalveVia.Client.MessageAgents
{
    public sealed class RehabTreatmentUpdateMessageAgent : XmlSerializingMessageAgent<RehabTreatmentRecords>
    {
        protected override void ProcessXmlWorkItem(RehabTreatmentRecords records, XmlWorkItem item)
        {
            // A document with no records starts from an empty list.
            List<RehabTreatmentRecord> storedRecords = (records.RehabTreatmentRecord == null) ? new List<RehabTreatmentRecord>() : new List<RehabTreatmentRecord>(records.RehabTreatmentRecord);
            RehabTreatmentRecord[] messageRecords = item.ToDataObject<RehabTreatmentRecord[]>();

            if (messageRecords != null && messageRecords.Length > 0)
            {
                foreach (RehabTreatmentRecord message in messageRecords)
                {
                    RehabTreatmentRecord original = storedRecords.Find(delegate(RehabTreatmentRecord rec)
                    {
                        return rec.id == message.id;
                    });

                    if (original != null)
                        storedRecords.Remove(original);

                    // Replaced and new records both go to the end, so the stored order follows the
                    // update order.
                    storedRecords.Add(message);
                }
            }

            // lastUpdated changes even when the message carried no records.
            records.lastUpdated = this.CreateLastUpdatedValue();
            records.RehabTreatmentRecord = storedRecords.ToArray();
        }

        protected override DataStore<RehabTreatmentRecords> GetDataStore(WorkItem item)
        {
            // This needs a RehabTreatmentUpdateWorkItem; any other type makes rehabItem null, and
            // reading ResidentID then throws.
            RehabTreatmentUpdateWorkItem rehabItem = item as RehabTreatmentUpdateWorkItem;
            return new RehabTreatmentDataStore(rehabItem.ResidentID);
        }
    }
}
