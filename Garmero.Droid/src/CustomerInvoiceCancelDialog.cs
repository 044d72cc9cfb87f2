/*
 * Asks the user to confirm cancelling a customer invoice, then requests the cancellation. Show
 * chooses between two dialogs. When the invoice is authorized but its municipality doesn't support
 * cancellation, it opens a warning whose confirm button stays off until a checkbox is ticked;
 * otherwise it opens a plain confirmation. Both confirm buttons run Cancel, which returns the
 * updated invoice or null after showing the error. onCancelled and the success snackbar run only
 * for a non-null result. Create builds the dialog and shows it in one call.
 */
using System;
using Android.App;
using Android.OS;
using AndroidX.AppCompat.Widget;
using Garmero.Core;
using Garmero.Core.Managers.Segment.Trackers;
using Garmero.Droid.Components.SnackBar;
using Garmero.Droid.Utils;
using System.Threading.Tasks;
using Android.Content;

namespace Garmero.Droid
{
	public class CustomerInvoiceCancelDialog
	{
		private readonly Activity mActivity;
		private readonly CustomerInvoiceModel mCustomerInvoiceModel;

		public CustomerInvoiceCancelDialog(Activity activity, CustomerInvoiceModel customerInvoiceModel)
		{
			mActivity = activity;
			mCustomerInvoiceModel = customerInvoiceModel;
		}

		public void Show(Action<CustomerInvoiceModel> onCancelled)
		{
			if (mCustomerInvoiceModel.StatusEnum.IsAuthorized() && !mCustomerInvoiceModel.MunicipalSupportsCancellation)
			{
				var dialog = MaterialDialogManager.Create(mActivity, Resource.String.customer_invoice_cancel_dialog_warning_title);
				dialog.SetView(Resource.Layout.view_dialog_warning);
				// The warning names the customer's city with its state code, or uses fixed text
				// when that value is null.
				dialog.FindViewById<Components.TextViews.CustomTextView>(Resource.Id.textViewContent).Text = AndroidString.Get(Resource.String.customer_invoice_cancel_dialog_warning_message, SharedCustomerInfo.CityNameWithStateCode ?? "sua cidade");
				var checkBox = dialog.FindViewById<AppCompatCheckBox>(Resource.Id.checkboxDialog);
				checkBox.SetTextColor(ColorUtils.BLACK_54);
				// Ticking the checkbox enables the confirm button, and unticking disables it
				// again.
				checkBox.CheckedChange += (s, args) => { dialog.TogglePositiveButtonEnabled(args.IsChecked); };

				dialog.SetNegativeButton(Resource.String.invoice_cancel_dialog_negative_button);
				dialog.SetPositiveButton(Resource.String.invoice_cancel_dialog_confirm_button, async () =>
				{
					var invoice = await Cancel();
					if (ObjectUtils.IsNotNull(invoice))
					{
						onCancelled(invoice);
						GarmeroSnackbar.Build(mActivity).WithText(Resource.String.invoice_cancel_success).Show(true);
					}
				});
				// The confirm button starts disabled, so the warning must be acknowledged before
				// cancelling.
				dialog.TogglePositiveButtonEnabled(false);
			}
			else
			{
				var dialog = MaterialDialogManager.Create(mActivity, Resource.String.invoice_cancel_dialog_title, Resource.String.invoice_cancel_dialog_message);
				dialog.SetNegativeButton(Resource.String.invoice_cancel_dialog_negative_button);
				dialog.SetPositiveButton(Resource.String.invoice_cancel_dialog_positive_button , async () =>
				{
					var invoice = await Cancel();
					if (ObjectUtils.IsNotNull(invoice))
					{
						onCancelled(invoice);
						GarmeroSnackbar.Build(mActivity).WithText(Resource.String.invoice_cancel_success).Show(true);
					}
				});
			}
		}
		
		/// <summary>
		/// The progress dialog is dismissed before the result is checked, so it closes on both
		/// success and failure. A failed request shows its error message here and returns null, and
		/// callers treat null as "nothing to report".
		/// </summary>
		private async Task<CustomerInvoiceModel> Cancel()
		{
			var garmeroProgress = GarmeroProgressDialog.Create(mActivity);
			var serviceInvoiceRequest = await ApiCustomerInvoiceActions.Cancel(mCustomerInvoiceModel);
			DialogUtils.TryDismiss(garmeroProgress);

			if (serviceInvoiceRequest.ResponseRequest)
			{
				return serviceInvoiceRequest.ResponsePost.Cast<CustomerInvoiceModel>();
			}

			GarmeroSnackbar.Build(mActivity).WithText(serviceInvoiceRequest.ErrorMessage).Show(true);
			return null;
		}

		internal static void Create(Activity activity, CustomerInvoiceModel customerInvoiceModel, Action<CustomerInvoiceModel> onCancelled)
		{
			new CustomerInvoiceCancelDialog(activity, customerInvoiceModel).Show(onCancelled);
		}
	}
}
