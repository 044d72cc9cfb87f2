using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.Graphics.Drawables;
using AndroidX.AppCompat.Graphics.Drawable;
using AndroidX.Core.Graphics.Drawable;
using Garmero.Core;
using Garmero.Core.Actions;
using Garmero.Core.HostActivities;
using Garmero.Droid.Components.Pagination.RecyclerViews;
using Garmero.Droid.Views.Checkout.Activities;
using Garmero.Droid.Views.CriticalAction.Activities;
using Garmero.Droid.Views.Fees.Declaration.Activities;
using Garmero.Droid.Views.FinancialBalance;
using Garmero.Droid.Views.FinancialBalance.Activities;
using Garmero.Droid.Views.Onboarding.Activities;
using Garmero.Droid.Views.OverdueCollection.Activities;
using Garmero.Droid.Views.Receivables.Activities;
using Garmero.Droid.Views.Subscriptions.Activities;
namespace Garmero.Droid.Views.Dashboard.Adapters
{
    public class AlertNotificationTypeAdapter : BaseDomainStatusAdapter<AlertNotificationType>
    {
        #region Garmero.Core.AlertNotificationType Methods

        protected override DomainStatusItem Bind(AlertNotificationType enumValue)
        {
            switch (enumValue)
            {
                case AlertNotificationType.Unknown:
                    return DomainStatusItem.Create(Resource.Drawable.menu_subscription_menu, ColorUtils.BLACK_54);
                case AlertNotificationType.BankSlipPaid:
                    return DomainStatusItem.Create(Resource.Drawable.bills_menu_icon_og, ColorUtils.BLACK_54);
                case AlertNotificationType.TransferSent:
                    return DomainStatusItem.Create(Resource.Drawable.transfer_menu_icon, ColorUtils.BLACK_54);
                case AlertNotificationType.TransferReceived:
                    return DomainStatusItem.Create(Resource.Drawable.checkout_transfer_icon, ColorUtils.BLACK_54);
                case AlertNotificationType.PixCreditReceived:
                    return DomainStatusItem.Create(Resource.Drawable.checkout_transfer_icon, ColorUtils.BLACK_54);
                case AlertNotificationType.PixCreditRefunded:
                    return DomainStatusItem.Create(Resource.Drawable.checkout_transfer_refund_icon, ColorUtils.BLACK_54);
                case AlertNotificationType.PixCreditReverted:
                    return DomainStatusItem.Create(Resource.Drawable.checkout_transfer_refund_icon, ColorUtils.BLACK_54);
                case AlertNotificationType.PixCreditPending:
                    return DomainStatusItem.Create(Resource.Drawable.banner_chargeback, ColorUtils.BLACK_54);
                case AlertNotificationType.PixDebitFailed:
                    return DomainStatusItem.Create(Resource.Drawable.banner_chargeback, ColorUtils.BLACK_54);
                case AlertNotificationType.CustomerPaid:
                    return DomainStatusItem.Create(Resource.Drawable.homenew_home_icon, ColorUtils.SUCCESS);
                case AlertNotificationType.PixDebitCancelled:
                    return DomainStatusItem.Create(Resource.Drawable.checkout_transfer_icon, ColorUtils.BLACK_54);
                case AlertNotificationType.SecurityTokenAuthorization:
                    return DomainStatusItem.Create(Resource.Drawable.icon_token_app, ColorUtils.BLACK_54);
                case AlertNotificationType.BankSlipRegistered:
                    return DomainStatusItem.Create(Resource.Drawable.menu_receivebybankslip_menu, ColorUtils.BLACK_54);
                case AlertNotificationType.MarkdownBankSlip:
                    return DomainStatusItem.Create(Resource.Drawable.menu_receivebybankslip_menu, ColorUtils.BLACK_54);
                case AlertNotificationType.NotificationPaymentCaution:
                    return DomainStatusItem.Create(Resource.Drawable.warning_icon, ColorUtils.BLACK_54);
                case AlertNotificationType.NotificationPaymentDangerous:
                    return DomainStatusItem.Create(Resource.Drawable.warning_icon, ColorUtils.BLACK_54);
                case AlertNotificationType.NotificationPaymentApproved:
                    return DomainStatusItem.Create(Resource.Drawable.warning_icon, ColorUtils.BLACK_54);
                case AlertNotificationType.MarkdownCreditCardCharge:
                    return DomainStatusItem.Create(Resource.Drawable.banner_background, ColorUtils.BLACK_54);
                case AlertNotificationType.ChargebackDispute:
                    return DomainStatusItem.Create(Resource.Drawable.banner_background, ColorUtils.BLACK_54);
                case AlertNotificationType.GarmeroCardUsed:
                    return DomainStatusItem.Create(Resource.Drawable.card_menu_icon_og, ColorUtils.BLACK_54);
                case AlertNotificationType.AccountTransferCanceled:
                    return DomainStatusItem.Create(Resource.Drawable.add_person_1, ColorUtils.BLACK_54);
                case AlertNotificationType.GarmeroCardPurchaseAddUpdateRequest:
                    return DomainStatusItem.Create(Resource.Drawable.add_person_1, ColorUtils.BLACK_54);
                case AlertNotificationType.GarmeroCardApproved:
                    return DomainStatusItem.Create(Resource.Drawable.alert_icon, ColorUtils.BLACK_54);
                case AlertNotificationType.GarmeroCardApprovedWithGarmeroCardPurchaseAddUpdateRequest:
                    return DomainStatusItem.Create(Resource.Drawable.alert_icon, ColorUtils.BLACK_54);
                case AlertNotificationType.GarmeroCardDenied:
                    return DomainStatusItem.Create(Resource.Drawable.alert_icon, ColorUtils.BLACK_54);
                case AlertNotificationType.NotificationGarmeroCardInvoice:
                    return DomainStatusItem.Create(Resource.Drawable.alert_icon, ColorUtils.BLACK_54);
                case AlertNotificationType.PaymentPersonReceivedPaymentSlip:
                    return DomainStatusItem.Create(Resource.Drawable.person_nfsemade, ColorUtils.BLACK_54);
                case AlertNotificationType.PaymentPersonPaymentSlipExpired:
                    return DomainStatusItem.Create(Resource.Drawable.person_nfsemade, ColorUtils.BLACK_54);
                case AlertNotificationType.PaymentPersonDebitCardPaymentConfirmed:
                    return DomainStatusItem.Create(Resource.Drawable.person_nfsemade, ColorUtils.BLACK_54);
                case AlertNotificationType.PaymentPersonDebitCardPaymentRefunded:
                    return DomainStatusItem.Create(Resource.Drawable.person_nfsemade, ColorUtils.BLACK_54);
                case AlertNotificationType.ContractCreated:
                    return DomainStatusItem.Create(Resource.Drawable.menu_subscription_menu, ColorUtils.BLACK_54);
                case AlertNotificationType.ContractCanceled:
                    return DomainStatusItem.Create(Resource.Drawable.menu_subscription_menu, ColorUtils.BLACK_54);
                case AlertNotificationType.ContractDeleted:
                    return DomainStatusItem.Create(Resource.Drawable.menu_subscription_menu, ColorUtils.BLACK_54);
                case AlertNotificationType.ContractChargePaid:
                    return DomainStatusItem.Create(Resource.Drawable.menu_subscription_menu, ColorUtils.BLACK_54);
                case AlertNotificationType.ContractChargeOverdue:
                    return DomainStatusItem.Create(Resource.Drawable.menu_subscription_menu, ColorUtils.BLACK_54);
                case AlertNotificationType.ContractChargeNotPaid:
                    return DomainStatusItem.Create(Resource.Drawable.menu_subscription_menu, ColorUtils.BLACK_54);
                case AlertNotificationType.ServiceTransferAffected:
                    return DomainStatusItem.Create(Resource.Drawable.menu_subscription_menu, ColorUtils.BLACK_54);
                case AlertNotificationType.NotificationGarmeroCardInvoiceOverdue:
                    return DomainStatusItem.Create(Resource.Drawable.menu_subscription_menu, ColorUtils.BLACK_54);
                case AlertNotificationType.BankSlipCancelAttempt:
                    return DomainStatusItem.Create(Resource.Drawable.menu_subscription_menu, ColorUtils.BLACK_54);
                case AlertNotificationType.BankSlipCancelSuccess:
                    return DomainStatusItem.Create(Resource.Drawable.menu_subscription_menu, ColorUtils.BLACK_54);
                case AlertNotificationType.ChargebackReceived:
                    return DomainStatusItem.Create(Resource.Drawable.menu_subscription_menu, ColorUtils.BLACK_54);
                case AlertNotificationType.PixScheduledTransferCancelAttempt:
                    return DomainStatusItem.Create(Resource.Drawable.menu_subscription_menu, ColorUtils.BLACK_54);
                case AlertNotificationType.ContractUpdated:
                    return DomainStatusItem.Create(Resource.Drawable.menu_subscription_menu, ColorUtils.BLACK_54);
                case AlertNotificationType.PaymentPixDebitCanceled:
                    return DomainStatusItem.Create(Resource.Drawable.pix_icon, ColorUtils.BLACK_54);
                case AlertNotificationType.PaymentPixRefund:
                    return DomainStatusItem.Create(Resource.Drawable.pix_icon, ColorUtils.BLACK_54);
                case AlertNotificationType.PaymentPixTransferFailed:
                    return DomainStatusItem.Create(Resource.Drawable.pix_icon, ColorUtils.BLACK_54);
                case AlertNotificationType.PaymentPixScheduled:
                    return DomainStatusItem.Create(Resource.Drawable.pix_icon, ColorUtils.BLACK_54);
                case AlertNotificationType.PaymentPixReceived:
                    return DomainStatusItem.Create(Resource.Drawable.pix_icon, ColorUtils.BLACK_54);
                case AlertNotificationType.PaymentPixRefunded:
                    return DomainStatusItem.Create(Resource.Drawable.pix_icon, ColorUtils.BLACK_54);
                case AlertNotificationType.PaymentPixDebitInvalidated:
                    return DomainStatusItem.Create(Resource.Drawable.payments_icon, ColorUtils.BLACK_54);
                default:
                    return null;
            }
        }

        #endregion
    }
}
