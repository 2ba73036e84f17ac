/*
 * Maps the single resident index to one fixed XML file shared by every resident, and adds no
 * initialization of its own.
 */
using RENBEBEX.TalveVia.Types.DataTypes;

namespace RENBEBEX.TalveVia.Client.Data
{
    public sealed class ResidentIndexDataStore : DataStore<ResidentIndex>
    {
        private const string INDEX_FILE_PATH = @"Residents\ResidentIndex.xml";

        protected override string DataFileName
        {
            get { return INDEX_FILE_PATH; }
        }
    }
}
