namespace RENBEBEX.TalveVia.Client.Data
{
	using System.IO;

	using RENBEBEX.TalveVia;
	using RENBEBEX.TalveVia.Types.DataTypes;

	/// <summary>
	/// Concrete store implementation for reading and writing resident data.
	/// </summary>
	public sealed class ResidentDataStore : DataStore<Resident>
	{
		#region Members

		private const string RESIDENT_DATA_DIRECTORY = "Residents\\{0:D}";
		private const string BACKING_FILE_PATH = "Residents\\{0:D}\\Demos.xml";

		private long m_residentID;

		protected override string DataFileName
		{
			get
			{
				return string.Format(BACKING_FILE_PATH, m_residentID);
			}
		}

		#endregion

		#region Construction

		public ResidentDataStore(long residentID)
		{
			m_residentID = residentID;
		}

		#endregion

		#region Methods

		public void Purge()
		{
			string dataDir = string.Format(RESIDENT_DATA_DIRECTORY, m_residentID);
			string absoluteDir = Path.Combine(this.DataRootPath, dataDir.Replace('\\', Path.DirectorySeparatorChar));

			// Ensure that the directory for the resident exists first, before attempting to delete it.
			if (Directory.Exists(absoluteDir))
			{
				// Removes the resident's whole folder, including demographics, orders and rehab
				// records.
				Directory.Delete(absoluteDir, true);
			}
		}

		protected override void InitializeNewDocument(Resident doc)
		{
			doc.lastUpdated = this.CreateLastUpdatedValue();
		}

		#endregion
	}
}
