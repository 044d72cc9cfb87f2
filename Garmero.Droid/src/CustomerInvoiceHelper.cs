/*
 * Wraps the customer-invoice API calls the screens need. Each request method shows a progress
 * dialog, awaits the API and dismisses the dialog, then either passes the cast response to a
 * callback or shows the error message in a snackbar. Update and Synchronize first ask for
 * confirmation and call the API only from the dialog's positive button; Cancel leaves its whole
 * flow to its dialog class. BuildPopupActions turns the invoice's allowed actions into popup
 * entries, and OnActionSelected routes a chosen action to cancel, synchronize or a file download.
 */
using Android.App;

using Garmero.Droid.Components.SnackBar;
using System;
using System.Collections.Generic;
using Garmero.Core;

namespace Garmero.Droid
{
    public static class CustomerInvoiceHelper
    {
        /// <summary>
        /// Only prepares the confirmation dialog; nothing is sent until the update button is
        /// tapped. onComplete then receives the invoice returned by the server, not the one passed
        /// in, followed by a success snackbar.
        /// </summary>
        public static void Update(this CustomerInvoiceModel customerInvoice, Activity activity, Boolean updatePaymentValue, Action<CustomerInvoiceModel> onComplete)
        {
            MaterialDialog materialDialog = MaterialDialogManager.Create(activity, Resource.String.invoice_update_dialog_title, Resource.String.invoice_update_dialog_description);
            materialDialog.SetPositiveButton(Resource.String.update, async () =>
            {
                GarmeroProgressDialog garmeroProgress = GarmeroProgressDialog.Create(activity);
                ApiGenericRequest request = await ApiCustomerInvoiceActions.Update(customerInvoice, updatePaymentValue);
                // Dismissed before the result is checked, so the dialog closes whether or not the
                // request succeeded.
                DialogUtils.TryDismiss(garmeroProgress);

                if (request.ResponseRequest)
                {
                    onComplete(ObjectUtils.Cast<CustomerInvoiceModel>(request.ResponsePost));
                    GarmeroSnackbar.Build(activity).WithText(Resource.String.invoice_update_success).Show();
                }
                else
                {
                    GarmeroSnackbar.Build(activity).WithText(request.ErrorMessage).Show();
                }
            });

            materialDialog.SetNegativeButton(Resource.String.fiscal_config_txt_btn_cancel);
        }

        /// <summary>
        /// async void, so callers cannot await it. The summary arrives only through onComplete,
        /// which is skipped on failure.
        /// </summary>
        public static async void GetUpdateSummary(Activity activity, CustomerInvoiceModel customerInvoiceModel, Action<CustomerInvoiceUpdateSummaryModel> onComplete)
        {
            GarmeroProgressDialog garmeroProgress = GarmeroProgressDialog.Create(activity);
            ApiGenericRequest request = await ApiCustomerInvoiceActions.GetUpdateSummary(customerInvoiceModel);
            DialogUtils.TryDismiss(garmeroProgress);

            if (request.ResponseRequest)
            {
                onComplete(ObjectUtils.Cast<CustomerInvoiceUpdateSummaryModel>(request.ResponsePost));
            }
            else
            {
                GarmeroSnackbar.Build(activity).WithText(request.ErrorMessage).Show();
            }
        }

        /// <summary>
        /// Same flow as GetUpdateSummary, but it sends a CreateInvoiceModel and returns a
        /// WizardInvoiceSummaryModel.
        /// </summary>
        public static async void GetSaveSummary(Activity activity, CreateInvoiceModel createInvoiceModel, Action<WizardInvoiceSummaryModel> onComplete)
        {
            GarmeroProgressDialog garmeroProgress = GarmeroProgressDialog.Create(activity);
            ApiGenericRequest request = await ApiCustomerInvoiceActions.GetSaveSummary(createInvoiceModel);
            DialogUtils.TryDismiss(garmeroProgress);

            if (request.ResponseRequest)
            {
                onComplete(ObjectUtils.Cast<WizardInvoiceSummaryModel>(request.ResponsePost));
            }
            else
            {
                GarmeroSnackbar.Build(activity).WithText(request.ErrorMessage).Show();
            }
        }

        /// <summary>
        /// Unlike the other loaders, this calls onCompleted on failure too, with null and before
        /// the snackbar, so callers must handle a null invoice.
        /// </summary>
        public static async void Get(Activity activity, String customerInvoiceId, Action<CustomerInvoiceModel> onCompleted)
        {
            GarmeroProgressDialog garmeroProgress = GarmeroProgressDialog.Create(activity);
            ApiGenericRequest request = await ApiCustomerInvoiceActions.Get(customerInvoiceId);
            DialogUtils.TryDismiss(garmeroProgress);

            if (request.ResponseRequest)
            {
                onCompleted(ObjectUtils.Cast<CustomerInvoiceModel>(request.ResponseGet));
            }
            else
            {
                onCompleted(null);
                GarmeroSnackbar.Build(activity).WithText(request.ErrorMessage).Show();
            }
        }

