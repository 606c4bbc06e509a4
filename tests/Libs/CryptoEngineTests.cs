/*
 * Checks the CCryptoEngine round trip: Encrypt changes the text and Decrypt restores it. A hash
 * made with a random salt verifies only the same password under that salt.
 */
using galvadex.Security;
using Xunit;

namespace Tests.Libs
{
    public class CryptoEngineTests
    {
        public CryptoEngineTests()
        {
            LibsLog.UseTempFolder();
        }

        [Fact]
        public void EncryptedTextDecryptsToTheOriginal()
        {
            string secret = CCryptoEngine.Encrypt("user@mail.example|pen-42");

            Assert.NotEqual("user@mail.example|pen-42", secret);
            Assert.Equal("user@mail.example|pen-42", CCryptoEngine.Decrypt(secret));
        }

        [Fact]
        public void PasswordHashVerifiesOnlyTheSamePassword()
        {
            string salt = CCryptoEngine.GetRandomKey();
            string hash = CCryptoEngine.GeneratePasswordHash("Secret-1", salt);

            Assert.True(CCryptoEngine.VerifyHash("Secret-1", salt, hash));
            // Same salt and hash but a password differing in one character, so verification fails.
            Assert.False(CCryptoEngine.VerifyHash("Secret-2", salt, hash));
        }
    }
}
