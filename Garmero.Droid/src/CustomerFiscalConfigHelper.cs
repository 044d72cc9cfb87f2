/*
 * Loads the customer's fiscal configuration behind a progress dialog and hands the cast model to
 * onComplete. On a failed request onComplete is never called and only the error message appears in
 * a snackbar.
 */
using Android.App;
using Android.Content;

using Garmero.Droid.Components.SnackBar;
using System;
using Garmero.Core;

namespace Garmero.Droid
{
    public static class CustomerFiscalConfigHelper
    {
        public static async void Get(Activity activity, Action<CustomerFiscalConfigModel> onComplete)
        {
            GarmeroProgressDialog garmeroProgressDialog = GarmeroProgressDialog.Create(activity);
            ApiGenericRequest request = await ApiCustomerFiscalConfigActions.Get();
            // Dismissed before the result is checked, so the dialog closes on success and failure
            // alike.
            DialogUtils.TryDismiss(garmeroProgressDialog);

            if (request.ResponseRequest)
            {
                CustomerFiscalConfigModel response = ObjectUtils.Cast<CustomerFiscalConfigModel>(request.ResponseGet);
                onComplete(response);
            }
            else
            {
                GarmeroSnackbar.Build(activity).WithText(request.ErrorMessage).Show();
            }
        }
    }
}
