// Stands in for Mono.Android's Java.Security (+Spec), Javax.Crypto and Android.Security.Keystore:
// a key store that holds no key, a key generator whose provider is unavailable, and a cipher that
// refuses any key it is given. No secret is ever made or used.
using System;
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

        /// <summary>The store is always empty.</summary>
        public bool IsKeyEntry(string alias)
        {
            CheckLoaded();
            return false;
        }

        public IKey GetKey(string alias, char[] password)
        {
            CheckLoaded();
            return null;
        }

        public void DeleteEntry(string alias)
        {
            CheckLoaded();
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

    public enum CipherMode
    {
        EncryptMode = 1,
        DecryptMode = 2,
        WrapMode = 3,
        UnwrapMode = 4
    }

    /// <summary>Knows its transformation; Init refuses every key, since no key can exist here.</summary>
    public class Cipher : Java.Lang.Object
    {
        private Cipher(string transformation)
        {
            Algorithm = transformation;
        }

        public string Algorithm { get; }

        public static Cipher GetInstance(string transformation)
        {
            if (string.IsNullOrEmpty(transformation))
                throw new Java.Security.NoSuchAlgorithmException("transformação vazia");
            return new Cipher(transformation);
        }

        public void Init(CipherMode opmode, Java.Security.IKey key)
        {
            throw new Java.Security.InvalidKeyException(key == null ? "chave nula" : "chave indisponível");
        }
    }

    /// <summary>Key generation needs the device key store, which is unavailable.</summary>
    public class KeyGenerator : Java.Lang.Object
    {
        private KeyGenerator() { }

        public static KeyGenerator GetInstance(string algorithm) => GetInstance(algorithm, (string)null);

        public static KeyGenerator GetInstance(string algorithm, string provider)
        {
            throw new Java.Security.NoSuchProviderException("provedor de chaves indisponível");
        }

        public void Init(Java.Security.Spec.IAlgorithmParameterSpec @params)
        {
        }

        public ISecretKey GenerateKey()
        {
            throw new Java.Lang.IllegalStateException("gerador de chaves indisponível");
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
