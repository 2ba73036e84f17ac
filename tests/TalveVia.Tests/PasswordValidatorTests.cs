/*
 * Checks PasswordValidator.IsPasswordValid against a stored hex hash. The right password matches
 * whether the stored hex is upper or lower case, while a password differing only in case, or an
 * empty one, is refused.
 */
using DomainModel.BusinessLogic.TalveViaUser;
using Xunit;

namespace TalveVia.Tests
{
    public class PasswordValidatorTests
    {
        // The MD5 hex of "nurse", as the TalveVia server stores it.
        private const string NURSE_HASH = "0701AA317DA5A004FBF6111545678A6C";

        [Fact]
        public void AcceptsTheRightPasswordInEitherHexCaseAndRefusesAWrongOrEmptyOne()
        {
            Assert.True(PasswordValidator.IsPasswordValid(NURSE_HASH, "nurse"));
            Assert.True(PasswordValidator.IsPasswordValid(NURSE_HASH.ToLowerInvariant(), "nurse"));
            Assert.False(PasswordValidator.IsPasswordValid(NURSE_HASH, "Nurse"));
            Assert.False(PasswordValidator.IsPasswordValid(NURSE_HASH, string.Empty));
        }
    }
}
