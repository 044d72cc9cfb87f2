/*
 * Shows one transfer's details from the TransferModel carried in the launch intent. RetrieveFields
 * fills every view from that model. UpdateTransfer and the cancel flow replace the model and call
 * RetrieveFields again. Cancelling goes through a confirmation dialog, an API cancel call, a
 * critical-action authorization and then a reload. The static Start overloads either load the
 * transfer by id first or launch directly with a model. Every exit goes through Finish to play the
 * fade-out transition.
 */
using System;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Widget;
using Garmero.Core;
using Garmero.Core.Managers;
using Garmero.Core.Models.AccountConfiguration.Information.BankAccount;
using Garmero.Droid.Components.SnackBar;
using Garmero.Droid.Utils.Views;
using Garmero.Droid.Views.AccountConfiguration.Information.BankAccount.Activities;
using Garmero.Droid.Views.Transfer.Managers;

namespace Garmero.Droid
{
    /// <summary>
    /// The whole screen is driven by mTransferModel; each refresh swaps that model and redraws.
    /// </summary>
    [Activity(ScreenOrientation = ScreenOrientation.Unspecified, Theme = "@style/MyTheme.NoWindowTranslucentStatus")]
    public class TransferDetailActivity : BaseCompatActivity
    {
        /// <summary>
        /// Replaced after a cancel or reload. OnCreateOptionsMenu reads it to decide whether cancel
        /// is offered.
        /// </summary>
        private TransferModel mTransferModel;

        private TextView agencyDigitText;
        private TextView accountNameText;
        private TextView statusText;
        private TextView feeTitleText;
        private Button receiptButton;
        private CardInformationView mCardInformationView;
        private CardViewArrowButton mCardViewArrowButton;

        protected override int LayoutResource => Resource.Layout.fragment_transfer_detail;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            // The same enter animation is used for both sides of the opening transition.
            OverridePendingTransition(Resource.Animation.activity_enter, Resource.Animation.activity_enter);
            SetToolbarTitle(Resource.String.transfer);

            // Reads back the model that Start(TransferModel) packed with BundleUtils.CreateModel.
            mTransferModel = IntentUtils.GetModel<TransferModel>(Intent);

            agencyDigitText = FindViewById<TextView>(Resource.Id.agencyDigitText);
            accountNameText = FindViewById<TextView>(Resource.Id.accountNameText);
            statusText = FindViewById<TextView>(Resource.Id.statusText);
            feeTitleText = FindViewById<TextView>(Resource.Id.feeTitleText);
            receiptButton = FindViewById<Button>(Resource.Id.receiptButton);
            mCardInformationView = FindViewById<CardInformationView>(Resource.Id.cardInformationView);
            mCardInformationView.SetTitle(Resource.String.transfer_billing_info_title);
            mCardViewArrowButton = FindViewById<CardViewArrowButton>(Resource.Id.cardViewArrowButton);
            mCardViewArrowButton.SetText(Resource.String.transfer_see_account);
            // Fetches the main account on each tap. A null result means the error was already
            // shown in a snackbar, so nothing opens.
            mCardViewArrowButton.OnClick(async () =>
            {
                BankAccountInfoModel mainBankAccount = await GetMainBankAccount();
                if (mainBankAccount.IsNotNull())
                {
                    InformationBankDetailActivity.Start(this, mTransferModel.BankAccountInfo, mainBankAccount);
                }
            });

            RetrieveFields();
        }

