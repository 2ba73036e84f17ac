/*
 * Handles a delete-all-users message by deleting the whole user data store, ignoring the contents
 * of the work item.
 */
using RENBEBEX.TalveVia.Types.DataTypes;
using RENBEBEX.TalveVia.Types.DTOs;
using RENBEBEX.TalveVia.Client.Data;

namespace RENBEBEX.TalveVia.Client.MessageAgents
{
    public sealed class UserDeleteAllMessageAgent : MessageAgent
    {
        public override void ProcessWorkItem(WorkItem item)
        {
            UserDataStore store = new UserDataStore();
            store.Delete();
        }
    }
}
