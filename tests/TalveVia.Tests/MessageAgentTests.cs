/*
 * Runs each message agent end to end against the data root. Each test builds work items, attaches
 * a payload serialized to XML with WithPayload, and runs them through Process, which uses the
 * factory agent and ProcessWorkItem. It then reads the XML files the agents wrote back with Read
 * and asserts on what they hold. The DataRoot base constructor empties the folder before every
 * test, and the assembly runs tests one at a time. Within a test the order of Process calls
 * matters, because each later update or delete is checked against the state the earlier calls left
 * on disk.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

using RENBEBEX.TalveVia.Client.MessageAgents;
using RENBEBEX.TalveVia.Types.DataTypes;
using RENBEBEX.TalveVia.Types.DTOs;
using Xunit;

namespace TalveVia.Tests
{
    public class MessageAgentTests : DataRoot
    {
        /// <summary>
        /// Only the id, last name and unit vary, so a second call with an id already used can be
        /// checked as a replacement rather than an addition.
        /// </summary>
        private static ResidentUpdateWorkItem ResidentUpdate(long id, string lastName, string unit)
        {
            return WithPayload(new ResidentUpdateWorkItem(), new Resident { id = id, firstName = "Mari", lastName = lastName, unit = unit });
        }

        [Fact]
        public void ResidentUpdateWritesDemosAndOneIndexEntryAndDeletePurgesBoth()
        {
            Process(ResidentUpdate(42, "Kask", "North"));
            Process(ResidentUpdate(43, "Mets", "South"));
            // This reuses id 42 with a new last name and unit, so the index must still hold one
            // entry for 42, now carrying "South", and not two.
            Process(ResidentUpdate(42, "Kuusk", "South"));

            Assert.Equal("Kuusk", Read<Resident>("Residents/42/Demos.xml").lastName);
            ResidentIndex index = Read<ResidentIndex>("Residents/ResidentIndex.xml");
            // The ids are sorted before the comparison, so the check does not depend on the order
            // in which the index keeps its entries.
            Assert.Equal(new long[] { 42, 43 }, index.ResidentIndexItem.Select(item => item.id).OrderBy(id => id));
            Assert.Equal("South", index.ResidentIndexItem.Single(item => item.id == 42).unit);

            // The delete is expected to drop both the index entry and the resident's whole folder,
            // while resident 43's files stay.
            Process(new ResidentDeleteWorkItem { ResidentID = 42 });

            Assert.Equal(new long[] { 43 }, Read<ResidentIndex>("Residents/ResidentIndex.xml").ResidentIndexItem.Select(item => item.id));
            Assert.False(Directory.Exists(PathOf("Residents/42")));
            Assert.True(File.Exists(PathOf("Residents/43/Demos.xml")));

            // Once the index is empty, a delete still purges the resident's own data.
            Process(new ResidentDeleteWorkItem { ResidentID = 43 });
            // Resident 46 gets an order but never a resident update, so it has a folder and no
            // index entry; the delete that follows must still remove that folder while the index
            // is empty.
            Process(WithPayload(new OrderUpdateWorkItem<Order>(), new Order { id = 1, residentID = 46 }));
            Process(new ResidentDeleteWorkItem { ResidentID = 46 });
            Assert.False(Directory.Exists(PathOf("Residents/46")));
        }

        [Fact]
        public void UserUpdateReplacesByIdDeleteRemovesOneAndDeleteAllRemovesAll()
        {
            Process(WithPayload(new UserUpdateWorkItem(), new User { id = 1, userName = "anna" }));
            Process(WithPayload(new UserUpdateWorkItem(), new User { id = 2, userName = "mari" }));
            Process(WithPayload(new UserUpdateWorkItem(), new User { id = 1, userName = "anna2", canViewOrders = true, Unit = new[] { new Unit { name = "North" } } }));

            User[] users = Read<Users>("Users/Users.xml").User;
            // The expected order shows that a user written again with a known id is removed and
            // appended, not edited in place: user 1 ends up behind user 2.
            Assert.Equal(new[] { "mari", "anna2" }, users.Select(user => user.userName));
            Assert.Equal("North", users[1].Unit.Single().name);

            Process(new UserDeleteWorkItem { UserID = 2 });
            Assert.Equal(new[] { "anna2" }, Read<Users>("Users/Users.xml").User.Select(user => user.userName));

            Process(new UserDeleteAllWorkItem());
            // After delete-all, the Users file itself is expected to be gone, not left as an empty
            // list.
            Assert.False(File.Exists(PathOf("Users/Users.xml")));
        }

        [Fact]
        public void OrderUpdateKeepsEachKindInItsOwnListAndDeleteRemovesByKindAndId()
        {
            Process(WithPayload(new OrderUpdateWorkItem<MedicationOrder>(), new MedicationOrder { id = 1, residentID = 42, sig = "twice daily" }));
            // This has the same kind and id as the line above, so only "once daily" must remain.
            // The rehab order below also uses id 1 without touching it, which shows ids are
            // matched within a kind.
            Process(WithPayload(new OrderUpdateWorkItem<MedicationOrder>(), new MedicationOrder { id = 1, residentID = 42, sig = "once daily" }));
            Process(WithPayload(new OrderUpdateWorkItem<RehabOrder>(), new RehabOrder { id = 1, residentID = 42, precautions = "falls" }));
            Process(WithPayload(new OrderUpdateWorkItem<RehabClarificationOrder>(), new RehabClarificationOrder { id = 2, residentID = 42, intensity = "5x weekly" }));
            // A plain Order is expected to land in the Generic list.
            Process(WithPayload(new OrderUpdateWorkItem<Order>(), new Order { id = 3, residentID = 42, description = "Diet" }));

            Orders orders = Read<Orders>("Residents/42/Orders.xml");
            Assert.Equal("once daily", orders.Medication.Single().sig);
            Assert.Equal("falls", orders.Rehab.Single().precautions);
            Assert.Equal("5x weekly", orders.RehabClarification.Single().intensity);
            Assert.Equal("Diet", orders.Generic.Single().description);

            // OrderType is a string that picks the list, and "GenericOrder" names the list a plain
            // Order went to. Each delete removes the only item of its list.
            Process(new OrderDeleteWorkItem { ResidentID = 42, OrderType = "RehabOrder", OrderID = 1 });
            Process(new OrderDeleteWorkItem { ResidentID = 42, OrderType = "GenericOrder", OrderID = 3 });

            orders = Read<Orders>("Residents/42/Orders.xml");
            // A list emptied by a delete is expected to read back as null, not as an empty array.
            Assert.Null(orders.Rehab);
            Assert.Null(orders.Generic);
            Assert.Equal(1, orders.Medication.Single().id);
            Assert.Equal(2, orders.RehabClarification.Single().id);
        }

        [Fact]
        public void NursingInstructionsUpdateReplacesTheResidentsInstructions()
        {
            Process(WithPayload(new NursingInstructionsUpdateWorkItem(), new NursingInstructions
            {
                residentID = 42,
                NursingInstruction = new[] { new NursingInstruction { id = 1, type = "Bathing" }, new NursingInstruction { id = 2, type = "Diet" } }
            }));
            // The second update for the same resident must replace the first set as a whole, so
            // only instruction 3 is left and ids 1 and 2 are not merged in.
            Process(WithPayload(new NursingInstructionsUpdateWorkItem(), new NursingInstructions
            {
                residentID = 42,
                NursingInstruction = new[] { new NursingInstruction { id = 3, type = "Mobility", question = "Walks alone?" } }
            }));

            NursingInstructions saved = Read<NursingInstructions>("Residents/42/NursingInstructions.xml");
            Assert.Equal("Walks alone?", saved.NursingInstruction.Single().question);
            // Neither payload sets lastUpdated, so a non-null value means the agent stamps it on
            // save.
            Assert.NotNull(saved.lastUpdated);
        }

        private static AdministrationRecord AdminRecord(long id, long residentID, DateTime lastUpdated)
        {
            // lastUpdated is held as DateTime.ToBinary, and "Standard" is the baseline status that
            // the replacement below changes.
            return new AdministrationRecord { id = id, residentID = residentID, lastUpdated = lastUpdated.ToBinary(), administrationStatus = "Standard" };
        }

        [Fact]
        public void AdminRecordUpdateReplacesCorrectsExpiresAndReportsAFailingRecord()
        {
            DateTime now = DateTime.UtcNow;
            Process(WithPayload(new AdminRecordUpdateWorkItem(), new AdministrationRecords
            {
                AdministrationRecord = new[] { AdminRecord(1, 42, now), AdminRecord(3, 42, now) }
            }));

            // Resident 99's file is unreadable, so its record fails while the others are saved.
            Directory.CreateDirectory(PathOf("Residents/99"));
            // The text is not XML, so reading resident 99's record file fails, and only records
            // for that resident should be hit.
            File.WriteAllText(PathOf("Residents/99/AdminRecord.xml"), "<not xml");
            AdministrationRecord replacement = AdminRecord(1, 42, now);
            replacement.administrationStatus = "Correction";
            AdministrationRecord correction = AdminRecord(4, 42, now);
            correction.correctedAdminHxID = 3;
            correction.correctedAdminHxIDSpecified = true;
            // Worked through against the saved records 1 and 3. Record 1 is replaced and becomes
            // "Correction". Record 9 belongs to resident 99 and fails. Record 4 corrects record 3,
            // so 3 must go. Record 5 was last updated eight days ago and must not be kept. That
            // leaves ids {1, 4}.
            AdminRecordUpdateWorkItem update = WithPayload(new AdminRecordUpdateWorkItem { ID = 7 }, new AdministrationRecords
            {
                AdministrationRecord = new[] { replacement, AdminRecord(9, 99, now), correction, AdminRecord(5, 42, now.AddDays(-8)) }
            });
            // The agent is fetched directly instead of going through Process, so the Errored
            // handler is attached before the item runs.
            MessageAgent agent = MessageAgentFactory.GetMessageAgent(update);
            List<string> errors = new List<string>();
            agent.Errored += (sender, e) => errors.Add(e.Text);
            agent.ProcessWorkItem(update);

            // Exactly one error is raised, naming work item 7 and record 9; the other records are
            // still saved despite it.
            Assert.Contains("Work Item ID: 7, Admin Record ID 9", errors.Single());
            AdministrationRecord[] saved = Read<AdministrationRecords>("Residents/42/AdminRecord.xml").AdministrationRecord;
            Assert.Equal(new long[] { 1, 4 }, saved.Select(record => record.id).OrderBy(id => id));
            Assert.Equal("Correction", saved.Single(record => record.id == 1).administrationStatus);

            // Deleting record 1 by resident and id leaves only the correction, record 4.
            Process(new AdminRecordDeleteWorkItem { ResidentID = 42, AdministrationRecordID = 1 });
            Assert.Equal(4, Read<AdministrationRecords>("Residents/42/AdminRecord.xml").AdministrationRecord.Single().id);
        }

        [Fact]
        public void RehabTreatmentUpdateSavesEveryRecordAndDeleteRemovesOne()
        {
            // The payload is a RehabTreatmentRecord[] array, which WithPayload serializes by its
            // runtime type like any other payload.
            Process(WithPayload(new RehabTreatmentUpdateWorkItem { ResidentID = 42 }, new[]
            {
                new RehabTreatmentRecord { id = 1, rehabOrderID = 5, treatment = "Gait training" },
                new RehabTreatmentRecord { id = 2, rehabOrderID = 5, treatment = "No Therapy" }
            }));
            Process(WithPayload(new RehabTreatmentUpdateWorkItem { ResidentID = 42 }, new[]
            {
                new RehabTreatmentRecord { id = 1, rehabOrderID = 5, treatment = "Balance" }
            }));

            RehabTreatmentRecord[] saved = Read<RehabTreatmentRecords>("Residents/42/RehabTreatmentRecords.xml").RehabTreatmentRecord;
            // Record 2 survives the second update, so updates merge by id, not replace the whole
            // file. The replaced record 1 moves to the end.
            Assert.Equal(new[] { "No Therapy", "Balance" }, saved.Select(record => record.treatment));

            Process(new RehabTreatmentDeleteWorkItem { ResidentID = 42, RehabTreatmentID = 2 });
            Assert.Equal(1, Read<RehabTreatmentRecords>("Residents/42/RehabTreatmentRecords.xml").RehabTreatmentRecord.Single().id);
        }

        [Fact]
        public void ReportWritesThePdfUnderFormsReplacingAnOlderOneAndRefusesAnUnknownType()
        {
            Process(new ReportItem { ResidentID = 42, Type = ReportType.CnaAssignements, Data = new byte[] { 1, 2, 3, 4, 5 } });
            // A second report of the same type and resident overwrites the first file, so only {
            // 9, 8 } must be left.
            Process(new ReportItem { ResidentID = 42, Type = ReportType.CnaAssignements, Data = new byte[] { 9, 8 } });
            Process(new ReportItem { ResidentID = 42, Type = ReportType.TreatmentAdministrationRecord, Data = new byte[] { 7 } });

            // The file name comes from the report type and resident id: a CnaAssignements report
            // for resident 42 becomes Forms/CNAAssignments-42.pdf.
            Assert.Equal(new byte[] { 9, 8 }, File.ReadAllBytes(PathOf("Residents/42/Forms/CNAAssignments-42.pdf")));
            Assert.Equal(new byte[] { 7 }, File.ReadAllBytes(PathOf("Residents/42/Forms/TreatmentAdministrationRecord-42.pdf")));
            // A value outside the defined ReportType members is expected to throw
            // NotSupportedException rather than write a file.
            Assert.Throws<NotSupportedException>(() => Process(new ReportItem { ResidentID = 42, Type = (ReportType)99, Data = new byte[1] }));
        }

        [Fact]
        public void SiteInfoUpdateReplacesTheFacilityAndDeleteAllEmptiesTheDataRoot()
        {
            Process(WithPayload(new SiteInfoUpdateWorkItem(), new SiteInfo { Facility = new Facility { name = "Old Name" } }));
            // The second site-info update must replace the facility name, not keep the first one.
            Process(WithPayload(new SiteInfoUpdateWorkItem(), new SiteInfo { Facility = new Facility { name = "Sunny Acres" } }));
            Process(ResidentUpdate(42, "Kask", "North"));

            Assert.Equal("Sunny Acres", Read<SiteInfo>("SiteInfo.xml").Facility.name);

            // Delete-all must leave the data root with no files or folders at all, including the
            // resident folder written above.
            Process(new DeleteAllWorkItem());
            Assert.Empty(Directory.GetFileSystemEntries(Root));
        }

        /// <summary>
        /// This work item type has no mapped agent, so the factory has nothing to return for it.
        /// </summary>
        private class UnmappedWorkItem : WorkItem
        {
        }

        [Fact]
        public void FactoryRefusesAWorkItemTypeWithNoAgent()
        {
            // The factory is expected to reject an unmapped work item type with
            // ArgumentOutOfRangeException.
            Assert.Throws<ArgumentOutOfRangeException>(() => MessageAgentFactory.GetMessageAgent(new UnmappedWorkItem()));
        }
    }
}
