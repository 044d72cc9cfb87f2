using Android.OS;
using Garmero.Core;
using Garmero.Core.Models.CriticalAction.Authorization;
using Garmero.Core.Models.Payment;
using Garmero.Droid.Views.AccountConfiguration.CriticalAction.Authorization.Activities;

namespace Garmero.Droid.Views.Payment.Activity
{
    /// <summary>
    /// Authorizes a Pix refund of a charge when the device is not the secure one. The refund
    /// request arrives in the intent; once the code is validated the refund is done and the caller
    /// gets an Ok result.
    /// </summary>
    [global::Android.App.Activity]
    public class PaymentSynchronousAuthorizationActivity : BaseSynchronousAuthorizationActivity
    {
        protected override string BodyPrefix => "Para estornar a cobrança";

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            SetToolbarTitle("Estorno via Pix");
        }

        protected override SynchronousCriticalAction GetSynchronousCriticalAction()
        {
            if (CriticalActionType == CriticalActionType.PIX_REFUND_CREDIT) return IntentUtils.GetModel<PixRefundRequest>(Intent);

            return null;
        }

        protected override void OnCodeValidated(ApiGenericRequest apiGenericRequest)
        {
            // The lists and the open charge are refreshed as the inline (secure device) path does.
            GarmeroMainThread.InvokeOnMainThreadAsync(async () =>
            {
                PaymentViewActivity.RefleshPaymentIfOpened();
                await PaymentHelper.UpdateSubscriptionActivityIfOpened();
            });

            ActivityUtils.SetResultOk(this);
            OnBackPressed();
        }

        protected override void OnDeviceBlocked()
        {
            ActivityUtils.SetResult(this, global::Android.App.Result.Canceled, null);
            OnBackPressed();
        }
    }
}
