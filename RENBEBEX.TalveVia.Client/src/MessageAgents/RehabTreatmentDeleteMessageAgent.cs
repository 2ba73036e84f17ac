/*
 * Deletes one rehab treatment record, chosen by ID, from a resident's stored treatment records and
 * saves the result with a new lastUpdated value.
 */
using RENBEBEX.TalveVia.Types;
using RENBEBEX.TalveVia.Types.DTOs;
using System.Collections.Generic;

using RENBEBEX.TalveVia.Client;
using RENBEBEX.TalveVia.Types.DataTypes;
using RENBEBEX.TalveVia.Client.Data;

namespace RENBEBEX.TalveVia.Client.MessageAgents
{
    public sealed class RehabTreatmentDeleteMessageAgent : MessageAgent
    {
        public override void ProcessWorkItem(WorkItem workItem)
        {
            RehabTreatmentDeleteWorkItem item = workItem as RehabTreatmentDeleteWorkItem;
            // Any other work item type is ignored without error, so the polling engine reports it
            // as completed.
            if (item == null)
                return;

            RehabTreatmentDataStore store = new RehabTreatmentDataStore(item.ResidentID);
            RehabTreatmentRecords records = store.Open();

            // The store is saved only when it held records, and then even if no record matched the
            // ID.
            if (records.RehabTreatmentRecord != null && records.RehabTreatmentRecord.Length > 0)
            {
                List<RehabTreatmentRecord> currentRecords = new List<RehabTreatmentRecord>(records.RehabTreatmentRecord);
                RehabTreatmentRecord deletionRecord = currentRecords.Find(delegate(RehabTreatmentRecord rec)
                {
                    // Only the first record with this ID is removed.
                    return rec.id == item.RehabTreatmentID;
                });

                if (deletionRecord != null)
                    currentRecords.Remove(deletionRecord);

                records.RehabTreatmentRecord = currentRecords.ToArray();

                records.lastUpdated = this.CreateLastUpdatedValue();
                store.Save(records);
            }
        }
    }
}
