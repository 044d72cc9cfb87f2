namespace Garmero.Core
{
    /// <summary>
    /// Encrypted certificates of the production server, pinned by ConnectionUtils.ValidateCertificate.
    /// They are not known here and stay empty, so pinning refuses the connection.
    /// </summary>
    public static class CertificateStorage
    {
        public static string Certificate2020 = "";
        public static string Certificate2021 = "";
    }
}
