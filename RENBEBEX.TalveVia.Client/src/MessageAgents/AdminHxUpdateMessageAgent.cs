/*
 * Merges the administration records from an update work item into each resident's stored records.
 * For each record in the message, it opens the store for that record's own resident and replaces
 * any stored record with the same ID. When the store already held records, it also drops the
 * record being corrected and any record older than the configured age, then saves. A failure on
 * one record is reported through OnError and the rest still proceed, so the work item as a whole
 * does not throw.
 */
using System;
using System.Configuration;
using System.Collections.Generic;

using RENBEBEX.TalveVia.Client;
using RENBEBEX.TalveVia.Client.Data;
using RENBEBEX.TalveVia.Types.DTOs;
using RENBEBEX.TalveVia.Types.DataTypes;

namespace RENBEBEX.TalveVia.Client.MessageAgents
{
    public sealed class AdminHxUpdateMessageAgent : MessageAgent
    {
        public override void ProcessWorkItem(WorkItem workItem)
        {
            // This is a direct cast, so any other work item type throws InvalidCastException
            // before anything is stored.
            AdminRecordUpdateWorkItem item = (AdminRecordUpdateWorkItem)workItem;
            AdministrationRecords message = item.ToDataObject<AdministrationRecords>();

            if (message != null && message.AdministrationRecord != null)
            {
                foreach (AdministrationRecord rec in message.AdministrationRecord)
                {
                    try
                    {
                        AdminRecordDataStore store = this.GetDataStore(rec);
                        AdministrationRecords storeData = store.Open();

                        bool isNew = this.AddAdminRecord(storeData, rec);

                        // Correction and expiry run only when the store already held records, so a
                        // first record is saved as it is.
                        if (!isNew)
                        {
                            if (rec.correctedAdminHxIDSpecified)
                                this.ProcessCorrection(storeData, rec);

                            this.ExpireRecords(storeData);
                        }

                        storeData.lastUpdated = this.CreateLastUpdatedValue();
                        store.Save(storeData);
                    }
                    catch (Exception ex)
                    {
                        this.OnError("Unable to process Work Item ID: {2:D}, Admin Record ID {0:D}.\r\nError was: {1}", rec.id, ex.ToString(), item.ID);
                    }
                }
            }
        }

        /// <summary>
        /// Returns true only when the store was empty. Otherwise it replaces the stored record with
        /// the same ID, if there is one, and the new record always goes to the end of the array.
        /// </summary>
        private bool AddAdminRecord(AdministrationRecords data, AdministrationRecord rec)
        {
            if (data.AdministrationRecord == null || data.AdministrationRecord.Length == 0)
            {
                data.AdministrationRecord = new AdministrationRecord[] { rec };
                return true;
            }

            List<AdministrationRecord> records = new List<AdministrationRecord>(data.AdministrationRecord);
            AdministrationRecord original = records.Find(delegate(AdministrationRecord potential)
            {
                return potential.id == rec.id;
            });

            if (original != null)
                records.Remove(original);

            records.Add(rec);

            data.AdministrationRecord = records.ToArray();
            return false;
        }

        private void ProcessCorrection(AdministrationRecords data, AdministrationRecord rec)
        {
            List<AdministrationRecord> records = new List<AdministrationRecord>(data.AdministrationRecord);
            AdministrationRecord correction = records.Find(delegate(AdministrationRecord potential)
            {
                return potential.id == rec.correctedAdminHxID;
            });

            // If correctedAdminHxID names no stored record, nothing changes.
            if (correction != null)
            {
                records.Remove(correction);
                data.AdministrationRecord = records.ToArray();
            }
        }

        private void ExpireRecords(AdministrationRecords data)
        {
            List<AdministrationRecord> records = new List<AdministrationRecord>(data.AdministrationRecord);
            DateTime cutOff = DateTime.UtcNow.Subtract(this.MaximumAdminRecordAge);

            // Iterates over the original array while removing from the copy, because removing from
            // a List inside its own foreach would throw.
            foreach (AdministrationRecord rec in data.AdministrationRecord)
            {
                // lastUpdated is read back with DateTime.FromBinary. With the default age of 7
                // days, a record last updated 8 days ago is removed, including the one just added
                // if it is that old.
                if (DateTime.FromBinary(rec.lastUpdated) < cutOff)
                    records.Remove(rec);
            }

            data.AdministrationRecord = records.ToArray();
        }

        private AdminRecordDataStore GetDataStore(AdministrationRecord rec)
        {
            return new AdminRecordDataStore(rec.residentID);
        }

        private TimeSpan MaximumAdminRecordAge
        {
            get
            {
                // The setting is a whole number of days.
                if (ConfigurationManager.AppSettings["MaximumAdminHxAge"] != null)
                    return TimeSpan.FromDays(Int32.Parse(ConfigurationManager.AppSettings["MaximumAdminHxAge"]));
                else
                    return TimeSpan.FromDays(7);
            }
        }
    }
}
