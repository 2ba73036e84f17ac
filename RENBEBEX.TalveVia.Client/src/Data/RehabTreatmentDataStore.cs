/*
 * Keeps one resident's rehab treatment records in an XML file in that resident's folder, opened
 * and saved through the base store.
 */
namespace RENBEBEX.TalveVia.Client.Data
{
	using RENBEBEX.TalveVia;
	using RENBEBEX.TalveVia.Types.DataTypes;

	public sealed class RehabTreatmentDataStore : DataStore<RehabTreatmentRecords>
	{
		#region Members

		/// <summary>
		/// Resident 42 gives Residents\42\RehabTreatmentRecords.xml.
		/// </summary>
		private const string BACKING_FILE_PATH = "Residents\\{0:D}\\RehabTreatmentRecords.xml";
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

		public RehabTreatmentDataStore(long residentID)
		{
			m_residentID = residentID;
		}

		#endregion

		#region Methods



		protected override void InitializeNewDocument(RehabTreatmentRecords doc)
		{
			// Runs only when Open finds no file.
			doc.lastUpdated = this.CreateLastUpdatedValue();
		}

		#endregion
	}
}