        /// <summary>
        /// Redraws every field from the current mTransferModel. It runs on create and again after
        /// each cancel or reload.
        /// </summary>
        private void RetrieveFields()
        {
            // Makes the menu rebuild, so the cancel entry follows CanBeCancelled of the model now
            // held.
            InvalidateOptionsMenu();

            try
            {
                // With a receipt URL, a tap opens it in WebViewActivity through the "url" extra.
                // Without one, the button is dimmed to 0.24 alpha and made non-clickable, and
                // touching it shows a toast saying the receipt can be viewed once the transfer
                // completes.
                if (!string.IsNullOrEmpty(mTransferModel.TransactionReceiptUrl))
                {
                    receiptButton.Click += (sender, e) =>
                    {
                        Intent intent = new Intent(this, typeof(WebViewActivity));
                        intent.PutExtra("url", mTransferModel.TransactionReceiptUrl);
                        StartActivity(intent);
                    };
                }
                else
                {
                    receiptButton.Clickable = false;
                    receiptButton.Alpha = 0.24f;
                    receiptButton.Touch += (sender, e) =>
                    {
                        CustomToast.Create("Você poderá visualizar o comprovante quando a transferência for concluída");
                    };
                }

                // The failure card shows only for failed transfers. The see-account button also
                // needs the destination account not to be deleted.
                mCardInformationView.SetVisible(mTransferModel.StatusEnum.IsFailed());
                mCardViewArrowButton.SetVisible(mTransferModel.StatusEnum.IsFailed() && !mTransferModel.BankAccountInfo.Deleted);

                TextViewUtils.SetTextViewText(View, Resource.Id.transferValueText, ValueFormat.FormatWithCurrencySymbol(mTransferModel.Value, false));

                // Numbered breadcrumbs record how far filling got, so an exception reported by the
                // catch below can be placed after the last step logged. This first one also logs
                // each object the next lookup dereferences.
                MobileAlertManager.TrackAction("RetrieveFields", $"8 {mTransferModel} -> {mTransferModel?.BankAccountInfo} -> {mTransferModel?.BankAccountInfo?.Bank} -> {FindViewById(Resource.Id.bankNameText)}");
                TextViewUtils.SetTextViewText(View, Resource.Id.bankNameText, BankService.GetBankNameById(mTransferModel.BankAccountInfo.Bank));
                MobileAlertManager.TrackAction("RetrieveFields", $"9");
                TextViewUtils.SetTextViewText(View, Resource.Id.ownerNameText, mTransferModel.BankAccountInfo.Name);
                MobileAlertManager.TrackAction("RetrieveFields", $"10");
                TextViewUtils.SetTextViewText(View, Resource.Id.ownerCpfCnpjText, CpfCnpjMaskViewModel.Mask(mTransferModel.BankAccountInfo.CpfCnpj));
                MobileAlertManager.TrackAction("RetrieveFields", $"11");
                TextViewUtils.SetTextViewText(View, Resource.Id.agencyText, mTransferModel.BankAccountInfo.Agency);
                MobileAlertManager.TrackAction("RetrieveFields", $"12");
                TextViewUtils.SetTextViewText(View, Resource.Id.agencyDigitText, mTransferModel.BankAccountInfo.AgencyDigit);
                MobileAlertManager.TrackAction("RetrieveFields", $"13");
                TextViewUtils.SetTextViewText(View, Resource.Id.accountText, mTransferModel.BankAccountInfo.Account);
                MobileAlertManager.TrackAction("RetrieveFields", $"14");
                TextViewUtils.SetTextViewText(View, Resource.Id.accountDigitText, mTransferModel.BankAccountInfo.AccountDigit);
                MobileAlertManager.TrackAction("RetrieveFields", $"15");
                TextViewUtils.SetTextViewText(View, Resource.Id.accountType, Locales.Translate(mTransferModel.BankAccountInfo.BankAccountType));
                MobileAlertManager.TrackAction("RetrieveFields", $"16");
                TextViewUtils.SetTextViewText(View, Resource.Id.accountNameText, mTransferModel.BankAccountInfo.AccountName);
                MobileAlertManager.TrackAction("RetrieveFields", $"17");
                TextViewUtils.SetTextViewText(View, Resource.Id.transferFeeText, ValueFormat.FormatWithCurrencySymbol(mTransferModel.TransferFee, false));
                MobileAlertManager.TrackAction("RetrieveFields", $"18");

                // Rows for an empty agency digit, an empty account name or a zero fee are hidden
                // by hiding the parent of their label.
                if (string.IsNullOrEmpty(mTransferModel.BankAccountInfo.AgencyDigit))
                {
                    MobileAlertManager.TrackAction("RetrieveFields", $"19");
                    agencyDigitText.SetParentVisible(false);
                    MobileAlertManager.TrackAction("RetrieveFields", $"20");
                }

                MobileAlertManager.TrackAction("RetrieveFields", $"21");
                if (string.IsNullOrEmpty(mTransferModel.BankAccountInfo.AccountName))
                {
                    MobileAlertManager.TrackAction("RetrieveFields", $"22");
                    accountNameText.SetParentVisible(false);
                    MobileAlertManager.TrackAction("RetrieveFields", $"23");
                }

                MobileAlertManager.TrackAction("RetrieveFields", $"24");
                if (mTransferModel.TransferFee.IsZero())
                {
                    MobileAlertManager.TrackAction("RetrieveFields", $"25");
                    feeTitleText.SetParentVisible(false);
                    MobileAlertManager.TrackAction("RetrieveFields", $"26");
                }

                MobileAlertManager.TrackAction("RetrieveFields", $"27");
                // A pending transfer shows EffectiveDate under the transfer-effective-date title.
                // Every other status shows ScheduleDate under the effective-date title.
                if (mTransferModel.StatusEnum == StatusEnum.PENDING)
                {
                    MobileAlertManager.TrackAction("RetrieveFields", $"28");
                    TextViewUtils.SetTextViewText(View, Resource.Id.dateTitleText, Resource.String.transfer_effective_date);
                    MobileAlertManager.TrackAction("RetrieveFields", $"29");
                    TextViewUtils.SetTextViewText(View, Resource.Id.dateText, DateFormat.GetDateStringFormatted(mTransferModel.EffectiveDate));
                    MobileAlertManager.TrackAction("RetrieveFields", $"30");
                }
                else
                {
                    MobileAlertManager.TrackAction("RetrieveFields", $"31");
                    TextViewUtils.SetTextViewText(View, Resource.Id.dateTitleText, Resource.String.effective_date);
                    MobileAlertManager.TrackAction("RetrieveFields", $"32");
                    TextViewUtils.SetTextViewText(View, Resource.Id.dateText, DateFormat.GetDateStringFormatted(mTransferModel.ScheduleDate));
                    MobileAlertManager.TrackAction("RetrieveFields", $"33");
                }

                MobileAlertManager.TrackAction("RetrieveFields", $"34");
                mCardInformationView.SetBody(mTransferModel.FailReason);
                MobileAlertManager.TrackAction("RetrieveFields", $"35");
                // The color is looked up by the key "transfer_" joined with the raw Status value.
                statusText.SetTextColor(ColorUtils.GetColorFromData("transfer_" + mTransferModel.Status));
                MobileAlertManager.TrackAction("RetrieveFields", $"36");
                statusText.Text = mTransferModel.StatusDescription;
                MobileAlertManager.TrackAction("RetrieveFields", $"37");
            }
            catch (Exception exception)
            {
                // A failure stops filling at that step and is reported. Later views keep whatever
                // they showed before.
                MobileAlertManager.Alert(exception, "TransferDetailActivity.RetrieveFields");
            }
        }

