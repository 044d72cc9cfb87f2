/*
 * Shows the transfer summary passed in the intent (amount, destination bank account, fee and
 * estimated credit days) and, when the user confirms, posts the transfer, runs its critical-action
 * authorization and closes both the request and summary screens. OnCreate must fill value and
 * bankAccountInfo before RequestTransfer can send them. Back and home both leave through
 * CloseActivityToRight.
 */
using System.Linq;
using System.Threading.Tasks;
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Widget;
using Garmero.Core;
using Garmero.Core.Managers;
using Garmero.Droid.Components.SnackBar;
using Garmero.Droid.Utils;
using Garmero.Droid.Utils.Views;
using Garmero.Droid.Views.Transfer.Managers;
using Garmero.Core.Models.AccountConfiguration.Information.BankAccount;

namespace Garmero.Droid.Views.Transfer
{
	[Activity(ScreenOrientation = ScreenOrientation.Unspecified, Theme = "@style/MyTheme.NoWindowTranslucentStatus")]
	public class TransferRequestSummaryActivity : BaseCompatActivity
	{
		private LinearLayout estimatedDaysReasonLayout;
		private LinearLayout feeLayout;
		private Button btnRequest;
		/// <summary>
		/// Filled from intent extras in OnCreate; value is 0 when the extra is missing, and both
		/// are read again by RequestTransfer.
		/// </summary>
		private decimal value;
		private BankAccountInfoModel bankAccountInfo;
		private TransferSummaryModel transferSummaryModel;

		protected override int LayoutResource => Resource.Layout.activity_transfer_request_summary;

		protected override void OnCreate(Android.OS.Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);
			this.OverridePendingTransition(Resource.Animation.animation_enter, Resource.Animation.animation_enter);

			this.feeLayout = FindViewById<LinearLayout>(Resource.Id.fee_layout);
			this.estimatedDaysReasonLayout = FindViewById<LinearLayout>(Resource.Id.estimated_days_reason_layout);
			this.btnRequest = FindViewById<Button>(Resource.Id.btn_request);
			this.btnRequest.SetText(Resource.String.not_yet_button_text);

			value = IntentUtils.GetDecimalExtra(this.Intent, "value", 0);
			bankAccountInfo = IntentUtils.DeserializeObject<BankAccountInfoModel>(this.Intent, "bankAccountInfo");
			transferSummaryModel = IntentUtils.DeserializeObject<TransferSummaryModel>(this.Intent, "transferSummaryModel");

			SetToolbarTitle(Resource.String.send_summary_activity_title);
			View.SetTextViewText(Resource.Id.txt_amount, ValueFormat.FormatWithCurrencySymbol(value, false));
			View.SetTextViewText(Resource.Id.txt_description_owner_value, bankAccountInfo.Name);
			View.SetTextViewText(Resource.Id.txt_description_bank_value, BankService.GetBankNameById(bankAccountInfo.Bank));
			View.SetTextViewText(Resource.Id.txt_description_agency_value, bankAccountInfo.Agency);

			// With no agency digit the whole parent row is hidden rather than showing an empty
			// value.
			if (string.IsNullOrEmpty(bankAccountInfo.AgencyDigit))
				View.SetParentVisible(Resource.Id.txt_description_agency_digit_value, false);
			else
				View.SetTextViewText(Resource.Id.txt_description_agency_digit_value, bankAccountInfo.AgencyDigit);
			
			View.SetTextViewText(Resource.Id.txt_description_account_value, bankAccountInfo.Account);
			View.SetTextViewText(Resource.Id.txt_description_account_digit_value, bankAccountInfo.AccountDigit);
			View.SetTextViewText(Resource.Id.txt_description_account_type_value, Locales.Translate(bankAccountInfo.BankAccountType));
			View.SetTextViewText(Resource.Id.txt_description_cpf_cnpj_value, CpfCnpjMaskViewModel.Mask(bankAccountInfo.CpfCnpj));
			View.SetTextViewText(Resource.Id.txt_transfer_estimated_days, TransferService.BuildEstimatedDaysForCreditText(this.transferSummaryModel));

			// A zero fee hides the fee block; otherwise the block shows the fee reason, the total
			// and the fee amount.
			if (DecimalUtils.IsZero(transferSummaryModel.TransferFee))
			{
				feeLayout.SetVisible(false);
			}
			else
			{
				feeLayout.SetVisible(true);

				View.SetTextViewText(Resource.Id.txt_transfer_fee_title, TransferService.BuildTransferFeeReasonText(transferSummaryModel.TransferFeeReasonEnum));
				View.SetTextViewText(Resource.Id.txt_description_total_transation_value, ValueFormat.FormatWithCurrencySymbol(transferSummaryModel.TotalTransactionValue, false));
				View.SetTextViewText(Resource.Id.txt_description_transfer_fee_value, ValueFormat.FormatWithCurrencySymbol(transferSummaryModel.TransferFee, false));
			}

			// Reasons become a bullet list, so [A, B] renders as • A, a newline, then • B; with no
			// reasons the layout's visibility is left unchanged.
			if (transferSummaryModel.EstimatedDaysInfo.ListOfReason.Count > 0)
			{
				View.SetTextViewText(Resource.Id.txt_transfer_request_reason, $"• {string.Join("\n• ", transferSummaryModel.EstimatedDaysInfo.ListOfReason)}");
				estimatedDaysReasonLayout.SetVisible(true);
			}

			// The button stays unclickable through the whole request and is re-enabled after 2000,
			// blocking duplicate transfer posts.
			btnRequest.Click += async delegate
			{
				btnRequest.Clickable = false;
				await RequestTransfer();

				ViewUtils.EnableClickableAfter(btnRequest, 2000);
			};
		}

		public async Task RequestTransfer()
		{
			// Without a network nothing is posted and no loading overlay is shown.
			if (!ConnectionUtils.IsNetworkAvailable())
			{
				GarmeroSnackbar.Build(this).WithText(Resource.String.no_internet_connection).Show(true);
				return;
			}

			var progressDialog = FullScreenCrossLoading.Create(this, "Solicitando transferência");
			var response = await ApiTransferActions.Post(value, bankAccountInfo);

			if (response.GetResponse<TransferModel>(out var transferModel))
			{
				// Logs the transfer id for tracing.
				MobileAlertManager.TrackAction(nameof(TransferRequestSummaryActivity) + ".RequestTransfer", "TransferId -> " + transferModel?.Id);
				// The overlay's SetMessage lets the authorization manager update the loading text.
				var transferCriticalActionSingleAuthorizationManager = new TransferCriticalActionSingleAuthorizationManager(this, transferModel, CriticalActionType.TRANSFER, progressDialog.SetMessage);
				await transferCriticalActionSingleAuthorizationManager.Authorize(transferModel.CriticalAction);
				// Both screens close once authorization finishes, whatever its outcome, returning
				// past the request form.
				BaseCompatActivity.CloseActivity<TransferRequestActivity>();
				BaseCompatActivity.CloseActivity<TransferRequestSummaryActivity>();
			}
			else
			{
				GarmeroSnackbar.Show(this, response);
			}

			// Reached on success and on failure alike, so the overlay is dismissed after either
			// branch.
			DialogUtils.TryDismiss(progressDialog);
		}

		public override void OnHomeButtonClick()
		{
			// Home runs the same back path, including the slide-out transition, before the base
			// handling.
			OnBackPressed();
			base.OnHomeButtonClick();
		}

		public override void OnBackPressed()
		{
			// Starts the right-side close transition, then defers to the base back handling.
			this.CloseActivityToRight();
			base.OnBackPressed();
		}
	}
}
