namespace RENBEBEX.TalveVia.Client.MessageAgents
{
	using System.IO;
	using RENBEBEX.TalveVia.Types.DTOs;

	/// <summary>
	/// Message agent that handles the deletion of all locally stored data.
	/// </summary>
	public sealed class DeleteAllMessageAgent : MessageAgent
	{
		#region Construction

		public DeleteAllMessageAgent()
		{
		}

		#endregion

		#region Methods

		public override void ProcessWorkItem(WorkItem item)
		{
			// Wipe out the entire data directory on this server instance.
			if (Directory.Exists(this.DataRootPath))
			{
				DirectoryInfo dirInfo = new DirectoryInfo(this.DataRootPath);

				// Delete all sub-directories and recursively delete their content.
				foreach (DirectoryInfo dir in dirInfo.GetDirectories())
				{
					// A recursive delete throws on a read-only or locked file, so a failure leaves
					// the rest partly removed.
					dir.Delete(true);
				}

				// Finally, delete the files in the root directory.
				foreach (FileInfo file in dirInfo.GetFiles())
				{
					file.Delete();
				}
			}
		}

		#endregion
	}
}
