/*
 * Answers questions about the device network and decides whether to trust the server's TLS
 * certificate. ConnectionType and IsNetworkAvailable read the current connectivity state, and
 * OnConnectionStateChanged forwards later changes to a callback. ValidateCertificate has the
 * signature of a TLS certificate validation callback. In release production builds it also
 * requires the certificate to match one of two pinned certificates. The pinned certificates are
 * decrypted from CertificateStorage through CryptographyUtils on every validation.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using Garmero.Core.Managers;
using Xamarin.Essentials;

namespace Garmero.Core
{
    /// <summary>
    /// Utilitário de Rede
    /// </summary>
    public static class ConnectionUtils
    {
        /// <summary>
        /// Informa o tipo da conexão
        /// </summary>
        public static string ConnectionType
        {
            get
            {
                try
                {
                    var connectionType = Connectivity.ConnectionProfiles.ToList();

                    // With no profiles the result is "Unknown" instead of the first item of an
                    // empty list.
                    if (CollectionUtils.IsEmpty(connectionType))
                    {
                        return nameof(ConnectionProfile.Unknown);
                    }

                    // Wi-Fi wins even when other profiles come first, for example WiFi plus
                    // Cellular gives "WiFi".
                    if (connectionType.Contains(ConnectionProfile.WiFi))
                    {
                        return ConnectionProfile.WiFi.ToString();
                    }

                    return connectionType.First().ToString();
                }
                catch (Exception ex)
                {
                    ex.Alert(nameof(ConnectionUtils) + "." + nameof(ConnectionType));
                }

                // Any failure while reading the profiles is reported and then falls back to
                // "Unknown".
                return nameof(ConnectionProfile.Unknown);
            }
        }

        /// <summary>
        /// Indica se existe conexão com a internet
        /// </summary>
        public static bool IsNetworkAvailable()
        {
            // Every access level except None counts as available, including Local and
            // ConstrainedInternet.
            return Connectivity.NetworkAccess != NetworkAccess.None;
        }

        /// <summary>
        /// Ação que será tomada caso haja alteração na conexão da rede 
        /// </summary>
        /// <param name="onConnectionChangedAction">Ação que pegará o status da conexão por parâmetro</param>
        public static void OnConnectionStateChanged(Action<bool> onConnectionChangedAction)
        {
            // Each call adds another handler, and this class never removes one, so two calls mean
            // both callbacks run on every change.
            Connectivity.ConnectivityChanged += (sender, args) =>
            {
                onConnectionChangedAction(IsNetworkAvailable());
            };
        }

        /// <summary>
        /// Aplica a validação necessária no certificado gerado para o servidor da Garmero
        /// </summary>
        public static bool ValidateCertificate(object sender, X509Certificate certificate, X509Chain chain, SslPolicyErrors sslPolicyErrors)
        {
            // Outside release production, only the platform's own chain and name checks decide.
            if (!App.IsReleaseAndProduction)
            {
                return sslPolicyErrors == SslPolicyErrors.None;
            }

            if (sslPolicyErrors != SslPolicyErrors.None)
            {
                return false;
            }

            // Either certificate may match, so the server can present either of the two stored
            // certificates.
            if (CertificatesAreEqual(certificate, GetX509Certificate(CertificateStorage.Certificate2020)))
            {
                return true;
            }

            if (CertificatesAreEqual(certificate, GetX509Certificate(CertificateStorage.Certificate2021)))
            {
                return true;
            }

            return false;
        }

        private static bool CertificatesAreEqual(X509Certificate originCertificate, X509Certificate2 destCertificate)
        {
            if (originCertificate.IsNull())
            {
                return false;
            }

            if (destCertificate.IsNull())
            {
                return false;
            }

            // X509Certificate.Equals compares issuer and serial number. The thumbprint check below
            // then compares the hash of the whole certificate.
            if (!originCertificate.Equals(destCertificate))
            {
                return false;
            }

            if (originCertificate.Cast<X509Certificate2>().Thumbprint != destCertificate.Thumbprint)
            {
                return false;
            }

            return true;
        }

        private static X509Certificate2 GetX509Certificate(string encryptedCertificate)
        {
            // An empty stored value yields null, which CertificatesAreEqual treats as no match.
            if (string.IsNullOrEmpty(encryptedCertificate))
            {
                return null;
            }

            var certificate = CryptographyUtils.DecryptCertificate(encryptedCertificate);

            if (string.IsNullOrEmpty(certificate))
            {
                return null;
            }

            // The certificate is built from the UTF-8 bytes of the decrypted text.
            return new X509Certificate2(Encoding.UTF8.GetBytes(certificate));
        }
    }
}
