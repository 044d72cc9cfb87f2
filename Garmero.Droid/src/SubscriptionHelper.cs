/*
 * Wraps subscription API calls so that each shows a progress dialog while the request runs and
 * reports failures to the user, leaving callers to handle only success. Get returns the
 * subscription model directly, or null after showing a snackbar. The two fiscal-config extensions
 * return nothing and hand their result to a callback.
 */
using System.Threading.Tasks;
using Android.App;
using Garmero.Core;
using Garmero.Droid.Components.SnackBar;

namespace Garmero.Droid
{
    public static class SubscriptionHelper
    {
        /// <summary>
        /// Returns null when the response holds no subscription model; the snackbar has already
        /// been shown, so callers need only check for null.
        /// </summary>
        public static async Task<SubscriptionModel> Get(Activity activity, string subscriptionId)
        {
            var progressDialog = GarmeroProgressDialog.Create(activity);

            var response = await ApiSubscriptionActions.Get(subscriptionId);

            progressDialog.Dismiss();

            if (response.GetResponse(out SubscriptionModel subscriptionModel))
            {
                return subscriptionModel;
            }

            GarmeroSnackbar.Show(activity, response);
            return null;
        }

        /// <summary>
        /// The callback fires only on success; on failure the error message goes to a toast and the
        /// callback is never invoked.
        /// </summary>
        public static async void GetFiscalConfig(this SubscriptionModel subscriptionModel, Activity activity,
            System.Action<SubscriptionFiscalConfigModel> onSuccess)
        {
            // With no fiscal config to fetch, the callback receives an empty model at once, with
            // no dialog and no request.
            if (!subscriptionModel.HasFiscalConfig)
            {
                onSuccess(new SubscriptionFiscalConfigModel());
                return;
            }

            var progressDialog = GarmeroProgressDialog.Create(activity);

            var response = await ApiSubscriptionActions.GetInvoiceSettings(subscriptionModel);

            progressDialog.Dismiss();

            if (response.ResponseRequest)
            {
                onSuccess(response.ResponseGet.Cast<SubscriptionFiscalConfigModel>());
            }
            else
            {
                CustomToast.Create(response.ErrorMessage);
            }
        }

        /// <summary>
        /// onSuccess runs only when the delete request succeeds; otherwise the API error message is
        /// shown as a toast.
        /// </summary>
        public static async void DeleteFiscalConfig(this SubscriptionModel subscriptionModel, Activity activity,
            System.Action onSuccess)
        {
            var progressDialog = GarmeroProgressDialog.Create(activity);

            var response = await ApiSubscriptionActions.DeleteInvoiceSettings(subscriptionModel);

            progressDialog.Dismiss();

            if (response.ResponseRequest)
            {
                onSuccess();
            }
            else
            {
                CustomToast.Create(response.ErrorMessage);
            }
        }
    }
}
