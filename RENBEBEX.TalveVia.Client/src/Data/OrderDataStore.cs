/*
 * Keeps one resident's orders in an XML file inside that resident's folder, setting lastUpdated on
 * the document passed to InitializeNewDocument.
 */
using System.Xml.Serialization;

using RENBEBEX.TalveVia.Types.DataTypes;

namespace RENBEBEX.TalveVia.Client.Data
{
    public sealed class OrderDataStore : DataStore<Orders>
    {
        #region CONSTANTS

        /// <summary>
        /// {0:D} formats the resident ID as a decimal integer, so resident 42 maps to
        /// Residents\42\Orders.xml.
        /// </summary>
        private const string BACKING_FILE_PATH = @"Residents\{0:D}\Orders.xml";

        #endregion

        public OrderDataStore(long residentID) : 
            base()
        {
            m_residentID = residentID;
        }

        protected override string DataFileName
        {
            get
            {
                return string.Format(BACKING_FILE_PATH, m_residentID);
            }
        }

        protected override void InitializeNewDocument(Orders doc)
        {
            doc.lastUpdated = CreateLastUpdatedValue();
        }

        #region FIELDS

        private long m_residentID;

        #endregion
    }
}
