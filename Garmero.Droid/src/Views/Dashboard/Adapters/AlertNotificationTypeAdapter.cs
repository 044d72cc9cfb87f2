/*
 * Maps each alert notification type to the icon and tint shown by the base domain-status adapter.
 * Many types share a drawable, and all but one use the same tint. Types with no case here produce
 * null.
 */
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.Graphics.Drawables;
using AndroidX.AppCompat.Graphics.Drawable;
using AndroidX.Core.Graphics.Drawable;
using Garmero.Core;
using Garmero.Core.Actions;
using Garmero.Droid.Components.Pagination.RecyclerViews;
namespace Garmero.Droid.Views.Dashboard.Adapters
{
    public class AlertNotificationTypeAdapter : BaseDomainStatusAdapter<AlertNotificationType>
    {
        #region Garmero.Core.AlertNotificationType Methods

        /// <summary>
        /// Called by the base adapter for each enum value it renders. The returned item pairs a
        /// drawable resource with a color.
        /// </summary>
        protected override DomainStatusItem Bind(AlertNotificationType enumValue)
        {
            switch (enumValue)
            {
                // NONE still gets an icon, the subscription icon that many contract and bank slip
                // cases below also use.
                case AlertNotificationType.NONE:
                    return DomainStatusItem.Create(Resource.Drawable.menu_subscription_menu, ColorUtils.BLACK_54);
                case AlertNotificationType.BANK_SLIP_PAID:
                    return DomainStatusItem.Create(Resource.Drawable.bills_menu_icon_og, ColorUtils.BLACK_54);
                case AlertNotificationType.TRANSFER_SENT:
                    return DomainStatusItem.Create(Resource.Drawable.transfer_menu_icon, ColorUtils.BLACK_54);
                // Received transfers and received Pix credits share the same checkout transfer
                // icon.
                case AlertNotificationType.TRANSFER_RECEIVED:
                    return DomainStatusItem.Create(Resource.Drawable.checkout_transfer_icon, ColorUtils.BLACK_54);
                case AlertNotificationType.PIX_CREDIT_RECEIVED:
                    return DomainStatusItem.Create(Resource.Drawable.checkout_transfer_icon, ColorUtils.BLACK_54);
                // Refunded and reverted Pix credits share the refund variant of the transfer icon.
                case AlertNotificationType.PIX_CREDIT_REFUNDED:
                    return DomainStatusItem.Create(Resource.Drawable.checkout_transfer_refund_icon, ColorUtils.BLACK_54);
                case AlertNotificationType.PIX_CREDIT_REVERTED:
                    return DomainStatusItem.Create(Resource.Drawable.checkout_transfer_refund_icon, ColorUtils.BLACK_54);
                // Pending Pix credit and failed Pix debit both use the chargeback banner drawable.
                case AlertNotificationType.PIX_CREDIT_PENDING:
                    return DomainStatusItem.Create(Resource.Drawable.banner_chargeback, ColorUtils.BLACK_54);
                case AlertNotificationType.PIX_DEBIT_FAILED:
                    return DomainStatusItem.Create(Resource.Drawable.banner_chargeback, ColorUtils.BLACK_54);
                // CUSTOMER_PAID is the only case tinted with SUCCESS; every other case uses
                // BLACK_54.
                case AlertNotificationType.CUSTOMER_PAID:
                    return DomainStatusItem.Create(Resource.Drawable.homenew_home_icon, ColorUtils.SUCCESS);
                // This spelling (CANCELLED) is a separate value from PAYMENT_PIX_DEBIT_CANCELED
                // further down. This one gets the transfer icon, while that one gets the Pix icon.
                case AlertNotificationType.PIX_DEBIT_CANCELLED:
                    return DomainStatusItem.Create(Resource.Drawable.checkout_transfer_icon, ColorUtils.BLACK_54);
                case AlertNotificationType.SECURITY_TOKEN_AUTHORIZATION:
                    return DomainStatusItem.Create(Resource.Drawable.icon_token_app, ColorUtils.BLACK_54);
                // Registration and markdown of a bank slip share the receive-by-bank-slip icon.
                case AlertNotificationType.BANK_SLIP_REGISTERED:
                    return DomainStatusItem.Create(Resource.Drawable.menu_receivebybankslip_menu, ColorUtils.BLACK_54);
                case AlertNotificationType.MARKDOWN_BANK_SLIP:
                    return DomainStatusItem.Create(Resource.Drawable.menu_receivebybankslip_menu, ColorUtils.BLACK_54);
                // All three payment risk notifications use the warning icon, including
                // NOTIFICATION_PAYMENT_APPROVED.
                case AlertNotificationType.NOTIFICATION_PAYMENT_CAUTION:
                    return DomainStatusItem.Create(Resource.Drawable.warning_icon, ColorUtils.BLACK_54);
                case AlertNotificationType.NOTIFICATION_PAYMENT_DANGEROUS:
                    return DomainStatusItem.Create(Resource.Drawable.warning_icon, ColorUtils.BLACK_54);
                case AlertNotificationType.NOTIFICATION_PAYMENT_APPROVED:
                    return DomainStatusItem.Create(Resource.Drawable.warning_icon, ColorUtils.BLACK_54);
                // Credit card charge markdown and chargeback dispute both use the banner
                // background drawable as their icon.
                case AlertNotificationType.MARKDOWN_CREDIT_CARD_CHARGE:
                    return DomainStatusItem.Create(Resource.Drawable.banner_background, ColorUtils.BLACK_54);
                case AlertNotificationType.CHARGEBACK_DISPUTE:
                    return DomainStatusItem.Create(Resource.Drawable.banner_background, ColorUtils.BLACK_54);
                case AlertNotificationType.GARMERO_CARD_USED:
                    return DomainStatusItem.Create(Resource.Drawable.card_menu_icon_og, ColorUtils.BLACK_54);
                // A cancelled account transfer and a card purchase update request share the
                // add-person icon.
                case AlertNotificationType.ACCOUNT_TRANSFER_CANCELED:
                    return DomainStatusItem.Create(Resource.Drawable.add_person_1, ColorUtils.BLACK_54);
                case AlertNotificationType.GARMERO_CARD_PURCHASE_ADD_UPDATE_REQUEST:
                    return DomainStatusItem.Create(Resource.Drawable.add_person_1, ColorUtils.BLACK_54);
                // Card approval (with or without a purchase update request), denial and invoice
                // notifications all use the alert icon. The overdue invoice case below does not.
                case AlertNotificationType.GARMERO_CARD_APPROVED:
                    return DomainStatusItem.Create(Resource.Drawable.alert_icon, ColorUtils.BLACK_54);
                case AlertNotificationType.GARMERO_CARD_APPROVED_WITH_GARMERO_CARD_PURCHASE_ADD_UPDATE_REQUEST:
                    return DomainStatusItem.Create(Resource.Drawable.alert_icon, ColorUtils.BLACK_54);
                case AlertNotificationType.GARMERO_CARD_DENIED:
                    return DomainStatusItem.Create(Resource.Drawable.alert_icon, ColorUtils.BLACK_54);
                case AlertNotificationType.NOTIFICATION_GARMERO_CARD_INVOICE:
                    return DomainStatusItem.Create(Resource.Drawable.alert_icon, ColorUtils.BLACK_54);
                // The four payment-person notifications, for slip received, slip expired, debit
                // confirmed and debit refunded, share one icon.
                case AlertNotificationType.PAYMENT_PERSON_RECEIVED_PAYMENT_SLIP:
                    return DomainStatusItem.Create(Resource.Drawable.person_nfsemade, ColorUtils.BLACK_54);
                case AlertNotificationType.PAYMENT_PERSON_PAYMENT_SLIP_EXPIRED:
                    return DomainStatusItem.Create(Resource.Drawable.person_nfsemade, ColorUtils.BLACK_54);
                case AlertNotificationType.PAYMENT_PERSON_DEBIT_CARD_PAYMENT_CONFIRMED:
                    return DomainStatusItem.Create(Resource.Drawable.person_nfsemade, ColorUtils.BLACK_54);
                case AlertNotificationType.PAYMENT_PERSON_DEBIT_CARD_PAYMENT_REFUNDED:
                    return DomainStatusItem.Create(Resource.Drawable.person_nfsemade, ColorUtils.BLACK_54);
                // From here through CONTRACT_UPDATED every case uses the subscription icon. That
                // includes non-contract types such as bank slip cancellation, chargeback received,
                // overdue card invoice and Pix schedule cancel attempts.
                case AlertNotificationType.CONTRACT_CREATED:
                    return DomainStatusItem.Create(Resource.Drawable.menu_subscription_menu, ColorUtils.BLACK_54);
                case AlertNotificationType.CONTRACT_CANCELED:
                    return DomainStatusItem.Create(Resource.Drawable.menu_subscription_menu, ColorUtils.BLACK_54);
                case AlertNotificationType.CONTRACT_DELETED:
                    return DomainStatusItem.Create(Resource.Drawable.menu_subscription_menu, ColorUtils.BLACK_54);
                case AlertNotificationType.CONTRACT_CHARGE_PAID:
                    return DomainStatusItem.Create(Resource.Drawable.menu_subscription_menu, ColorUtils.BLACK_54);
                case AlertNotificationType.CONTRACT_CHARGE_OVERDUE:
                    return DomainStatusItem.Create(Resource.Drawable.menu_subscription_menu, ColorUtils.BLACK_54);
                case AlertNotificationType.CONTRACT_CHARGE_NOT_PAID:
                    return DomainStatusItem.Create(Resource.Drawable.menu_subscription_menu, ColorUtils.BLACK_54);
                case AlertNotificationType.SERVICE_TRANSFER_AFFECTED:
                    return DomainStatusItem.Create(Resource.Drawable.menu_subscription_menu, ColorUtils.BLACK_54);
                case AlertNotificationType.NOTIFICATION_GARMERO_CARD_INVOICE_OVERDUE:
                    return DomainStatusItem.Create(Resource.Drawable.menu_subscription_menu, ColorUtils.BLACK_54);
                case AlertNotificationType.BANK_SLIP_CANCEL_ATTEMPT:
                    return DomainStatusItem.Create(Resource.Drawable.menu_subscription_menu, ColorUtils.BLACK_54);
                case AlertNotificationType.BANK_SLIP_CANCEL_SUCCESS:
                    return DomainStatusItem.Create(Resource.Drawable.menu_subscription_menu, ColorUtils.BLACK_54);
                case AlertNotificationType.CHARGEBACK_RECEIVED:
                    return DomainStatusItem.Create(Resource.Drawable.menu_subscription_menu, ColorUtils.BLACK_54);
                case AlertNotificationType.PIX_SCHEDULED_TRANSFER_CANCEL_ATTEMPT:
                    return DomainStatusItem.Create(Resource.Drawable.menu_subscription_menu, ColorUtils.BLACK_54);
                case AlertNotificationType.CONTRACT_UPDATED:
                    return DomainStatusItem.Create(Resource.Drawable.menu_subscription_menu, ColorUtils.BLACK_54);
                // The PAYMENT_PIX_* group uses the Pix icon, except the debit-invalidated case,
                // which uses the payments icon.
                case AlertNotificationType.PAYMENT_PIX_DEBIT_CANCELED:
                    return DomainStatusItem.Create(Resource.Drawable.pix_icon, ColorUtils.BLACK_54);
                case AlertNotificationType.PAYMENT_PIX_REFUND:
                    return DomainStatusItem.Create(Resource.Drawable.pix_icon, ColorUtils.BLACK_54);
                case AlertNotificationType.PAYMENT_PIX_TRANSFER_FAILED:
                    return DomainStatusItem.Create(Resource.Drawable.pix_icon, ColorUtils.BLACK_54);
                case AlertNotificationType.PAYMENT_PIX_SCHEDULED:
                    return DomainStatusItem.Create(Resource.Drawable.pix_icon, ColorUtils.BLACK_54);
                case AlertNotificationType.PAYMENT_PIX_RECEIVED:
                    return DomainStatusItem.Create(Resource.Drawable.pix_icon, ColorUtils.BLACK_54);
                case AlertNotificationType.PAYMENT_PIX_REFUNDED:
                    return DomainStatusItem.Create(Resource.Drawable.pix_icon, ColorUtils.BLACK_54);
                case AlertNotificationType.PAYMENT_PIX_DEBIT_INVALIDATED:
                    return DomainStatusItem.Create(Resource.Drawable.payments_icon, ColorUtils.BLACK_54);
                // An enum value without a case here yields null, so any new notification type
                // needs its own case to get an icon.
                default:
                    return null;
            }
        }

        #endregion
    }
}
