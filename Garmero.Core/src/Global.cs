/*
 * App-wide constants for timeouts, lengths, paging, notification day offsets and API tokens. Units
 * are in the names: the video recording cap is 5000 ms, an app token code lives 30000 ms, and the
 * authorization code resend wait is 30 s.
 */
using System;

namespace Garmero.Core
{
    public static class Global
    {
        public const int VIDEO_DOCUMENT_RECORDING_MAX_MILLISECONDS = 5000;
        public const int TOKEN_APP_CODE_LIFE_IN_MILLIS_SECONDS = 30000;
        public const int MINUTES_NECESSARY_IN_BACKGROUND_TO_REQUEST_TOKEN_APP_USER_REAUTHENTICATION = 10;
        public const int SECONDS_TO_RESEND_AUTHORIZATION_CODE = 30;
        public const int CPF_LENGHT = 11;
        public static readonly int InvoiceCnaeLength = 7;
        public static readonly Decimal MaxIssTax = 6;
        public static readonly int pageSize = 15;
        public static readonly int intervalSearch = 750;
        public static readonly int GeneralAnalysisTime = 48;
        public static readonly int MfaCodeMaxLength = 6;
        /// <summary>
        /// Day offsets offered for reminders before and after the due date, each array in ascending
        /// order.
        /// </summary>
        public static readonly int[] BeforeOverdueNotificationDays = { 5, 10, 15, 30 };
        public static readonly int[] AfterOverdueNotificationDays = { 1, 7, 15, 30 };
        public const string MOBILE_API_TOKEN = "YOUR_MOBILE_API_TOKEN";
        public const string DEBUG_MOBILE_API_TOKEN = "YOUR_DEBUG_MOBILE_API_TOKEN";
        public const string COMMUNITY_ACCESS_TOKEN = "YOUR_COMMUNITY_ACCESS_TOKEN";
        public const string COMBATE_A_FRAUDE_API_TOKEN = "YOUR_COMBATE_A_FRAUDE_API_TOKEN";
    }
}
