/*
 * Removes one user, matched by ID, from the stored user list and saves the list with a fresh
 * lastUpdated value. If the stored list is null or empty, the method returns without saving.
 */
using System;
using RENBEBEX.TalveVia.Types.DataTypes;
using RENBEBEX.TalveVia.Types.DTOs;
using System.Collections.Generic;
using RENBEBEX.TalveVia.Client.Data;

namespace RENBEBEX.TalveVia.Client.MessageAgents
{
    public sealed class UserDeleteMessageAgent : MessageAgent
    {
        public override void ProcessWorkItem(WorkItem item)
        {
            // Any other work item type is rejected before the store is opened.
            UserDeleteWorkItem wi = item as UserDeleteWorkItem;

            if (wi == null)
            {
                throw new ArgumentOutOfRangeException("Unexpected WorkItem type.");
            }

            UserDataStore store = new UserDataStore();
            Users users = store.Open();
            if (users.User == null || users.User.Length == 0)
            {
                return;
            }

            List<User> userList = new List<User>(users.User);
            // Find returns only the first match, so if two users shared an ID, the second would
            // stay in the list.
            User u = userList.Find(user => user.id == wi.UserID);
            // An unknown ID is not an error; the unchanged list is still saved with a new
            // timestamp.
            if (u != null)
            {
                userList.Remove(u);
            }

            users.User = userList.ToArray();
            users.lastUpdated = CreateLastUpdatedValue();
            store.Save(users);
        }
    }
}
