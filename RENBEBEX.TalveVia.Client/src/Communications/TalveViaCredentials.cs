/*
 * Holds the account, facility and user identity passed with remote calls, and keeps the password
 * only as an MD5 digest computed once in the constructor.
 */
using System.Text;
using System.Security.Cryptography;

namespace RENBEBEX.TalveVia.Client.Communications
{
    public sealed class TalveViaCredentials
    {
        public readonly long AccountID;
        public readonly long FacilityID;
        public readonly string UserName;
        public readonly string Password;

        internal TalveViaCredentials(string userName, string password, long accountID, long facilityID)
        {
            this.AccountID = accountID;
            this.FacilityID = facilityID;
            this.UserName = userName;
            // Password keeps the digest, not the text that was passed in.
            this.Password = this.HashPassword(password);
        }

        private string HashPassword(string password)
        {
            byte[] plainText = Encoding.ASCII.GetBytes(password);

            MD5 md5 = new MD5CryptoServiceProvider();
            byte[] hash = md5.ComputeHash(plainText);

            StringBuilder builder = new StringBuilder();
            for (int i = 0; i < hash.Length; i++)
            {
                // Each of the 16 digest bytes becomes two uppercase hex digits, so 10 becomes "0A"
                // and the whole string is 32 characters long.
                builder.Append(hash[i].ToString("X2"));
            }

            return builder.ToString();
        }
    }
}
