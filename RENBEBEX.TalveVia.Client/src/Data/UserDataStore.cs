/*
 * Maps the user list to the fixed file Users\Users.xml and gives a document passed in for
 * initialization its first lastUpdated value.
 */
using RENBEBEX.TalveVia.Types.DataTypes;

namespace RENBEBEX.TalveVia.Client.Data
{
    public sealed class UserDataStore : DataStore<Users>
    {
        private const string BACKING_FILE_PATH = @"Users\Users.xml";

        protected override string DataFileName
        {
            get { return BACKING_FILE_PATH; }
        }

        protected override void InitializeNewDocument(Users users)
        {
            users.lastUpdated = this.CreateLastUpdatedValue();
        }
    }
}
