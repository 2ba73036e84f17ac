/*
 * Replaces a resident's nursing instructions entirely with the copy carried by the work item, sets
 * a new lastUpdated value, and saves through the base class helpers.
 */
using RENBEBEX.TalveVia.Client;
using RENBEBEX.TalveVia.Client.Data;
using RENBEBEX.TalveVia.Types.DTOs;
using RENBEBEX.TalveVia.Types.DataTypes;

namespace RENBEBEX.TalveVia.Client.MessageAgents
{
    public sealed class UpdateNursingInstructionsMessageAgent : XmlSerializingMessageAgent<NursingInstructions>
    {
        public override void ProcessWorkItem(WorkItem item)
        {
            XmlWorkItem xmlItem = (XmlWorkItem)item;
            this.OpenData(xmlItem);

            // Always overwrite the data with the one in the new Work Item
            NursingInstructions data = xmlItem.ToDataObject<NursingInstructions>();
            data.lastUpdated = this.CreateLastUpdatedValue();
            this.SaveData(data, xmlItem);
        }

        protected override DataStore<NursingInstructions> GetDataStore(WorkItem item)
        {
            XmlWorkItem xmlItem = (XmlWorkItem)item;
            // The work item is deserialized here too, only to find the resident whose store is
            // used.
            NursingInstructions instructions = xmlItem.ToDataObject<NursingInstructions>();

            return new NursingInstructionsDataStore(instructions.residentID);
        }
    }
}
