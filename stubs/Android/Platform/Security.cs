// Stands in for Mono.Android's Java.Security (+Spec), Javax.Crypto and Android.Security.Keystore:
// the device key store keeps, under its alias, the key its key generator makes (key bytes from .NET's
// Aes; a key that needs the user's authentication only once a screen lock is set, Device.Fingerprint),
// and a cipher accepts a key of its algorithm from that store. Nothing is encrypted: no cipher
// operation is called.
using System;
using System.Collections.Generic;
using Android.Runtime;

namespace Java.Security
{
    public interface IKey : IJavaObject, Java.IO.ISerializable
    {
    }

    public class GeneralSecurityException : Java.Lang.Exception
    {
        public GeneralSecurityException() { }

        public GeneralSecurityException(string message) : base(message) { }
    }

    public class KeyStoreException : GeneralSecurityException
    {
        public KeyStoreException(string message) : base(message) { }
    }

    public class NoSuchProviderException : GeneralSecurityException
    {
        public NoSuchProviderException(string message) : base(message) { }
    }

    public class NoSuchAlgorithmException : GeneralSecurityException
    {
        public NoSuchAlgorithmException(string message) : base(message) { }
    }

    public class UnrecoverableKeyException : GeneralSecurityException
    {
        public UnrecoverableKeyException(string message) : base(message) { }
    }

    public class KeyException : GeneralSecurityException
    {
        public KeyException(string message) : base(message) { }
    }

    public class InvalidKeyException : KeyException
    {
        public InvalidKeyException(string message) : base(message) { }
    }

    public class KeyStore : Java.Lang.Object
    {
        /// <summary>The device's keys by alias (a fresh install, Device.Reset, clears them).</summary>
        internal static readonly Dictionary<string, (string Algorithm, byte[] Encoded)> Entries = new Dictionary<string, (string, byte[])>();

        public interface ILoadStoreParameter : IJavaObject
        {
        }

        private bool mLoaded;

        private KeyStore(string type)
        {
            Type = type;
        }

        public string Type { get; }

        public static KeyStore GetInstance(string type)
        {
            // Any non-empty type is accepted here, where the platform KeyStore.getInstance throws
            // KeyStoreException for a type no provider offers.
            if (string.IsNullOrEmpty(type))
                throw new KeyStoreException("tipo de keystore vazio");
            return new KeyStore(type);
        }

        public void Load(ILoadStoreParameter param)
        {
            mLoaded = true;
        }

        private void CheckLoaded()
        {
            if (!mLoaded)
                throw new KeyStoreException("Uninitialized keystore");
        }

        public bool IsKeyEntry(string alias)
        {
            CheckLoaded();
            return Entries.ContainsKey(alias);
        }

        public IKey GetKey(string alias, char[] password)
        {
            CheckLoaded();
            return Entries.TryGetValue(alias, out var entry) ? new Javax.Crypto.SecretKey(entry.Algorithm, entry.Encoded) : null;
        }

        public void DeleteEntry(string alias)
        {
            CheckLoaded();
            Entries.Remove(alias);
        }
    }
}

namespace Java.Security.Spec
{
    public interface IAlgorithmParameterSpec : IJavaObject
    {
    }
}

namespace Javax.Crypto
{
    public interface ISecretKey : Java.Security.IKey
    {
    }

    /// <summary>A key the store made: its algorithm and bytes.</summary>
    internal sealed class SecretKey : Java.Lang.Object, ISecretKey
    {
        internal SecretKey(string algorithm, byte[] encoded)
        {
            Algorithm = algorithm;
            Encoded = encoded;
        }

        internal string Algorithm { get; }

        internal byte[] Encoded { get; }
    }

    public enum CipherMode
    {
        EncryptMode = 1,
        DecryptMode = 2,
        WrapMode = 3,
        UnwrapMode = 4
    }

    /// <summary>Knows its transformation; Init takes a key of the store whose algorithm the transformation names.</summary>
    public class Cipher : Java.Lang.Object
    {
        private Cipher(string transformation)
        {
            Algorithm = transformation;
        }

        public string Algorithm { get; }

        public static Cipher GetInstance(string transformation)
        {
            // Any non-empty transformation is accepted here, where the platform Cipher.getInstance
            // throws NoSuchAlgorithmException for one no provider supports.
            if (string.IsNullOrEmpty(transformation))
                throw new Java.Security.NoSuchAlgorithmException("transformação vazia");
            return new Cipher(transformation);
        }

