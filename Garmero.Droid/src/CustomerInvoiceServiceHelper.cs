/*
 * Handles invoice service actions. Delete asks for confirmation and calls the API only from the
 * dialog's delete button, Update posts the model at once, and OnActionSelected routes menu
 * actions. Both requests run behind a progress dialog and report a failure in a snackbar.
 */
using Android.App;
using Android.Content;

using Garmero.Droid.Components.SnackBar;
using System;
using Garmero.Core;

namespace Garmero.Droid
{
    public static class CustomerInvoiceServiceHelper
    {
        /// <summary>
        /// onDeleted takes no arguments and runs only after the server confirms the deletion,
        /// before the success snackbar.
        /// </summary>
        public static void Delete(this CustomerInvoiceServiceModel customerInvoiceServiceModel, Activity activity, Action onDeleted)
        {
            MaterialDialog materialDialog = MaterialDialogManager.Create(activity, Resource.String.wizard_customer_fiscal_service_delete, Resource.String.wizard_customer_fiscal_service_delete_text);
            materialDialog.SetPositiveButton(Resource.String.delete, async () => {
                GarmeroProgressDialog garmeroProgress = GarmeroProgressDialog.Create(activity);
                ApiGenericRequest request = await ApiCustomerInvoiceServiceActions.Delete(customerInvoiceServiceModel);
                DialogUtils.TryDismiss(garmeroProgress);

                if (request.ResponseRequest)
                {
                    onDeleted();
                    GarmeroSnackbar.Build(activity).WithText(Resource.String.wizard_customer_fiscal_successfully_deleted_service).Show();
                }
                else
                {
                    GarmeroSnackbar.Build(activity).WithText(request.ErrorMessage).Show();
                }
            });

            materialDialog.SetNegativeButton(Resource.String.fiscal_config_txt_btn_cancel);
        }

        /// <summary>
        /// Sends the model through the API's Post call; onUpdated receives the model returned by
        /// the server.
        /// </summary>
        public static async void Update(this CustomerInvoiceServiceModel customerInvoiceServiceModel, Activity activity, Action<CustomerInvoiceServiceModel> onUpdated)
        {
            GarmeroProgressDialog garmeroProgress = GarmeroProgressDialog.Create(activity);
            ApiGenericRequest request = await ApiCustomerInvoiceServiceActions.Post(customerInvoiceServiceModel);
            DialogUtils.TryDismiss(garmeroProgress);

            if (request.ResponseRequest)
            {
                onUpdated(ObjectUtils.Cast<CustomerInvoiceServiceModel>(request.ResponsePost));
            }
            else
            {
                // The failure snackbar has indefinite length and an OK action, so the error stays
                // on screen until it is dismissed.
                GarmeroSnackbar.Build(activity).WithText(request.ErrorMessage).WithActionText(Resource.String.ok).WithLength(GarmeroSnackbarLength.INDEFINITE).Show();
            }
        }

        /// <summary>
        /// Only DELETE is handled. After a delete, onUpdateNecessary is called with null because no
        /// model remains; other actions are ignored.
        /// </summary>
        internal static void OnActionSelected(Activity activity, CustomerInvoiceServiceModel serviceModel, CustomerInvoiceServiceActionsEnum actionsEnum, Action<CustomerInvoiceServiceModel> onUpdateNecessary)
        {
            if (actionsEnum == CustomerInvoiceServiceActionsEnum.DELETE)
            {
                serviceModel.Delete(activity, () => onUpdateNecessary(null));
            }
        }
    }
}
