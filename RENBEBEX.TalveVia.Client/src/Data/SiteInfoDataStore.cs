/*
 * Stores site information in one fixed SiteInfo.xml file shared by all residents, setting
 * lastUpdated on the document passed to InitializeNewDocument.
 */
using RENBEBEX.TalveVia.Types.DataTypes;

namespace RENBEBEX.TalveVia.Client.Data
{
    public sealed class SiteInfoDataStore : DataStore<SiteInfo>
    {
        #region CONSTANTS

        private const string BACKING_FILE_PATH = @"SiteInfo.xml";

        #endregion

        public SiteInfoDataStore() :
            base()
        {
        }

        protected override string DataFileName
        {
            get { return BACKING_FILE_PATH; }
        }

        protected override void InitializeNewDocument(SiteInfo info)
        {
            info.lastUpdated = CreateLastUpdatedValue();
        }
    }
}
