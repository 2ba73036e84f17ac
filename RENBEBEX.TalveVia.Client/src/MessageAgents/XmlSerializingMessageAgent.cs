namespace RENBEBEX.TalveVia.Client.MessageAgents
{
	using RENBEBEX.TalveVia;
	using RENBEBEX.TalveVia.Types.DTOs;

	/// <summary>
	/// Class that handles common message processing logic for updates that consist of XML serializable payloads.
	/// </summary>
	/// <typeparam name="T">The type of document being updated by the XML work item.</typeparam>
	public abstract class XmlSerializingMessageAgent<T> : MessageAgent<T> where T : class, new()
	{
		#region Construction

		protected XmlSerializingMessageAgent()
		{
		}

		#endregion

		#region Methods

		public override void ProcessWorkItem(WorkItem item)
		{
			// Any other work item type makes this cast throw InvalidCastException.
			XmlWorkItem xmlItem = (XmlWorkItem)item;
			// The order is open, change, save; each step asks GetDataStore for a new store, so the
			// item must resolve to the same file both times.
			T data = this.OpenData(xmlItem);
			this.ProcessXmlWorkItem(data, xmlItem);
			this.SaveData(data, xmlItem);
		}

		protected virtual T OpenData(XmlWorkItem item)
		{
			Data.DataStore<T> store = this.GetDataStore(item);
			return store.Open();
		}

		protected virtual void SaveData(T document, XmlWorkItem item)
		{
			Data.DataStore<T> store = this.GetDataStore(item);
			store.Save(document);
		}

		protected virtual void ProcessXmlWorkItem(T data, XmlWorkItem item)
		{
		}

		#endregion
	}
}
