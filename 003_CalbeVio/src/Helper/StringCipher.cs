/*
 * Encrypts and decrypts strings with a pass phrase, carrying everything needed to decrypt inside
 * the Base64 output. Encrypt draws a fresh random salt and IV and derives a 32-byte key from the
 * pass phrase and salt with Rfc2898DeriveBytes. It then runs Rijndael in CBC mode with PKCS7
 * padding. Decrypt splits the same layout apart and repeats the derivation, and both methods
 * return null on any failure instead of throwing.
 */
using NLog;
using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace CalbeVio.Helper
{
    public static class StringCipher
    {
        private static readonly ILogger Logger = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// Serves as the key size, the block size, and the salt and IV length (256 / 8 = 32 bytes).
        /// It must stay 256, because Generate256BitsOfRandomEntropy always returns 32 bytes and
        /// Decrypt slices its input by this value.
        /// </summary>
        private const int Keysize = 256;
        /// <summary>
        /// Must match between Encrypt and Decrypt; changing it makes every earlier ciphertext
        /// derive a different key and fail to decrypt.
        /// </summary>
        private const int DerivationIterations = 1000;

        /// <summary>
        /// encrypt string
        /// </summary>
        /// <param name="plainText"></param>
        /// <param name="passPhrase"></param>
        /// <returns></returns>
        public static string Encrypt(string plainText, string passPhrase)
        {
            try
            {
                // Salt and IV are new on every call, so encrypting the same text twice gives
                // different output.
                byte[] saltStringBytes = Generate256BitsOfRandomEntropy();
                byte[] ivStringBytes = Generate256BitsOfRandomEntropy();
                byte[] plainTextBytes = Encoding.UTF8.GetBytes(plainText);

                using (Rfc2898DeriveBytes password = new Rfc2898DeriveBytes(passPhrase, saltStringBytes, DerivationIterations))
                {
                    byte[] keyBytes = password.GetBytes(Keysize / 8);

                    using (RijndaelManaged symetricKey = new RijndaelManaged())
                    {
                        // The block size is also 256 bits, so the 32-byte IV matches exactly one
                        // block.
                        symetricKey.BlockSize = Keysize;
                        symetricKey.Mode = CipherMode.CBC;
                        symetricKey.Padding = PaddingMode.PKCS7;

                        using (ICryptoTransform encryptor = symetricKey.CreateEncryptor(keyBytes, ivStringBytes))
                        {
                            using (MemoryStream memoryStream = new MemoryStream())
                            {
                                using (CryptoStream cryptoStream = new CryptoStream(memoryStream, encryptor, CryptoStreamMode.Write))
                                {
                                    cryptoStream.Write(plainTextBytes, 0, plainTextBytes.Length);
                                    cryptoStream.FlushFinalBlock();
                                    // After FlushFinalBlock the stream holds the full padded
                                    // ciphertext. Example: an empty string or "hello" pads to one
                                    // 32-byte block, giving 32 + 32 + 32 = 96 bytes, which Base64
                                    // turns into 128 characters.
                                    byte[] allOfIt = saltStringBytes.Concat(ivStringBytes).ToArray().Concat(memoryStream.ToArray()).ToArray();
                                    memoryStream.Close();
                                    cryptoStream.Close();
                                    return Convert.ToBase64String(allOfIt);
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // A null plainText or pass phrase, or a null salt from a failed random generator,
                // ends here with null.
                Logger.Error(ex);
                return null;
            }
        }

        /// <summary>
        /// decrypt string
        /// </summary>
        /// <param name="cipherText"></param>
        /// <param name="passPhrase"></param>
        /// <returns></returns>
        public static string Decrypt(string cipherText, string passPhrase)
        {
            try
            {
                // Get the complete stream of bytes that represent:
                // [32 bytes of Salt] + [32 bytes of IV] + [n bytes of CipherText]
                byte[] cipherTextBytesWithSaltAndIv = Convert.FromBase64String(cipherText);
                // Get the saltbytes by extracting the first 32 bytes from the supplied cipherText bytes.
                byte[] saltStringBytes = cipherTextBytesWithSaltAndIv.Take(Keysize / 8).ToArray();
                // Get the IV bytes by extracting the next 32 bytes from the supplied cipherText bytes.
                byte[] ivStringBytes = cipherTextBytesWithSaltAndIv.Skip(Keysize / 8).Take(Keysize / 8).ToArray();
                // Get the actual cipher text bytes by removing the first 64 bytes from the cipherText string.
                byte[] cipherTextBytes = cipherTextBytesWithSaltAndIv.Skip((Keysize / 8) * 2).Take(cipherTextBytesWithSaltAndIv.Length - ((Keysize / 8) * 2)).ToArray();

                // The stored salt, the same pass phrase and the same iteration count reproduce the
                // key Encrypt used.
                using (Rfc2898DeriveBytes password = new Rfc2898DeriveBytes(passPhrase, saltStringBytes, DerivationIterations))
                {
                    byte[] keyBytes = password.GetBytes(Keysize / 8);

                    using (RijndaelManaged symetricKey = new RijndaelManaged())
                    {
                        symetricKey.BlockSize = Keysize;
                        symetricKey.Mode = CipherMode.CBC;
                        symetricKey.Padding = PaddingMode.PKCS7;

                        using (ICryptoTransform decryptor = symetricKey.CreateDecryptor(keyBytes, ivStringBytes))
                        {
                            using (MemoryStream memoryStream = new MemoryStream(cipherTextBytes))
                            {
                                using (CryptoStream cryptoStream = new CryptoStream(memoryStream, decryptor, CryptoStreamMode.Read))
                                {
                                    // Plain text is never longer than the cipher text, so this
                                    // buffer is large enough; decryptedByteCount excludes the
                                    // padding PKCS7 removes.
                                    byte[] plainTextBytes = new byte[cipherTextBytes.Length];
                                    int decryptedByteCount = cryptoStream.Read(plainTextBytes, 0, plainTextBytes.Length);

                                    memoryStream.Close();
                                    cryptoStream.Close();
                                    return Encoding.UTF8.GetString(plainTextBytes, 0, decryptedByteCount);
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Invalid Base64, input shorter than the 64-byte salt-and-IV header, or a wrong
                // pass phrase that fails the padding check all end here with null.
                Logger.Error(ex);
                return null;
            }
        }

        /// <summary>
        ///  Generates an array of 32 bytes of random entropy.
        /// </summary>
        /// <returns></returns>
        private static byte[] Generate256BitsOfRandomEntropy()
        {
            try
            {
                //32 bytes
                byte[] randomBytes = new byte[32];

                using (var rngCsp = new RNGCryptoServiceProvider())
                {
                    // Fill the array with cryptographically secure random bytes.
                    rngCsp.GetBytes(randomBytes);
                }

                return randomBytes;
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
                // A null result makes the key derivation in Encrypt throw, so Encrypt also returns
                // null.
                return null;
            }
        }
    }
}
