/*
 * Runs the per-campaign actions offered on the payment campaign screens. Remove, Restore, Disable
 * and Enable each open a confirmation dialog. Its positive button shows a full-screen loading
 * overlay and calls the API. On success it runs the caller's callback and shows a confirmation
 * snackbar; on failure it shows the request's error in a snackbar. Disable and Enable both go
 * through Toggle and share the same ToggleActive call. OnActionOptionSelected maps a popup choice
 * to one of these and passes OnUpdateNecessary as the completion callback. Share only builds text
 * and hands it to the system share sheet.
 */
using System;
using Android.App;
using Android.Content;
using Garmero.Core;
using Garmero.Core.Models.PaymentCampaign;
using Garmero.Core.Models.PaymentCampaign.Enums;
using Garmero.Droid.Components.SnackBar;

namespace Garmero.Droid.Views.PaymentCampaign.Detail
{
    public class PaymentCampaignHelper
    {
        private readonly Activity mActivity;

        /// <summary>
        /// Completion callback passed by OnActionOptionSelected to every server-changing action. It
        /// is invoked without a null check, so it has to be assigned before those actions can
        /// succeed.
        /// </summary>
        public Action OnUpdateNecessary;

        public PaymentCampaignHelper(Activity activity)
        {
            mActivity = activity;
        }

        public void Remove(PaymentCampaignDTO paymentCampaign, Action onRemoved)
        {
            var materialDialog = MaterialDialogManager.Create(mActivity, Resource.String.remove_payment_link, AndroidString.Get(Resource.String.the_link_x_will_be_removed, paymentCampaign.Name));
            // The network work runs only when the positive button is pressed. The negative button
            // just closes the dialog.
            materialDialog.SetPositiveButton(Resource.String.remove, async (sender, args) =>
            {
                var crossLoading = FullScreenCrossLoading.Create(mActivity, "Removendo link de pagamento");
                
                // Deletes through a generic request on the payment link endpoint, keyed by the
                // campaign's Id.
                var request = new ApiGenericRequest(ApiUrl.apiPaymentLink);
                await request.Delete(paymentCampaign.Id);

                if (request.ResponseRequest)
                {
                    // The caller's callback runs before the success snackbar. The overlay is
                    // dismissed only after either branch has finished.
                    onRemoved();
                    GarmeroSnackbar.Build(mActivity).WithText(Resource.String.link_successfully_removed).Show();
                }
                else
                {
                    GarmeroSnackbar.Show(mActivity, request);
                }
                
                crossLoading.Dismiss();
            });
            materialDialog.SetNegativeButton(Resource.String.give_up);
        }

        public void Restore(PaymentCampaignDTO paymentCampaign, Action onRestored)
        {
            var materialDialog = MaterialDialogManager.Create(mActivity, Resource.String.restore_payment_link, AndroidString.Get(Resource.String.this_link_x_will_be_restored, paymentCampaign.Name));
            // Follows the same pattern as Remove, but calls ApiCampaignActions.Restore with the
            // whole DTO.
            materialDialog.SetPositiveButton(Resource.String.restore, async (sender, args) =>
            {
                var crossLoading = FullScreenCrossLoading.Create(mActivity, "Restaurando link de pagamento");
                var request = await ApiCampaignActions.Restore(paymentCampaign);
                
                if (request.ResponseRequest)
                {
                    onRestored();
                    GarmeroSnackbar.Build(mActivity).WithText(Resource.String.link_successfully_restored).Show();
                }
                else
                {
                    GarmeroSnackbar.Show(mActivity, request);
                }
                
                crossLoading.Dismiss();
            });
            materialDialog.SetNegativeButton(Resource.String.give_up);
        }

