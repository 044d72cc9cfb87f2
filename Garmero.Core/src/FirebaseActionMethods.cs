/*
 * Sorts push notification actions, received as FirebaseActionEnum values, into feature groups and
 * decides whether the current app handles them. Support is computed on every call from shared user
 * settings. NONE is never supported, and card recharge and referral actions are dropped when those
 * features are off for the account. The platform check routes to an iOS list or an Android list,
 * and both return the same set. ExistsFirebaseAction checks a raw string against the enum names,
 * and the Is* group methods let handlers branch on the feature an action belongs to.
 */
using System.Collections.Generic;
using System.Linq;

namespace Garmero.Core
{
    public static class FirebaseActionMethods
    {
        /// <summary>
        /// Rebuilt on each read, so a change to the card or referral settings affects the next
        /// IsSupported call with no cache to reset. Reads
        /// UserSharedSettings.AccountConfig.GarmeroCardConfig, so that chain must be loaded first.
        /// </summary>
        private static List<FirebaseActionEnum> NotSupportedActions
        {
            get
            {
                var notSupportedActions = new List<FirebaseActionEnum>
                {
                    FirebaseActionEnum.NONE
                };

                if (UserSharedSettings.AccountConfig.GarmeroCardConfig.GarmeroCardDisabled)
                {
                    notSupportedActions.Add(FirebaseActionEnum.GARMERO_CARD_RECHARGE_DONE);
                }

                if (SharedUserConfig.CannotUseReferral)
                {
                    notSupportedActions.Add(FirebaseActionEnum.INVITED_FRIEND_FIRST_TRANSFER);
                    notSupportedActions.Add(FirebaseActionEnum.INVITED_FRIEND_REGISTERED);
                }

                return notSupportedActions;
            }
        }

        /// <summary>
        /// Both per-platform lists return NotSupportedActions, so IsSupported gives the same answer
        /// on iOS and Android. Giving one of them its own list is how the two platforms would
        /// diverge.
        /// </summary>
        private static List<FirebaseActionEnum> NotSupportedActionsForIos => NotSupportedActions;
        private static List<FirebaseActionEnum> NotSupportedActionsForAndroid => NotSupportedActions;

        /// <summary>
        /// Requires a non-null string that exactly matches an entry in the list from
        /// EnumUtils.GetListEnumString. The list is fetched even when action is null.
        /// </summary>
        public static bool ExistsFirebaseAction(string action)
        {
            var firebaseActionEnumStringList = EnumUtils.GetListEnumString<FirebaseActionEnum>();
            return ObjectUtils.IsNotNull(action) && firebaseActionEnumStringList.Contains(action);
        }

        /// <summary>
        /// Any platform that is not iOS, including an unrecognised value, falls through to the
        /// Android list.
        /// </summary>
        public static bool IsSupported(this FirebaseActionEnum action)
        {
            if (PlatformMethods.IsIOS(App.Platform))
            {
                return !NotSupportedActionsForIos.Contains(action);
            }

            return !NotSupportedActionsForAndroid.Contains(action);
        }

        public static bool IsAnticipation(this FirebaseActionEnum action)
        {
            return action == FirebaseActionEnum.ANTICIPATION_APPROVED
                   || action == FirebaseActionEnum.ANTICIPATION_CREDITED
                   || action == FirebaseActionEnum.ANTICIPATION_DENIED
                   || action == FirebaseActionEnum.ANTICIPATION_CONTRACT_DISAGREED;
        }

        public static bool IsCommercialInformation(this FirebaseActionEnum action)
        {
            return action == FirebaseActionEnum.COMMERCIAL_INFORMATION_APPROVED
                            || action == FirebaseActionEnum.COMMERCIAL_INFORMATION_DENIED
                            || action == FirebaseActionEnum.COMMERCIAL_INFO_NOT_SENT;
        }

        public static bool IsBankAccountInformation(this FirebaseActionEnum action)
        {
            return action == FirebaseActionEnum.BANK_ACCOUNT_APPROVED
                            || action == FirebaseActionEnum.BANK_ACCOUNT_REJECTED;
        }

        public static bool IsDocumentAnalysis(this FirebaseActionEnum action)
        {
            return action == FirebaseActionEnum.DOCUMENT_ANALYSIS_APPROVED
                            || action == FirebaseActionEnum.DOCUMENT_ANALYSIS_REJECTED
                            || action == FirebaseActionEnum.DOCUMENTS_NOT_SENT
                            || action == FirebaseActionEnum.DOCUMENTS_NECESSARY_TO_ANALYSIS_BEGIN;
        }

        public static bool IsReferral(this FirebaseActionEnum action)
        {
            return action == FirebaseActionEnum.INVITED_FRIEND_FIRST_TRANSFER
                    || action == FirebaseActionEnum.INVITED_FRIEND_REGISTERED;
        }

        /// <summary>
        /// True for any of the three approved source-to-target token combinations. The rejected
        /// ones are in IsAuthorizationDeviceUpdateRequestRejected, and the two sets share no
        /// member, so an action matches at most one of these methods.
        /// </summary>
        public static bool IsAuthorizationDeviceUpdateRequestApproved(this FirebaseActionEnum action)
        {
            switch (action)
            {
                case FirebaseActionEnum.AUTHORIZATION_DEVICE_UPDATE_REQUEST_SMS_TOKEN_TO_MOBILE_APP_TOKEN_APPROVED:
                case FirebaseActionEnum.AUTHORIZATION_DEVICE_UPDATE_REQUEST_MOBILE_APP_TOKEN_TO_MOBILE_APP_TOKEN_APPROVED:
                case FirebaseActionEnum.AUTHORIZATION_DEVICE_UPDATE_REQUEST_SMS_TOKEN_TO_SMS_TOKEN_APPROVED:
                    return true;
                default:
                    return false;
            }
        }

