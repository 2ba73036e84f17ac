namespace RENBEBEX.TalveVia.Client.MessageAgents
{
	using System.Collections.Generic;

	using RENBEBEX.TalveVia;
	using RENBEBEX.TalveVia.Types.DataTypes;
	using RENBEBEX.TalveVia.Types.DTOs;

	/// <summary>
	/// Message agent that handles the addition or update of a User record.
	/// </summary>
	public sealed class UserMessageAgent : XmlSerializingMessageAgent<Users>
	{
		protected override void ProcessXmlWorkItem(Users users, XmlWorkItem item)
		{
			// A file with no users deserializes to a null array, so it starts from an empty list.
			List<User> userList = (users.User != null ? new List<User>(users.User) : new List<User>());
			User message = item.ToDataObject<User>();

			// Attempt to find the user in the list.
			User user = userList.Find(delegate(User test) { return test.id == message.id; });

			if (user != null)
			{
				// If we found the user remove the old record.
				userList.Remove(user);
			}

			// Add the updated user we received in the message.
			userList.Add(message);
			users.lastUpdated = this.CreateLastUpdatedValue();
			users.User = userList.ToArray();
		}

		protected override Data.DataStore<Users> GetDataStore(WorkItem item)
		{
			return new Client.Data.UserDataStore();
		}
	}
}
