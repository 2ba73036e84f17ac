/*
 * Removes a resident by dropping their entry from the resident index, saving the index with a
 * fresh lastUpdated value and then purging the resident's own data store. If the index has no
 * entries, the resident data is still purged but the index is not saved.
 */
using System;
using RENBEBEX.TalveVia.Types.DataTypes;
using RENBEBEX.TalveVia.Types.DTOs;
using System.Collections.Generic;
using RENBEBEX.TalveVia.Client.Data;

namespace RENBEBEX.TalveVia.Client.MessageAgents
{
    public sealed class ResidentDeleteMessageAgent : MessageAgent
    {
        public override void ProcessWorkItem(WorkItem item)
        {
            // The as-cast plus the null test rejects any other work item type before a store is
            // opened.
            ResidentDeleteWorkItem wi = item as ResidentDeleteWorkItem;

            if (wi == null)
            {
                throw new ArgumentOutOfRangeException("Unexpected WorkItem type.");
            }

            ResidentIndexDataStore store = new ResidentIndexDataStore();
            ResidentIndex index = store.Open();
            if (index.ResidentIndexItem == null || index.ResidentIndexItem.Length == 0)
            {
                new ResidentDataStore(wi.ResidentID).Purge();
                return;
            }

            List<ResidentIndexItem> items = new List<ResidentIndexItem>(index.ResidentIndexItem);
            ResidentIndexItem indexItem = items.Find(
                    delegate(ResidentIndexItem entry)
                    {
                        return entry.id == wi.ResidentID;
                    }
                );

            // An ID missing from the index is not an error; the index is still rewritten and
            // timestamped.
            if (indexItem != null)
            {
                items.Remove(indexItem);
            }

            index.ResidentIndexItem = items.ToArray();
            index.lastUpdated = CreateLastUpdatedValue();
            // The index is saved before the purge, so if the purge throws, the index no longer
            // lists the resident even though their data remains.
            store.Save(index);

            // Delete the resident data
            new ResidentDataStore(wi.ResidentID).Purge();
        }
    }
}
