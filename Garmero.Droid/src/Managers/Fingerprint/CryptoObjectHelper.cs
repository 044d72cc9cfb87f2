/*
 * Keeps one AES/CBC/PKCS7Padding key under a fixed alias in the Android Keystore and wraps a
 * cipher set up with it in a CryptoObject for fingerprint authentication. BuildCryptoObject first
 * asks IsCurrentPrivateKeyValid, which opens its own keystore instance and deletes entries that
 * fail. If the check still fails, BuildCryptoObject deletes the entry once more. CreateCipher then
 * generates the key when it is absent and initialises the cipher, deleting and regenerating the
 * key once before giving up.
 */
using System;
using Android.Security.Keystore;
using AndroidX.Core.Hardware.Fingerprint;
using Garmero.Core.Managers;
using Javax.Crypto;
using Java.Security;
using Java.Security.Spec;

namespace Garmero.Droid.Managers.Fingerprint
{
    public class CryptoObjectHelper
    {
        const string KEY_NAME = "v3w9pJLQF4ZVPZL6fhDmyr95hA7C9M";
        const string KEYSTORE_NAME = "AndroidKeyStore";
        const string KEY_ALGORITHM = "AES";
        const string BLOCK_MODE = "CBC";
        const string ENCRYPTION_PADDING = "PKCS7Padding";
        const string TRANSFORMATION = KEY_ALGORITHM + "/" + BLOCK_MODE + "/" + ENCRYPTION_PADDING;

        private readonly KeyStore mKeystore;

        public CryptoObjectHelper()
        {
            // AndroidKeyStore needs no stream or password, so Load takes null.
            mKeystore = KeyStore.GetInstance(KEYSTORE_NAME);
            mKeystore.Load(null);
        }

        public FingerprintManagerCompat.CryptoObject BuildCryptoObject()
        {
            if (!IsCurrentPrivateKeyValid()) 
            {
                mKeystore.DeleteEntry(KEY_NAME);
            }
            return new FingerprintManagerCompat.CryptoObject(CreateCipher(true));
        }

        /// <summary>
        /// retry limits the recursion to two attempts. A failed Init deletes the key, the second
        /// call regenerates it, and a second failure throws.
        /// </summary>
        private Cipher CreateCipher(bool retry)
        {
            if (!mKeystore.IsKeyEntry(KEY_NAME))
            {
                CreateKey();
            }
            using (var key = mKeystore.GetKey(KEY_NAME, null))
            {
                var cipher = Cipher.GetInstance(TRANSFORMATION);
                try
                {
                    cipher.Init(CipherMode.WrapMode, key);
                }
                catch (Exception)
                {
                    mKeystore.DeleteEntry(KEY_NAME);
                    if (retry)
                    {
                        return CreateCipher(false);
                    }
                    else
                    {
                        throw new Exception("Could not create the cipher for fingerprint authentication.");
                    }
                }
                return cipher;
            }
        }

        /// <summary>
        /// Example: if Init throws InvalidKeyException, the entry is deleted and the recursive call
        /// with retry false finds no key and returns true. A missing key also counts as valid,
        /// since CreateCipher will generate one. Any other exception returns false.
        /// </summary>
        public static bool IsCurrentPrivateKeyValid(bool retry = true)
        {
            var keystore = KeyStore.GetInstance(KEYSTORE_NAME);
            keystore.Load(null);

            try
            {
                if (!keystore.IsKeyEntry(KEY_NAME)) return true;
                using (var key = keystore.GetKey(KEY_NAME, null))
                {
                    var cipher = Cipher.GetInstance(TRANSFORMATION);
                    cipher.Init(CipherMode.WrapMode, key);
                    return true;
                }
            }
            catch (UnrecoverableKeyException)
            {
                if (retry)
                {
                    try
                    {
                        keystore.DeleteEntry(KEY_NAME);
                    }
                    catch (Exception e)
                    {
                        // A failed delete is only reported. The recheck then runs against the same
                        // entry and returns false if it fails again.
                        MobileAlertManager.Alert($"{nameof(UnrecoverableKeyException)}.{nameof(IsCurrentPrivateKeyValid)}", 
                            $"{nameof(UnrecoverableKeyException)} - Falha ao deletar key " + e.Message);
                    }
                    return IsCurrentPrivateKeyValid(false);
                }
                return false;
            }
            catch (InvalidKeyException)
            {
                if (retry)
                {
                    try
                    {
                        keystore.DeleteEntry(KEY_NAME);
                    }
                    catch (Exception e)
                    {
                        MobileAlertManager.Alert($"{nameof(UnrecoverableKeyException)}.{nameof(IsCurrentPrivateKeyValid)}",
                            $"{nameof(InvalidKeyException)} - Falha ao deletar key " + e.Message);
                    }
                    return IsCurrentPrivateKeyValid(false);
                }
                return false;
            }
            catch (Exception)
            {
                return false;
            }
        }

        private void CreateKey()
        {
            var keyGenerator = KeyGenerator.GetInstance(KEY_ALGORITHM, KEYSTORE_NAME);
            // SetUserAuthenticationRequired makes the key usable only after user authentication,
            // such as the fingerprint check this cipher is passed to.
            using (var keyGenParameterSpec = new KeyGenParameterSpec.Builder(KEY_NAME,
                KeyStorePurpose.Encrypt | KeyStorePurpose.Decrypt)
                .SetBlockModes(BLOCK_MODE)
                .SetEncryptionPaddings(ENCRYPTION_PADDING)
                .SetUserAuthenticationRequired(true)
                .Build())
            {
                keyGenerator.Init(keyGenParameterSpec);
                keyGenerator.GenerateKey();
            }
        }
    }
}
