/*
 * Removes one administration record from a resident's stored records, as a delete work item
 * directs, and saves the result with a new lastUpdated value.
 */
using System;
using System.Collections.Generic;

using RENBEBEX.TalveVia.Client;
using RENBEBEX.TalveVia.Client.Data;
using RENBEBEX.TalveVia.Types.DataTypes;
using RENBEBEX.TalveVia.Types.DTOs;

namespace RENBEBEX.TalveVia.Client.MessageAgents
{
    public sealed class AdminHxDeleteMessageAgent : MessageAgent
    {
        public override void ProcessWorkItem(WorkItem item)
        {
            AdminRecordDeleteWorkItem wi = item as AdminRecordDeleteWorkItem;
            if (wi == null)
                throw new ArgumentOutOfRangeException("Unexpected WorkItem type.");

            AdminRecordDataStore store = new AdminRecordDataStore(wi.ResidentID);
            AdministrationRecords data = store.Open();

            if (data.AdministrationRecord == null || data.AdministrationRecord.Length == 0)
                return;

            List<AdministrationRecord> records = new List<AdministrationRecord>(data.AdministrationRecord);
            AdministrationRecord rec = records.Find(delegate(AdministrationRecord candidate)
            {
                return candidate.id == wi.AdministrationRecordID;
            });

            // Only the first record with a matching ID is removed; when none matches, the records
            // are still rewritten and saved.
            if (rec != null)
                records.Remove(rec);

            data.AdministrationRecord = records.ToArray();

            data.lastUpdated = this.CreateLastUpdatedValue();
            store.Save(data);
        }
    }
}
