namespace Garmero.Core
{
    /// <summary>
    /// Utilitário de Criptografia
    /// </summary>
    public static class CryptographyUtils
    {
        /// <summary>
        /// Criptografar senha para envio ao backend
        /// </summary>
        public static string EncryptPassword(string password)
        {
            // Each call creates and disposes its own encryptor, so no instance is shared between
            // calls.
            using (var asymetric = new RsaEncryptor(CryptorStorage.PasswordPublicKey))
            {
                return asymetric.Encrypt(password);
            }
        }

        /// <summary>
        /// Descriptografar Certificado vindo do servidor
        /// </summary>
        public static string DecryptCertificate(string encryptedCertificate)
        {
            // The certificate and the API key use different passphrases: a value from
            // EncryptApiKey decrypts only through DecryptApiKey.
            using (var symmetric = new AesEncryptor(CryptorStorage.CertificateKey))
            {
                return symmetric.Decrypt(encryptedCertificate);
            }
        }

        /// <summary>
        /// Criptografar chave de API
        /// </summary>
        public static string EncryptApiKey(string value)
        {
            // Null or empty values come back unchanged, because AesEncryptor passes them through.
            using (var symmetric = new AesEncryptor(CryptorStorage.ApiKey))
            {
                return symmetric.Encrypt(value);
            }
        }

        /// <summary>
        /// Descriptografar chave de API
        /// </summary>
        public static string DecryptApiKey(string value)
        {
            using (var symmetric = new AesEncryptor(CryptorStorage.ApiKey))
            {
                return symmetric.Decrypt(value);
            }
        }

        /// <summary>
        /// Descriptografar mensagem criptografada com a chave privada do servidor de tokens
        /// </summary>
        public static string DecryptTokenAppSecretKey(string value)
        {
            using (var symmetric = new RsaEncryptor(CryptorStorage.TokenAppSecretKeyPrivateKey))
            {
                return symmetric.Decrypt(value);
            }
        }
    }
}