        public override void OnHomeButtonClick()
        {
            // Finish runs before the base handling so the fade-out override applies.
            Finish();
            base.OnHomeButtonClick();
        }

        public override void OnBackPressed()
        {
            Finish();
            base.OnBackPressed();
        }

        /// <summary>
        /// The home, back and normal finish paths all pass through here, so the fade-out transition
        /// follows the closing.
        /// </summary>
        public override void Finish()
        {
            base.Finish();
            OverridePendingTransition(Resource.Animation.activity_fade_out, Resource.Animation.activity_fade_out);
        }

        public override async void OnNecessaryUpdate()
        {
            // Reloads the transfer from the API before the base handling runs.
            await UpdateTransfer();
            base.OnNecessaryUpdate();
        }

        public override bool OnCreateOptionsMenu(IMenu menu)
        {
            // Offers the cancel menu only when a model is present and it can be cancelled;
            // otherwise the base menu applies.
            if (mTransferModel.IsNotNull() && mTransferModel.CanBeCancelled)
            {
                MenuInflater.Inflate(Resource.Menu.transfer_detail, menu);
                return true;
            }

            return base.OnCreateOptionsMenu(menu);
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            if (item.ItemId == Resource.Id.transferCancel)
            {
                // Cancel asks for confirmation first. The selection still falls through to the
                // base handler afterwards.
                MaterialDialog dialog = MaterialDialogManager.Create(this,
                    Resource.String.cancel_transfer_dialog_title,
                    Resource.String.cancel_transfer_dialog_body
                );
                dialog.SetPositiveButton(Resource.String.yes, (sender, args) =>
                {
                    CancelTransfer();
                });
                dialog.SetNegativeButton(Resource.String.no);
            }

            return base.OnOptionsItemSelected(item);
        }

