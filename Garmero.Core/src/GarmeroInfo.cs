namespace Garmero.Core
{
    /// <summary>
    /// Support contacts and help-centre pages shown in the app. The maker's own addresses and
    /// phone numbers are not known here, so they stay empty.
    /// </summary>
    public static class GarmeroInfo
    {
        public const string Phone = "";
        public const string PhoneSaoPaulo = "";
        public const string Email = "";

        public const string CommonQuestionsUrl = "";
        public const string SegundaViaUrl = "";
        public const string TermsOfUseUrl = "";
        public const string TaxesUrl = "";
        public const string AnticipationUrl = "";
        public const string AnticipationRequirementsUrl = "";
        public const string PaymentDunningRequirementsUrl = "";
        public const string PaymentAndTransferUrl = "";
        public const string PixHelpUrl = "";
        public const string CreateMeiHelpUrl = "";
        public const string CreditBureauHelpUrl = "";
    }
}