        public void Disable(PaymentCampaignDTO paymentCampaign, Action onFinish)
        {
            var materialDialog = MaterialDialogManager.Create(mActivity, Resource.String.link_disable_title, AndroidString.Get(Resource.String.link_disable_message, paymentCampaign.Name));
            materialDialog.SetPositiveButton(Resource.String.disable, async (sender, args) =>
            {
                var crossLoading = FullScreenCrossLoading.Create(mActivity, "Desabilitando link de pagamento");
                // The dialog only decides the wording. Toggle makes the same call as Enable, so
                // the direction comes from ToggleActive and not from which method was used.
                await Toggle(paymentCampaign, onFinish);
                crossLoading.Dismiss();
            });
            materialDialog.SetNegativeButton(Resource.String.give_up);
        }

        public void Enable(PaymentCampaignDTO paymentCampaign, Action onFinish)
        {
            var materialDialog = MaterialDialogManager.Create(mActivity, Resource.String.link_enable_title, AndroidString.Get(Resource.String.link_enable_message, paymentCampaign.Name));
            materialDialog.SetPositiveButton(Resource.String.enable, async (sender, args) =>
            {
                var crossLoading = FullScreenCrossLoading.Create(mActivity, "Habilitando link de pagamento");
                await Toggle(paymentCampaign, onFinish);
                crossLoading.Dismiss();
            });
            materialDialog.SetNegativeButton(Resource.String.give_up);
        }

        private async System.Threading.Tasks.Task Toggle(PaymentCampaignDTO paymentCampaign, Action onFinish)
        {
            var request = await ApiCampaignActions.ToggleActive(paymentCampaign);

            if (request.ResponseRequest)
            {
                // Picks the message from paymentCampaign.Active, which ToggleActive sets from the server's answer.
                if (paymentCampaign.Active)
                {
                    GarmeroSnackbar.Build(mActivity).WithText(Resource.String.link_enable_toast).Show();
                }
                else
                {
                    GarmeroSnackbar.Build(mActivity).WithText(Resource.String.link_disable_toast).Show();
                }

                // The callback runs only after a successful toggle. A failed toggle shows the
                // error and leaves the caller unnotified.
                onFinish();
            }
            else
            {
                GarmeroSnackbar.Show(mActivity, request);
            }
        }

        public void OnActionOptionSelected(PopupObject<PaymentCampaignDTO> popupObject)
        {
            // Converts the popup's generic action value to PaymentCampaignAction and forwards it
            // together with the popup's model.
            var campaignAction = popupObject.EnumAction.Cast<PaymentCampaignAction>();
            OnActionOptionSelected(popupObject.Model, campaignAction);
        }
        
        public void OnActionOptionSelected(PaymentCampaignDTO paymentCampaign, PaymentCampaignAction campaignAction)
        {
            switch (campaignAction)
            {
                case PaymentCampaignAction.DISABLE:
                    Disable(paymentCampaign, OnUpdateNecessary);
                    break;

                case PaymentCampaignAction.ENABLE:
                    Enable(paymentCampaign, OnUpdateNecessary);
                    break;

                case PaymentCampaignAction.SHARE:
                    Share(paymentCampaign);
                    break;

                case PaymentCampaignAction.DELETE:
                    Remove(paymentCampaign, OnUpdateNecessary);
                    break;

                case PaymentCampaignAction.RESTORE:
                    Restore(paymentCampaign, OnUpdateNecessary);
                    break;

                default:
                    // Any action value without a case here throws instead of being ignored.
                    throw new ArgumentOutOfRangeException(nameof(campaignAction), campaignAction, null);
            }
        }

        public void Share(PaymentCampaignDTO paymentCampaign)
        {
            string shareText;
            // When the campaign has a value, the message includes it formatted with the currency
            // symbol. Otherwise it carries only the name and the URL.
            if (paymentCampaign.Value.HasValue)
            {
                shareText = AndroidString.Get(Resource.String.share_payment_campaign_message_with_value, paymentCampaign.Name, ValueFormat.FormatWithCurrencySymbol(paymentCampaign.Value.GetValueOrDefault()), paymentCampaign.Url);
            }
            else
            {
                shareText = AndroidString.Get(Resource.String.share_payment_campaign_message, paymentCampaign.Name, paymentCampaign.Url);
            }

            ShareIntent.ShareText(mActivity, AndroidString.Get(Resource.String.share_payment_campaign_title), shareText);
        }
    }
}