        /// <summary>
        /// Posts the cancel request. If the API returns the updated transfer, it runs the
        /// TRANSFER_CANCELLING authorization, and the manager updates the loader text through
        /// SetMessage. The loader is dismissed at the end in both branches.
        /// </summary>
        private async void CancelTransfer()
        {
            FullScreenCrossLoading progressDialog = FullScreenCrossLoading.Create(this, "Cancelando transferência");
            ApiGenericRequest apiPostResult = await ApiTransferActions.Cancel(mTransferModel.Id);

            if (apiPostResult.GetResponse(out TransferModel receivedTransferModel))
            {
                mTransferModel = receivedTransferModel;

                TransferCriticalActionSingleAuthorizationManager transferCriticalActionManager = new TransferCriticalActionSingleAuthorizationManager(
                    this,
                    mTransferModel,
                    CriticalActionType.TRANSFER_CANCELLING,
                    progressDialog.SetMessage
                );

                // A successful authorization reloads the transfer, which already redraws and flags
                // an update. The two lines after this repeat that work either way.
                if (await transferCriticalActionManager.Authorize(mTransferModel.CriticalAction))
                {
                    await UpdateTransfer();
                }
                
                // Runs whether or not authorization succeeded, so the view at least shows the
                // model returned by the cancel call.
                SetNecessaryUpdate();
                RetrieveFields();
            }
            else
            {
                GarmeroSnackbar.Show(this, apiPostResult);
            }

            progressDialog.Dismiss();
        }

        /// <summary>
        /// Refetches by the current Id. On success it replaces the model, redraws and flags an
        /// update. On failure it shows the API error and keeps the old model.
        /// </summary>
        private async Task UpdateTransfer()
        {
            GarmeroProgressDialog progressDialog = GarmeroProgressDialog.Create(this);
            ApiGenericRequest apiGetResult = await ApiTransferActions.Get(mTransferModel.Id);
            // Dismissed before the result is checked, so the loader closes in both outcomes.
            DialogUtils.TryDismiss(progressDialog);

            if (apiGetResult.GetResponse(out TransferModel transferModel))
            {
                mTransferModel = transferModel;
                RetrieveFields();
                SetNecessaryUpdate();
            }
            else
            {
                GarmeroSnackbar.Show(this, apiGetResult);
            }
        }

        /// <summary>
        /// Returns the main bank account. On failure it shows the error and returns null, which the
        /// caller checks before opening anything.
        /// </summary>
        private async Task<BankAccountInfoModel> GetMainBankAccount()
        {
            GarmeroProgressDialog progressDialog = GarmeroProgressDialog.Create(this);
            ApiGenericRequest apiGenericResult = await ApiBankAccountActions.GetMainAccount();
            DialogUtils.TryDismiss(progressDialog);

            if (apiGenericResult.GetResponse(out BankAccountInfoModel bankAccountInfoModel))
            {
                return bankAccountInfoModel;
            }

            GarmeroSnackbar.Show(this, apiGenericResult);
            return null;
        }

        /// <summary>
        /// Loads the transfer by id behind a progress dialog, then opens the screen with it. On
        /// failure it shows the API error on the calling activity and completes with null.
        /// </summary>
        public static async Task<TransferDetailActivity> Start(Activity activity, string transferId)
        {
            GarmeroProgressDialog dialog = GarmeroProgressDialog.Create(activity);
            ApiGenericRequest async = await ApiTransferActions.Get(transferId);
            dialog.Dismiss();

            if (async.GetResponse(out TransferModel transferModel))
            {
                MobileAlertManager.TrackAction("TransferDetailActivity.Start", $"TransferId {transferId}");
                MobileAlertManager.TrackAction("TransferDetailActivity.Start", "Response received");

                return await Start(transferModel);
            }
            else
            {
                GarmeroSnackbar.Show(activity, async);
            }

            return null;
        }

        public static async Task<TransferDetailActivity> Start(TransferModel transferModel)
        {
            // The model travels in the bundle that OnCreate reads back through
            // IntentUtils.GetModel.
            return await ActivityUtils.StartActivityForResult<TransferDetailActivity>(BundleUtils.CreateModel(transferModel));
        }
    }
}