        public void Init(CipherMode opmode, Java.Security.IKey key)
        {
            // Only the key is checked: the mode is ignored and no IV or cipher state is set up,
            // unlike the platform Cipher.init.
            if (!(key is SecretKey secret) || secret.Algorithm != Algorithm.Split('/')[0])
                throw new Java.Security.InvalidKeyException(key == null ? "chave nula" : "chave indisponível");
        }
    }

    /// <summary>Makes an AES key into the device key store ("AndroidKeyStore"), under the alias its spec names.</summary>
    public class KeyGenerator : Java.Lang.Object
    {
        private readonly string mAlgorithm;
        private Android.Security.Keystore.KeyGenParameterSpec mSpec;

        private KeyGenerator(string algorithm)
        {
            mAlgorithm = algorithm;
        }

        /// <summary>
        /// Without a provider this throws NoSuchProviderException, where the platform
        /// KeyGenerator.getInstance("AES") returns a generator from a default provider.
        /// </summary>
        public static KeyGenerator GetInstance(string algorithm) => GetInstance(algorithm, (string)null);

        public static KeyGenerator GetInstance(string algorithm, string provider)
        {
            if (provider != "AndroidKeyStore")
                throw new Java.Security.NoSuchProviderException("provedor de chaves indisponível");
            if (algorithm != "AES")
                throw new Java.Security.NoSuchAlgorithmException(algorithm);
            return new KeyGenerator(algorithm);
        }

        public void Init(Java.Security.Spec.IAlgorithmParameterSpec @params)
        {
            // A spec that is not a KeyGenParameterSpec is stored as null instead of throwing
            // InvalidAlgorithmParameterException as the Android key store does, and GenerateKey
            // then throws IllegalStateException.
            mSpec = @params as Android.Security.Keystore.KeyGenParameterSpec;
        }

        public ISecretKey GenerateKey()
        {
            // A key that needs the user's authentication can only be made once a screen lock is set.
            if (mSpec == null || (mSpec.IsUserAuthenticationRequired && !Android.Host.Device.Fingerprint))
                throw new Java.Lang.IllegalStateException("gerador de chaves indisponível");
            using (var aes = System.Security.Cryptography.Aes.Create())
            {
                Java.Security.KeyStore.Entries[mSpec.KeystoreAlias] = (mAlgorithm, aes.Key);
                return new SecretKey(mAlgorithm, aes.Key);
            }
        }
    }
}

namespace Android.Security.Keystore
{
    [Flags]
    public enum KeyStorePurpose
    {
        Encrypt = 1,
        Decrypt = 2,
        Sign = 4,
        Verify = 8
    }

    public sealed class KeyGenParameterSpec : Java.Lang.Object, Java.Security.Spec.IAlgorithmParameterSpec
    {
        private KeyGenParameterSpec(Builder builder)
        {
            KeystoreAlias = builder.Alias;
            Purposes = builder.Purposes;
            BlockModes = builder.BlockModesValue;
            EncryptionPaddings = builder.EncryptionPaddingsValue;
            IsUserAuthenticationRequired = builder.UserAuthenticationRequired;
        }

        public string KeystoreAlias { get; }
        public KeyStorePurpose Purposes { get; }
        public string[] BlockModes { get; }
        public string[] EncryptionPaddings { get; }
        public bool IsUserAuthenticationRequired { get; }

        public sealed class Builder : Java.Lang.Object
        {
            public Builder(string keystoreAlias, KeyStorePurpose purposes)
            {
                // Nothing is checked here, where the platform Builder throws NullPointerException
                // for a null alias and IllegalArgumentException for an empty one.
                Alias = keystoreAlias;
                Purposes = purposes;
            }

            internal string Alias { get; }
            internal KeyStorePurpose Purposes { get; }
            internal string[] BlockModesValue { get; private set; } = new string[0];
            internal string[] EncryptionPaddingsValue { get; private set; } = new string[0];
            internal bool UserAuthenticationRequired { get; private set; }

            public Builder SetBlockModes(params string[] blockModes)
            {
                BlockModesValue = blockModes ?? new string[0];
                return this;
            }

            public Builder SetEncryptionPaddings(params string[] paddings)
            {
                EncryptionPaddingsValue = paddings ?? new string[0];
                return this;
            }

            public Builder SetUserAuthenticationRequired(bool required)
            {
                UserAuthenticationRequired = required;
                return this;
            }

            public KeyGenParameterSpec Build() => new KeyGenParameterSpec(this);
        }
    }
}
