namespace RENBEBEX.TalveVia.Client.MessageAgents
{
	using RENBEBEX.TalveVia.Client.Communications;
	using RENBEBEX.TalveVia.Types.DTOs;

	/// <summary>
	/// Class that supports the updating of the URL root directory path.
	/// </summary>
	public sealed class UpdateTalveViaURLMessageAgent : MessageAgent
	{
		public override void ProcessWorkItem(WorkItem item)
		{
			UpdateTalveViaURLWorkItem workItem = item as UpdateTalveViaURLWorkItem;

			if (workItem != null)
			{
				// The directory from the message changes the endpoint root for later remote calls.
				EndpointFactory.SetVersionSpecificURLRoot(workItem.TalveViaDirectory);
			}
		}
	}
}
