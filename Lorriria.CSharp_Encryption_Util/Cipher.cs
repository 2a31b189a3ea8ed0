/*
 * Encrypts strings with AES into Base64 ciphertext and decrypts that Base64 back into the original
 * UTF-8 text. Both methods derive the key and IV identically from the fixed password, salt and
 * iteration count. As a result, only text produced by Encrypt with these constants can be
 * decrypted. Streams and the AES object are released in finally blocks whether or not an exception
 * is thrown.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace Lorriria.CSharp_Encryption_Util
{
    public class Cipher
    {
        private const string Password = "PASSWORD_PLACEHOLDER";
        private const string Salt = "SALT_PLACEHOLDER";
        private const int Rounds = 128;

        public string Encrypt(string dataToEncrypt)
        {
            string encryptedString = null;

            AesManaged cryptography = null;
            MemoryStream ms = null;
            CryptoStream cs = null;

            try
            {
                cryptography = new AesManaged();

                ms = new MemoryStream();

                // PBKDF2 with 128 iterations over the same constants yields the same byte sequence
                // on every call, so Encrypt and Decrypt arrive at matching key material.
                Rfc2898DeriveBytes generator = new Rfc2898DeriveBytes(Password, Encoding.UTF8.GetBytes(Salt), Rounds);

                // Key and IV come from one generator, key first: with the default 256-bit key and
                // 128-bit block, bytes 0–31 become the key and 32–47 the IV. Decrypt must read
                // them in this same order. Because the IV is fixed, equal plaintexts always give
                // equal ciphertexts.
                cryptography.Key = generator.GetBytes(cryptography.KeySize / 8);
                cryptography.IV = generator.GetBytes(cryptography.BlockSize / 8);

                cs = new CryptoStream(ms, cryptography.CreateEncryptor(), CryptoStreamMode.Write);

                // A null input makes GetBytes throw ArgumentNullException, whereas Decrypt returns
                // null for null.
                byte[] data = Encoding.UTF8.GetBytes(dataToEncrypt);

                cs.Write(data, 0, data.Length);

                // This writes the final padded block, which would otherwise be missing from ms.
                // For example, 5 bytes of text become 16 bytes of ciphertext, which is 24 Base64
                // characters.
                cs.FlushFinalBlock();

                encryptedString = Convert.ToBase64String(ms.ToArray());
            }
            catch
            {
                throw;
            }
            finally
            {
                if (cs != null)
                {
                    cs.Close();
                }

                if (ms != null)
                {
                    ms.Close();
                }

                if (cryptography != null)
                {
                    cryptography.Clear();
                }
            }

            return encryptedString;
        }

        public string Decrypt(string dataToDecrypt)
        {
            string decryptedString = null;

            AesManaged cryptography = null;
            MemoryStream ms = null;
            CryptoStream cs = null;

            byte[] data = null;

            try
            {
                if (dataToDecrypt != null)
                {
                    cryptography = new AesManaged();

                    ms = new MemoryStream();

                    Rfc2898DeriveBytes generator = new Rfc2898DeriveBytes(Password, Encoding.UTF8.GetBytes(Salt), Rounds);

                    cryptography.Key = generator.GetBytes(cryptography.KeySize / 8);
                    cryptography.IV = generator.GetBytes(cryptography.BlockSize / 8);

                    cs = new CryptoStream(ms, cryptography.CreateDecryptor(), CryptoStreamMode.Write);

                    // Invalid Base64 throws FormatException here. A wrong key or damaged data
                    // shows up as a CryptographicException at FlushFinalBlock. Both exceptions
                    // reach the caller through the rethrow.
                    data = Convert.FromBase64String(dataToDecrypt);

                    cs.Write(data, 0, data.Length);

                    cs.FlushFinalBlock();

                    byte[] decryptedData = ms.ToArray();

                    decryptedString = Encoding.UTF8.GetString(decryptedData, 0, decryptedData.Length);
                }
                else
                {
                    decryptedString = null;
                }
            }
            catch
            {
                throw;
            }
            finally
            {
                if (cs != null)
                {
                    cs.Close();
                }

                if (ms != null)
                {
                    ms.Close();
                }

                if (cryptography != null)
                {
                    cryptography.Clear();
                }
            }

            return decryptedString;
        }
    }
}
