/*
 * Picks the keys that CryptographyUtils passes to RsaEncryptor and AesEncryptor. PasswordPublicKey
 * and TokenAppSecretKeyPrivateKey first use a non-empty override from DebugSettings, and otherwise
 * choose the production or sandbox constant from Connection.IsProduction. CertificateKey and
 * ApiKey always return their single constant. The RSA values must be Base64 text, because
 * RsaEncryptor decodes them and loads the result as an XML key. The AES values are used as
 * passphrases for key derivation.
 */
namespace Garmero.Core
{
    public static class CryptorStorage
    {
        /// <summary>
        /// Used when Connection.IsProduction is true and no debug override is set.
        /// </summary>
        private const string PasswordPublicKeyProduction = "PFJTQUtleVZhbHVlPjxNb2R1bHVoZpexCVSLq0B9pzJ5UAphj6EbrKlrlMKJOKLmDeo5N3CMQkMLSAJvFh8nJPJJNLjyMGptBtUGjyNqM7PlsUFVBWFPHiO5B4lBCEkoKTHUMfdqVNH2XRR9Cv13MORejpxKTXZ9gvUGS9MqZYNQCWpjZztPSEauZ4mCn5XgF4I2E5KWCHCKIDSmGLE1UC9kgSGIOVDYPyvPJVHSM7M5XO3HWj3BACX2Ks3RVYXqlwr5SlATB8MhV4M0hyDFsYy7x7p3nOsPPvT8Fd4ZrbtCHX8ff8d9VA2ZEIDOIb9XiYHJPUBaIQCLTQ0cXiLHsu5fXVuGsZuJmD4cA9s9FXKgDZ1aOaVYWXrUTSA3UwvMUNbJJ3NRKZNAQxN6BWg4Edz8R4FUq3Z8KGwNAIcoGDp4KChQMt5hedKSX4C9hMhjLHSxLFCbfKYTBxVoYeRjiL4ZB6auGPJEHo3kBT01XZ2Kr9B4bFBeNjvZyMButjCrgN5IAOFHIB7StVDdpsEqrS65C8ZFIVclbLJdeIHfFl==";

        /// <summary>
        /// Used when Connection.IsProduction is false and no debug override is set.
        /// </summary>
        private const string PasswordPublicKeySandbox = "PFJTQUtleVZhbHVlPjxNb2R1bHVbAoj7fjZkSElcHVRksYAHcASlDKLMI5erlHU9vIC3MujmaSN4LeBiODHtMGOWL0qiP1RiPgQQXyIBX2A2U3TiNEpncYwAt8ygYPWHPGu2cTN7RSeFW419RaROZqWBYbVoyNQgKEv4WJHZHBHZAGGVlHa6CqgEC2MHORXzNeCCIN1sGkE1D4VAuvJRXH9TXOCQfCUGIOS2RfT6L1kVjeJnahIbHSUArVG8TvJXGKNnsuFnyUb0W39DsuTMfgpFKHF1UoWmUhO6X1LNOOG9OXQZDEA2Z6WduLR7znWETHforFX3UBUERYIlBUX0M7EVOCDIIErDHKo1BYZFBsGeNEABCWRWQ3PbmPLbHdAzU8tMO4ZOG6MeKezyuaTLGAhxzKVGAPvhDOB2QHV8v7m2Gvhiyu0pzCi3m0O3FOSgEahpDEq4AcHmwDGOIIavM7KhR5yDyJusI4nkLR28AS4Py8T3tHZrGbzYwEXlsdHsfE2ISBHDFG2OcMLeiyMkeL64Q3HZHCjjtOArgFJrPp==";

        /// <summary>
        /// Passphrase used to decrypt the pinned server certificates, so it must match the one that
        /// encrypted CertificateStorage.
        /// </summary>
        private const string GCertificateKey = "YOUR_CERTIFICATE_KEY";

        /// <summary>
        /// One passphrase for both EncryptApiKey and DecryptApiKey, so values round-trip.
        /// </summary>
        private const string GApiKey = "YOUR_API_KEY";

        private const string TokenAppSecretKeyPrivateKeyProduction = "YOUR_TOKEN_PRIVATE_KEY_PRODUCTION";

        private const string TokenAppSecretKeyPrivateKeySandbox = "YOUR_TOKEN_PRIVATE_KEY_SANDBOX";

        /// <summary>
        /// Chave Publica para Encriptar Senha
        /// </summary>
        public static string PasswordPublicKey =>
            !string.IsNullOrEmpty(DebugSettings.CustomPasswordPublicKey) ? DebugSettings.CustomPasswordPublicKey :
            Connection.IsProduction ? PasswordPublicKeyProduction : PasswordPublicKeySandbox;

        /// <summary>
        /// Chave de Criptografia de Certificado
        /// </summary>
        public static string CertificateKey => GCertificateKey;

        /// <summary>
        /// Chave de Criptografia de Api
        /// </summary>
        public static string ApiKey => GApiKey;

        /// <summary>
        /// Chave Privada para Descriptografar AppSecretKey do Token
        /// </summary>
        public static string TokenAppSecretKeyPrivateKey =>
            !string.IsNullOrEmpty(DebugSettings.CustomTokenAppSecretKeyPrivateKey) ? DebugSettings.CustomTokenAppSecretKeyPrivateKey :
            Connection.IsProduction ? TokenAppSecretKeyPrivateKeyProduction : TokenAppSecretKeyPrivateKeySandbox;
    }
}
