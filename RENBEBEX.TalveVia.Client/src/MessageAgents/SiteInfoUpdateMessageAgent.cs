namespace RENBEBEX.TalveVia.Client.MessageAgents
{
	using RENBEBEX.TalveVia;
	using RENBEBEX.TalveVia.Types.DataTypes;
	using RENBEBEX.TalveVia.Types.DTOs;

	/// <summary>
	/// Message agent that handles the update of the site information record.
	/// </summary>
	public sealed class SiteInfoUpdateMessageAgent : XmlSerializingMessageAgent<SiteInfo>
	{
		public SiteInfoUpdateMessageAgent()
		{
		}

		/// <summary>
		/// This method processes the incoming message, which contains information about the site that is hosting
		/// the TalveVia Server instance.
		/// </summary>
		/// <param name="item">work item representing the request to update the site information</param>
		public override void ProcessWorkItem(WorkItem item)
		{
			XmlWorkItem workItem = (XmlWorkItem)item;

			// The stored document is opened only so that the folder exists and the file is read;
			// its content is then replaced whole by the incoming record.
			this.OpenData(workItem);
			SiteInfo newSiteInfo = workItem.ToDataObject<SiteInfo>();
			// The server's value for lastUpdated is overwritten with local time.
			newSiteInfo.lastUpdated = this.CreateLastUpdatedValue();
			this.SaveData(newSiteInfo, workItem);
		}

		protected override Data.DataStore<SiteInfo> GetDataStore(WorkItem item)
		{
			return new Client.Data.SiteInfoDataStore();
		}
	}
}
