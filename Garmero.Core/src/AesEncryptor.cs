/*
 * Wraps AES for symmetric encryption of text, with the key and IV both derived from one
 * passphrase. Encrypt turns a string into UTF-16 bytes, encrypts them and returns Base64. Decrypt
 * reverses each step, so a value only round-trips when both sides use the same passphrase and the
 * same derivation. CryptographyUtils builds a short-lived instance for each call and disposes it
 * afterwards.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace Garmero.Core
{
    /// <summary>
    /// Descriptografia simétrica via chave [Mobile]
    /// </summary>
    public class AesEncryptor : IDisposable
    {
        /// <summary>
        /// Holds the derived key and IV, so every Encrypt and Decrypt on one instance uses the same
        /// pair.
        /// </summary>
        private Aes Encryptor { get; }

        public AesEncryptor(string key)
        {
            this.Encryptor = Aes.Create();

            // Configura chave compartilhada e vetor de inicialização com o back
            var numberToken = new Rfc2898DeriveBytes(key, new byte[] { 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00 });
            // Key and IV come from one derived byte stream, in that order: the first 32 bytes
            // become the AES-256 key and the next 16 become the IV. Swapping these two calls would
            // change both values.
            this.Encryptor.Key = numberToken.GetBytes(32);
            this.Encryptor.IV = numberToken.GetBytes(16);
        }

        public string Encrypt(string plainText)
        {
            if (string.IsNullOrEmpty(plainText))
            {
                return plainText;
            }

            // Example: "abc" is 6 bytes in UTF-16. PKCS7 padding fills one 16-byte block, which
            // becomes 24 Base64 characters.
            byte[] encryptedData = Encoding.Unicode.GetBytes(plainText);

            using (MemoryStream dataMemoryStream = new MemoryStream())
            {
                using (CryptoStream cryptoStream = new CryptoStream(dataMemoryStream,
                    this.Encryptor.CreateEncryptor(), CryptoStreamMode.Write))
                {
                    cryptoStream.Write(encryptedData, 0, encryptedData.Length);
                }
                // The ToArray call runs after the CryptoStream is disposed, because disposing
                // writes the final padded block.
                plainText = Convert.ToBase64String(dataMemoryStream.ToArray());
            }

            return plainText;
        }

        public string Decrypt(string cipherText)
        {
            if (string.IsNullOrEmpty(cipherText))
            {
                return cipherText;
            }

            // Base64 uses '+', and some transports turn it into a space. This puts it back before
            // decoding.
            cipherText = cipherText.Replace(" ", "+");
            var cipherBytes = Convert.FromBase64String(cipherText);

            using (MemoryStream dataMemoryStream = new MemoryStream())
            {
                using (CryptoStream cryptoStream = new CryptoStream(dataMemoryStream,
                    this.Encryptor.CreateDecryptor(), CryptoStreamMode.Write))
                {
                    cryptoStream.Write(cipherBytes, 0, cipherBytes.Length);
                }
                // Bytes are read as UTF-16 to match Encrypt.
                cipherText = Encoding.Unicode.GetString(dataMemoryStream.ToArray());
            }
            return cipherText;
        }

        public void Dispose()
        {
            this.Encryptor.Dispose();
        }
    }
}
