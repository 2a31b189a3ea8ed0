/*
 * Checks that Cipher round-trips text that includes a non-ASCII character and changes it on the
 * way. It also checks that null decrypts to null and that input that is not Base64 throws
 * FormatException.
 */
using System;
using Lorriria.CSharp_Encryption_Util;
using Xunit;

namespace Vallador.Tests
{
    public class CipherTests
    {
        [Fact]
        public void DecryptGivesBackWhatEncryptWasGiven()
        {
            Cipher cipher = new Cipher();
            string encrypted = cipher.Encrypt("<FOData><FO>123456</FO></FOData> \u00e9");

            Assert.NotEqual("<FOData><FO>123456</FO></FOData> \u00e9", encrypted);
            Assert.Equal("<FOData><FO>123456</FO></FOData> \u00e9", cipher.Decrypt(encrypted));
            Assert.Null(cipher.Decrypt(null));
            Assert.Throws<FormatException>(() => cipher.Decrypt("not base64!"));
        }
    }
}
