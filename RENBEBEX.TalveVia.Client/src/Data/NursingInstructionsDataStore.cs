/*
 * Maps one resident's nursing instructions to a per-resident XML file, so resident 7 gives
 * Residents\7\NursingInstructions.xml.
 */
using System;
using RENBEBEX.TalveVia.Types.DataTypes;

namespace RENBEBEX.TalveVia.Client.Data
{
    public sealed class NursingInstructionsDataStore : DataStore<NursingInstructions>
    {
        private const string BACKING_FILE_PATH = @"Residents\{0:D}\NursingInstructions.xml";

        private long m_residentID;

        public NursingInstructionsDataStore(long residentID)
        {
            m_residentID = residentID;
        }

        /// <summary>
        /// The resident ID is written as plain decimal digits, which gives each resident a separate
        /// folder.
        /// </summary>
        protected override string DataFileName
        {
            get { return String.Format(BACKING_FILE_PATH, m_residentID); }
        }

        protected override void InitializeNewDocument(NursingInstructions doc)
        {
            doc.lastUpdated = this.CreateLastUpdatedValue();
        }
    }
}
