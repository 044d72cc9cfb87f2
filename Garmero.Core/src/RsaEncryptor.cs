using System;
using System.Security.Cryptography;
using System.Text;

namespace Garmero.Core
{
    /// <summary>
    /// Criptografia asimétrica através de chave
    /// </summary>
    public class RsaEncryptor : IDisposable
    {
        private readonly string mKey;
        private readonly byte[] mKeyBytes;
        private readonly RSACryptoServiceProvider mRsa;

        public RsaEncryptor(string key)
        {
            mKey = key;

            mKeyBytes = Convert.FromBase64String(mKey);

            mRsa = new RSACryptoServiceProvider();
            mRsa.FromXmlString(Encoding.ASCII.GetString(mKeyBytes));
            mRsa.PersistKeyInCsp = false;
        }

        /// <summary>
        /// Descriptografar o valor enviado pelo WebService com a Chave que geraou o Conteúdo
        /// </summary>
        /// <param name="value"> Valor a ser descriptografado</param>
        public string Decrypt(string value)
        {
            var encryptedBytes = Convert.FromBase64String(value);
            var decryptedBytes = mRsa.Decrypt(encryptedBytes, false);
            return Encoding.UTF8.GetString(decryptedBytes);
        }

        /// <summary>
        /// Criptografar o valor a ser enviado para o WebService gerando Conteúdo Criptografado
        /// </summary>
        /// <param name="value"> Valor a ser criptografado</param>
        public string Encrypt(string value)
        {
            var bytesToEncrypt = Encoding.UTF8.GetBytes(value);
            var encryptedBytes = mRsa.Encrypt(bytesToEncrypt, false);
            return Convert.ToBase64String(encryptedBytes);
        }

        public void Dispose()
        {
            mRsa.Dispose();
        }
    }
}
