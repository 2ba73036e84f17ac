using System;
using System.Security.Cryptography;
using System.Text;

namespace DomainModel.BusinessLogic.TalveViaUser
{
    /// <summary>
    /// Checks a typed password against the hash that the TalveVia server stores for the user:
    /// the MD5 of the password's ASCII text in hex, as the client's TalveViaCredentials sends it.
    /// </summary>
    public static class PasswordValidator
    {
        public static bool IsPasswordValid(string hashedPassword, string password)
        {
            byte[] hash;
            using (MD5 md5 = MD5.Create())
            {
                hash = md5.ComputeHash(Encoding.ASCII.GetBytes(password));
            }

            StringBuilder builder = new StringBuilder();
            foreach (byte b in hash)
            {
                builder.Append(b.ToString("X2"));
            }

            return string.Equals(hashedPassword, builder.ToString(), StringComparison.OrdinalIgnoreCase);
        }
    }
}