        public static bool IsAuthorizationDeviceUpdateRequestRejected(this FirebaseActionEnum action)
        {
            switch (action)
            {
                case FirebaseActionEnum.AUTHORIZATION_DEVICE_UPDATE_REQUEST_SMS_TOKEN_TO_MOBILE_APP_TOKEN_REJECTED:
                case FirebaseActionEnum.AUTHORIZATION_DEVICE_UPDATE_REQUEST_MOBILE_APP_TOKEN_TO_MOBILE_APP_TOKEN_REJECTED:
                case FirebaseActionEnum.AUTHORIZATION_DEVICE_UPDATE_REQUEST_SMS_TOKEN_TO_SMS_TOKEN_REJECTED:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Builds the four card transaction actions on each call. GARMERO_CARD_RECHARGE_DONE is not
        /// among them, so it is not classed as a transaction here.
        /// </summary>
        public static bool IsGarmeroCardTransaction(this FirebaseActionEnum actionEnum)
        {
            var garmeroCardActionsList = new List<FirebaseActionEnum>
            {
                FirebaseActionEnum.GARMERO_CARD_TRANSACTION_REFUND,
                FirebaseActionEnum.GARMERO_CARD_TRANSACTION_WITHDRAWAL_DEBIT,
                FirebaseActionEnum.GARMERO_CARD_TRANSACTION_PURCHASE_DEBIT,
                FirebaseActionEnum.GARMERO_CARD_TRANSACTION_REFUND_CANCELLED
            };

            return garmeroCardActionsList.Contains(actionEnum);
        }

        /// <summary>
        /// IsPixAddressKey covers key and claim events, and IsPixTransaction covers money
        /// movements. Their lists share no member, so a Pix action matches at most one of them.
        /// </summary>
        public static bool IsPixAddressKey(this FirebaseActionEnum actionEnum)
        {
            return BuildPixAddressKeyActions().Contains(actionEnum);
        }

        public static bool IsPixTransaction(this FirebaseActionEnum notificationType)
        {
            return BuildPixTransactionActions().Contains(notificationType);
        }

        /// <summary>
        /// Critical actions are those awaiting authorization, expired ones, and transfers that were
        /// not authorized, whether deferred or not.
        /// </summary>
        public static bool IsCriticalAction(this FirebaseActionEnum actionEnum)
        {
            return BuildCriticalActions().Contains(actionEnum);
        }

        /// <summary>
        /// The private Build* lists are created new on each call, so a caller that changes one
        /// cannot affect later checks.
        /// </summary>
        private static List<FirebaseActionEnum> BuildCriticalActions()
        {
            return new List<FirebaseActionEnum>
            {
                FirebaseActionEnum.CRITICAL_ACTIONS_AWAITING_AUTHORIZATION,
                FirebaseActionEnum.DEFERRED_NOT_AUTHORIZED_TRANSFER,
                FirebaseActionEnum.NOT_AUTHORIZED_TRANSFER,
                FirebaseActionEnum.EXPIRED_CRITICAL_ACTION
            };
        }

        private static List<FirebaseActionEnum> BuildPixTransactionActions()
        {
            return new List<FirebaseActionEnum>
            {
                FirebaseActionEnum.PIX_DEBIT_DONE,
                FirebaseActionEnum.PIX_DEBIT_REFUSED,
                FirebaseActionEnum.PIX_CREDIT_RECEIVED,
                FirebaseActionEnum.PIX_CREDIT_REFUND_DONE,
                FirebaseActionEnum.PIX_CREDIT_REFUND_REFUSED,
                FirebaseActionEnum.PIX_DEBIT_REFUND_RECEIVED
            };
        }

        private static List<FirebaseActionEnum> BuildPixAddressKeyActions()
        {
            return new List<FirebaseActionEnum>
            {
                FirebaseActionEnum.PIX_CLAIM_REQUESTED,
                FirebaseActionEnum.PIX_CLAIM_REQUEST_REFUSED,
                FirebaseActionEnum.PIX_CLAIM_CANCELLED,
                FirebaseActionEnum.PIX_CLAIM_DONE,
                FirebaseActionEnum.PIX_ADDRESS_KEY_ACTIVATED,
                FirebaseActionEnum.PIX_ADDRESS_KEY_ACTIVATE_REFUSED,
                FirebaseActionEnum.PIX_ADDRESS_KEY_DELETED,
                FirebaseActionEnum.PIX_ADDRESS_KEY_DELETE_REFUSED,
                FirebaseActionEnum.PIX_CLAIM_APPROVED,
                FirebaseActionEnum.PIX_CLAIM_APPROVAL_REFUSED,
                FirebaseActionEnum.PIX_CLAIM_CANCELLATION_SENT,
                FirebaseActionEnum.PIX_CLAIM_CANCELLATION_REFUSED,
                FirebaseActionEnum.PIX_CLAIM_REQUEST_APPROVED
            };
        }
    }
}