        /// <summary>
        /// Hands the invoice and onCancelled to CustomerInvoiceCancelDialog.Create and does nothing
        /// else.
        /// </summary>
        public static void Cancel(this CustomerInvoiceModel customerInvoice, Activity activity, Action<CustomerInvoiceModel> onCancelled)
        {
            CustomerInvoiceCancelDialog.Create(activity, customerInvoice, onCancelled);
        }

        /// <summary>
        /// Asks for confirmation before synchronizing. On success, onSynchronize gets the invoice
        /// returned by the server and a success snackbar follows; on failure only the error message
        /// is shown.
        /// </summary>
        public static void Synchronize(this CustomerInvoiceModel customerInvoice, Activity activity, Action<CustomerInvoiceModel> onSynchronize)
        {
            MaterialDialog materialDialog = MaterialDialogManager.Create(activity, Resource.String.customer_invoice_show_action_synchronize_title,
                                                                         Resource.String.customer_invoice_show_action_synchronize_desc);

            materialDialog.SetNegativeButton(Resource.String.confirmation_cancel);
            materialDialog.SetPositiveButton(Resource.String.customer_invoice_show_action_synchronize_confirm, async () =>
            {
                GarmeroProgressDialog garmeroProgress = GarmeroProgressDialog.Create(activity);
                ApiGenericRequest request = await ApiCustomerInvoiceActions.Synchronize(customerInvoice);
                DialogUtils.TryDismiss(garmeroProgress);

                if (request.ResponseRequest)
                {
                    CustomerInvoiceModel customerInvoiceModel = ObjectUtils.Cast<CustomerInvoiceModel>(request.ResponsePost);
                    onSynchronize(customerInvoiceModel);
                    GarmeroSnackbar.Build(activity).WithText(Resource.String.customer_invoice_show_action_synchronize_success).Show();
                }
                else
                {
                    GarmeroSnackbar.Build(activity).WithText(request.ErrorMessage).Show();
                }
            });
        }

        /// <summary>
        /// Returns null rather than an empty list when the invoice allows no actions, so callers
        /// must check for null. Otherwise the entries follow the order of BuildAllowedActions, one
        /// per action, each tied to this invoice and built from the shared prefix and the action
        /// value.
        /// </summary>
        public static List<PopupObject<CustomerInvoiceModel>> BuildPopupActions(this CustomerInvoiceModel customerInvoiceModel)
        {
            List<CustomerInvoiceActionsEnum> allowedActions = customerInvoiceModel.BuildAllowedActions();

            if (allowedActions.IsEmpty())
                return null;

            List<PopupObject<CustomerInvoiceModel>> result = new List<PopupObject<CustomerInvoiceModel>>();

            allowedActions.ForEach(@enum =>
            {
                result.Add(PopupObject<CustomerInvoiceModel>.Create(customerInvoiceModel, "customer_invoice_action_", @enum));
            });

            return result;
        }

        /// <summary>
        /// The download starts from the permission callback. The file name passed on is
        /// FileDownloadName plus the extension, so a name of "A123" becomes "A123.pdf".
        /// </summary>
        public static void DownloadInvoicePdf(BaseCompatActivity compatActivity, CustomerInvoiceModel customerInvoiceModel)
        {
            PermissionActivity.Create(ActionPermission.DOWNLOAD_INVOICE_PDF, AppPermission.WRITE_EXTERNAL_STORAGE, hasPermission =>
            {
                AndroidDownloadUtils.Download(compatActivity, customerInvoiceModel.PdfUrl, customerInvoiceModel.FileDownloadName + ".pdf");
            });
        }

        public static void DownloadInvoiceXml(BaseCompatActivity compatActivity, CustomerInvoiceModel customerInvoiceModel)
        {
            PermissionActivity.Create(ActionPermission.DOWNLOAD_INVOICE_XML, AppPermission.WRITE_EXTERNAL_STORAGE, hasPermission =>
            {
                AndroidDownloadUtils.Download(compatActivity, customerInvoiceModel.XmlUrl, customerInvoiceModel.FileDownloadName + ".xml");
            });
        }

        /// <summary>
        /// Routes a chosen menu action. CANCEL and SYNCHRONIZE pass onUpdateNecessary on as their
        /// completion callback, so it receives the updated invoice; the two downloads never call
        /// it, and any other value does nothing.
        /// </summary>
        internal static void OnActionSelected(BaseCompatActivity compatActivity, CustomerInvoiceModel invoiceModel, CustomerInvoiceActionsEnum actionsEnum, Action<CustomerInvoiceModel> onUpdateNecessary)
        {
            switch (actionsEnum)
            {
                case CustomerInvoiceActionsEnum.CANCEL:
                    {
                        invoiceModel.Cancel(compatActivity, onUpdateNecessary);
                        break;
                    }

                case CustomerInvoiceActionsEnum.SYNCHRONIZE:
                    {
                        invoiceModel.Synchronize(compatActivity, onUpdateNecessary);
                        break;
                    }

                case CustomerInvoiceActionsEnum.DOWNLOAD_PDF:
                    {
                        DownloadInvoicePdf(compatActivity, invoiceModel);
                        break;
                    }

                case CustomerInvoiceActionsEnum.DOWNLOAD_XML:
                    {
                        DownloadInvoiceXml(compatActivity, invoiceModel);
                        break;
                    }
            }

        }
    }
}
