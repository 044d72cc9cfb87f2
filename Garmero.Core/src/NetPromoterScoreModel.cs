/*
 * Holds net promoter score data along with usage counts and referral details.
 */
namespace Garmero.Core
{
    public class NetPromoterScoreModel
    {
        public long Id { get; set; }
        public bool IsFirst { get; set; }
        public int EmailsCount { get; set; }
        public int SmsCount { get; set; }
        public int PhoneCallCount { get; set; }
        public int BankSlipSentByPostalServiceCount { get; set; }
        public int ReceivedOrConfirmedPaymentsCount { get; set; }
        public int HoursSaved { get; set; }
        public bool CanShowReferral { get; set; }
        public int PossibleCustomerAccountInvitationsCount { get; set; }
        public string ReferralIndicationUrl { get; set; }
        public decimal ReferralDiscountValue { get; set; }

        /// <summary>
        /// Sums the four sending channels, leaving received or confirmed payments out. For example,
        /// 10 emails, 3 SMS, 2 calls and 1 postal slip give 16.
        /// </summary>
        public int NotificationSentCount => EmailsCount + SmsCount + PhoneCallCount + BankSlipSentByPostalServiceCount;
    }
}
