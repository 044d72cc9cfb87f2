/*
 * Models an alert notification and sorts its type into categories for the UI. The model keeps the
 * raw AlertType string and maps it to AlertNotificationType through EnumUtils on each read of
 * TypeEnum, while the Title getter trims one trailing punctuation mark. The extension methods
 * answer yes/no questions about a type by checking whether it is in a list that is rebuilt on
 * every call, so adding a type to a category means editing the matching builder method. IsPix uses
 * the union of the address-key and transaction lists, so it stays in step with both.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Garmero.Core
{
    public class AlertNotificationModel
    {
        /// <summary>
        /// Backing store for Title; the setter keeps the text as given, and trimming happens only
        /// on read.
        /// </summary>
        private string _title;
        public long Id { get; set; }
        public long? ObjectId { get; set; }
        public string Description { get; set; }
        public bool Visualized { get; set; }

        public string AlertType { get; set; }

        public string Title
        {
            // Removes a single trailing '.' or ':' when present: "Cobrança paga." reads as
            // "Cobrança paga", and "Aviso::" reads as "Aviso:". Null and empty values are returned
            // unchanged.
            get
            {
                if (!string.IsNullOrEmpty(_title))
                    if (_title.EndsWith(".") || _title.EndsWith(":"))
                        return _title.Substring(0, _title.Length - 1);
                return _title;
            }
            set => _title = value;
        }

        public string Body { get; set; }
        public string LinkText { get; set; }
        public bool SuccessAlert { get; set; }
        public bool ErrorAlert { get; set; }
        public bool WarningAlert { get; set; }

        /// <summary>
        /// Parsed again from AlertType on every access, so changing AlertType changes this value
        /// too.
        /// </summary>
        public AlertNotificationType TypeEnum => EnumUtils.GetEnum<AlertNotificationType>(AlertType);
    }

    public static class AlertNotificationTypeMethods
    {
        /// <summary>
        /// Returns false when the type appears in the not-supported list for the current platform.
        /// </summary>
        public static bool IsSupported(this AlertNotificationType alertNotificationType)
        {
            // The seed array holds one default(AlertNotificationType) element, so the enum member
            // with value zero counts as unsupported on every platform.
            var notSupportedTypes = new AlertNotificationType[1];
            
            // Picks the iOS or Android list by App.Platform; both lists are empty, so only the
            // seed element can match.
            if (PlatformMethods.IsIOS(App.Platform))
                notSupportedTypes =
                    notSupportedTypes.Concat(NotSupportedForIosList()).ToArray();
            else
                notSupportedTypes = 
                    notSupportedTypes.Concat(NotSupportedForAndroidList()).ToArray();

            return !notSupportedTypes.Contains(alertNotificationType);
        }

        private static IEnumerable<AlertNotificationType> NotSupportedForIosList()
        {
            return new AlertNotificationType[] { };
        }
        
        private static IEnumerable<AlertNotificationType> NotSupportedForAndroidList()
        {
            return new AlertNotificationType[] { };
        }

        /// <summary>
        /// Returns false for the types listed in WithoutActionTypes and true for every other type.
        /// </summary>
        public static bool HasAction(this AlertNotificationType alertNotificationType)
        {
            var typesWithoutAction = WithoutActionTypes();

            return !typesWithoutAction.Contains(alertNotificationType);
        }

        /// <summary>
        /// Includes the generic AUTHORIZATION_DEVICE_UPDATE_REQUEST_APPROVED type, which is not
        /// among the three specific approved types that IsAuthorizationDeviceUpdateRequestApproved
        /// checks.
        /// </summary>
        private static List<AlertNotificationType> WithoutActionTypes()
        {
            return
                new List<AlertNotificationType>
                {
                    AlertNotificationType.DOCUMENTS_ANALYSIS_APPROVED, 
                    AlertNotificationType.COMMERCIAL_INFO_APPROVED, 
                    AlertNotificationType.BANK_ACCOUNT_INFO_APPROVED, 
                    AlertNotificationType.GENERAL_APPROVAL_APPROVED,
                    AlertNotificationType.AUTHORIZATION_DEVICE_UPDATE_REQUEST_APPROVED
                };
        }

        /// <summary>
        /// True for any of the 13 address-key types or the 6 transaction types, as combined by
        /// BuildPixTypes.
        /// </summary>
        public static bool IsPix(this AlertNotificationType notificationType)
        {
            return BuildPixTypes().Contains(notificationType);
        }

        public static bool IsPixAddressKey(this AlertNotificationType notificationType)
        {
            return BuildPixAddressKeyTypes().Contains(notificationType);  
        }

        public static bool IsPixTransaction(this AlertNotificationType notificationType)
        {
            return BuildPixTransactionTypes().Contains(notificationType);
        }
        
        /// <summary>
        /// Matches only the three approved transitions between SMS token and mobile-app token; the
        /// generic approved type returns false here.
        /// </summary>
        public static bool IsAuthorizationDeviceUpdateRequestApproved(this AlertNotificationType notificationType)
        {
            return new List<AlertNotificationType>
            {
                AlertNotificationType.AUTHORIZATION_DEVICE_UPDATE_REQUEST_SMS_TOKEN_TO_SMS_TOKEN_APPROVED,
                AlertNotificationType.AUTHORIZATION_DEVICE_UPDATE_REQUEST_SMS_TOKEN_TO_MOBILE_APP_TOKEN_APPROVED,
                AlertNotificationType.AUTHORIZATION_DEVICE_UPDATE_REQUEST_MOBILE_APP_TOKEN_TO_MOBILE_APP_TOKEN_APPROVED
            }.Contains(notificationType);
        }

        /// <summary>
        /// Same check as the approved method, but for the three rejected transitions.
        /// </summary>
        public static bool IsAuthorizationDeviceUpdateRequestRejected(this AlertNotificationType notificationType)
        {
            return new List<AlertNotificationType>
            {
                AlertNotificationType.AUTHORIZATION_DEVICE_UPDATE_REQUEST_SMS_TOKEN_TO_SMS_TOKEN_REJECTED,
                AlertNotificationType.AUTHORIZATION_DEVICE_UPDATE_REQUEST_SMS_TOKEN_TO_MOBILE_APP_TOKEN_REJECTED,
                AlertNotificationType.AUTHORIZATION_DEVICE_UPDATE_REQUEST_MOBILE_APP_TOKEN_TO_MOBILE_APP_TOKEN_REJECTED
            }.Contains(notificationType);
        }
        
        /// <summary>
        /// Adds the address-key list and then the transaction list; the order does not affect
        /// Contains.
        /// </summary>
        private static IEnumerable<AlertNotificationType> BuildPixTypes()
        {
            var pixTypes = new List<AlertNotificationType>();
            pixTypes.AddRange(BuildPixAddressKeyTypes());
            pixTypes.AddRange(BuildPixTransactionTypes());

            return pixTypes;
        }

        private static List<AlertNotificationType> BuildPixTransactionTypes()
        {
            return new List<AlertNotificationType>
            {
                AlertNotificationType.PIX_DEBIT_DONE,
                AlertNotificationType.PIX_DEBIT_REFUSED,
                AlertNotificationType.PIX_CREDIT_RECEIVED,
                AlertNotificationType.PIX_CREDIT_REFUND_DONE,
                AlertNotificationType.PIX_CREDIT_REFUND_REFUSED,
                AlertNotificationType.PIX_DEBIT_REFUND_RECEIVED
            };
        }

        private static List<AlertNotificationType> BuildPixAddressKeyTypes()
        {
            return new List<AlertNotificationType>
            {
                AlertNotificationType.PIX_CLAIM_DONE,
                AlertNotificationType.PIX_CLAIM_REQUEST_APPROVED,
                AlertNotificationType.PIX_CLAIM_REQUEST_REFUSED,
                AlertNotificationType.PIX_CLAIM_CANCELLED,
                AlertNotificationType.PIX_CLAIM_REQUESTED,
                AlertNotificationType.PIX_ADDRESS_KEY_ACTIVATED,
                AlertNotificationType.PIX_ADDRESS_KEY_ACTIVATE_REFUSED,
                AlertNotificationType.PIX_ADDRESS_KEY_DELETED,
                AlertNotificationType.PIX_ADDRESS_KEY_DELETE_REFUSED,
                AlertNotificationType.PIX_CLAIM_APPROVED,
                AlertNotificationType.PIX_CLAIM_APPROVAL_REFUSED,
                AlertNotificationType.PIX_CLAIM_CANCELLATION_SENT,
                AlertNotificationType.PIX_CLAIM_CANCELLATION_REFUSED
            };
        }
    }
}
