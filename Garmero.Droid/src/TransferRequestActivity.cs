/*
 * Lets the user request a transfer of part of the account balance to one of their approved bank
 * accounts. Start fetches the balance, then opens this screen with it as an intent extra. After
 * the view is posted, the approved accounts are loaded and a default is selected; the user can
 * pick another from a list that expands below the selected card, type an amount, and optionally
 * give contact data for the account's responsible person. Continue validates the form, asks the
 * server for a transfer summary, and when the transfer is allowed opens the summary screen with
 * the amount, the selected account and the summary.
 */
#nullable enable
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Text;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.Widget;
using AndroidX.CardView.Widget;
using Garmero.Core;
using Garmero.Core.Models.AccountConfiguration.Information.BankAccount;
using Garmero.Droid.Components.SnackBar;
using Garmero.Droid.Utils.Phone;
using Garmero.Droid.Utils.Views;
using Garmero.Droid.Utils.Views.LayoutParams;
using Garmero.Droid.Views.AccountConfiguration.Information.BankAccount.Adapters;
using Newtonsoft.Json;
using static Garmero.Core.ValueFormat;
using Garmero.Droid.Views.Transfer;

namespace Garmero.Droid
{
    [Activity(ScreenOrientation = ScreenOrientation.Unspecified, Theme = "@style/MyTheme.NoWindowTranslucentStatus")]
    public class TransferRequestActivity : BaseCompatActivity, View.IOnTouchListener
    {
        /// <summary>
        /// Intent key for the balance that Start writes and OnCreate reads.
        /// </summary>
        private const string ACCOUNT_BALANCE_PARAM = "accountBalanceParam";
        /// <summary>
        /// Request code passed by Start to StartActivityForResult.
        /// </summary>
        public static readonly int REQUEST_CODE = 622;

        private Button btnContinue;

        private RelativeLayout selectButtonLayout;
        private RelativeLayout spinnerBankSelect;
        private LinearLayout bankAccountSelectedLayout;
        private ScrollView scrollView;
        private CardView cardBankAccount;
        private View horizontalDivisor;
        private View verticalDivisor;
        private ImageView arrow;
        private ListView listBanks;
        private EditText valueText;
        private LinearLayout responsibleView;
        private LinearLayout responsibleInfoView;
        private SwitchCompat sendReceiptSwitch;
        /// <summary>
        /// Built lazily for the selected-account card and replaced on each list opening, so its
        /// positions index only the accounts shown in that list.
        /// </summary>
        private BankListAdapter? bankListAdapter;
        private TextView balanceText;
        private AppCompatEditText responsibleNameText;
        private AppCompatEditText responsibleMobilePhoneText;
        private AppCompatEditText responsibleEmailText;
        private AppCompatEditText responsibleObservationsText;

        private List<BankAccountInfoModel>? bankAccounts;
        /// <summary>
        /// Replaced by the server's summary on each successful Continue.
        /// </summary>
        private TransferSummaryModel transferSummaryModel = new TransferSummaryModel();

        /// <summary>
        /// Amount parsed from valueText on every change to it, so it always matches the masked
        /// text.
        /// </summary>
        private decimal value;
        private decimal mAccountBalance;
        private BankAccountInfoModel? selectedBankAccountInfo;
        /// <summary>
        /// Set when the opened list was not shortened to fit the screen; OnTouch then leaves touch
        /// handling to the scroll view.
        /// </summary>
        bool canScroll;
        private GarmeroLoadingLayout mLoadingLayout;

        protected override int LayoutResource => Resource.Layout.activity_transfer_request;

        protected override void OnCreate(Bundle? savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            this.OpenFromTheLeft();

            SetToolbarTitle(Resource.String.xTransfer_newTransfer);
            SetHomeActionContentDescription(Resource.String.toolbarPrimary_toolbarContentDescription_back);

            mAccountBalance = IntentUtils.GetDecimalExtra(Intent, ACCOUNT_BALANCE_PARAM);

            mLoadingLayout = FindViewById<GarmeroLoadingLayout>(Resource.Id.loading);
            // A retry reloads the bank accounts on the main thread.
            mLoadingLayout.OnTryAgainAction += () => GarmeroMainThread.InvokeOnMainThreadAsync(FetchBankAccounts);

            btnContinue = FindViewById<Button>(Resource.Id.btnContinue);
            btnContinue.Text = GetString(Resource.String.continueText);
            bankAccountSelectedLayout = FindViewById<LinearLayout>(Resource.Id.bankAccountSelectedLayout);
            cardBankAccount = FindViewById<CardView>(Resource.Id.cardBankAccount);
            scrollView = FindViewById<ScrollView>(Resource.Id.scrollView);
            selectButtonLayout = FindViewById<RelativeLayout>(Resource.Id.selectButtonLayout);
            horizontalDivisor = FindViewById<View>(Resource.Id.bankAccountHorizontalDivisor);
            verticalDivisor = FindViewById<View>(Resource.Id.bankAccountVerticalDivisor);
            arrow = FindViewById<ImageView>(Resource.Id.bankAccountArrow);
            listBanks = FindViewById<ListView>(Resource.Id.listBanks);
            spinnerBankSelect = FindViewById<RelativeLayout>(Resource.Id.bankAccountSelect);
            valueText = FindViewById<EditText>(Resource.Id.valueText);
            responsibleView = FindViewById<LinearLayout>(Resource.Id.responsibleView);
            responsibleInfoView = FindViewById<LinearLayout>(Resource.Id.responsibleInfoView);
            sendReceiptSwitch = FindViewById<SwitchCompat>(Resource.Id.sendReceiptSwitch);
            balanceText = FindViewById<TextView>(Resource.Id.balanceText);
            responsibleNameText = FindViewById<AppCompatEditText>(Resource.Id.responsibleNameText);
            responsibleMobilePhoneText = FindViewById<AppCompatEditText>(Resource.Id.responsibleMobilePhoneText);
            responsibleEmailText = FindViewById<AppCompatEditText>(Resource.Id.responsibleEmailText);
            responsibleObservationsText = FindViewById<AppCompatEditText>(Resource.Id.responsibleObservationsText);

            balanceText.Text = AndroidString.Format(Resource.String.transferRequest_availableValue, ValueFormat.FormatWithCurrencySymbol(mAccountBalance, false));
            var feeInfoText = FindViewById<TextView>(Resource.Id.feeInfoText);
            // The fee notice is shown only when the configured transfer fee is non-zero.
            if (UserSharedSettings.AccountConfig.FeeConfig.TransferFee.IsZero())
            {
                feeInfoText.SetVisible(false);
            }
            else
            {
                feeInfoText.SetVisible(true);
                feeInfoText.Text = TransferService.BuildFeeDebitInfoText();
            }

            spinnerBankSelect.Click += delegate { ShowBankList(); };
            // The switch alone decides whether the responsible fields are shown; setting Checked
            // from code also triggers this.
            sendReceiptSwitch.CheckedChange += (sender, e) => responsibleInfoView.SetVisible(e.IsChecked);

            listBanks.ItemClick += (sender, e) =>
            {
                HideBankList();
                // The list is collapsed first, and the selection waits 150 ms so the new card is
                // built after the collapse has started.
                ActionUtils.RunAfter(() => SelectBankAccountInfo(bankListAdapter![e.Position]), 150);
            };

            btnContinue.Click += async (s, e) =>
            {
                if (!ValidateFields())
                    return;

                var progressDialog = GarmeroProgressDialog.Create(this);

                // selectedBankAccountInfo is non-null here because Continue is only enabled once a
                // default account was selected.
                var request = await ApiTransferActions.GetSummary(value, selectedBankAccountInfo!.BankAccountInfoId);
                if (request.ResponseRequest)
                {
                    transferSummaryModel = (TransferSummaryModel)request.ResponseGet;
                    if (transferSummaryModel.TransferAllowed)
                    {
                        StartSummaryActivity();
                    }
                    else
                    {
                        MaterialDialogManager.Create(this, this.GetString(Resource.String.xTransfer_sorry), transferSummaryModel.TransferDenialReason);
                    }
                }
                else
                    CustomToast.Create(request.ErrorMessage, ToastLength.Long);

                // The progress dialog is dismissed after any of the three outcomes: allowed,
                // denied or failed request.
                progressDialog.TryDismiss();
            };

            // All five fields share one handler, which tells them apart by sender; only the amount
            // and the phone are acted on.
            valueText.TextChanged += TextChanged;
            responsibleNameText.TextChanged += TextChanged;
            responsibleMobilePhoneText.TextChanged += TextChanged;
            responsibleEmailText.TextChanged += TextChanged;
            responsibleObservationsText.TextChanged += TextChanged;

            // Places the cursor after any existing text in the amount field.
            valueText.SetSelection(valueText.Text.Length);
        }

        public override void OnPosted()
        {
            base.OnPosted();

            GarmeroMainThread.InvokeOnMainThreadAsync(FetchBankAccounts);
        }

        private async Task FetchBankAccounts()
        {
            // Only accounts with APPROVED status are requested.
            var request = await ApiBankAccountActions.List(20, 0, new List<StatusEnum> { StatusEnum.APPROVED });
            if (mLoadingLayout.GetRequestResponse(request, out ObjectListModel<BankAccountInfoModel>? result))
            {
                bankAccounts = result!.Data;
                RetrieveFields();
            }
            else
            {
                GarmeroSnackbar.Show(this, request);
            }
        }

        public bool ValidateFields()
        {
            // The keyboard is hidden before any dialog or field error is shown.
            Keyboard.Hide(View);

            if (TransferService.RequestedValueIsInvalid(value, mAccountBalance, out string invalidReason))
            {
                MaterialDialogManager.Create(this, Resource.String.xTransfer_sorry, invalidReason);
                // An invalid amount is shown in the warning color with focus back in the field,
                // and the page scrolls to the top 200 ms later so the field is in view.
                valueText.SetTextColor(ColorUtils.WARNING);
                valueText.RequestFocus();
                ActionUtils.RunAfter(() => scrollView.ScrollTo(0, 0), 200);
                return false;
            }

            // The responsible name, phone and email are checked only when a receipt is to be sent;
            // observations are never checked.
            if (sendReceiptSwitch.Checked)
            {
                if (!responsibleNameText.ValidateField())
                    return false;
                if (!responsibleMobilePhoneText.ValidateField(() => MobilePhoneValidator.Validate(responsibleMobilePhoneText.Text!)))
                    return false;
                if (!responsibleEmailText.ValidateField(() => EmailValidator.Validate(responsibleEmailText.Text!)))
                    return false;
            }

            return true;
        }

        private void TextChanged(object? sender, TextChangedEventArgs? e)
        {
            if (sender == valueText)
            {
                // The mask is applied with this handler passed in, so the text is reformatted
                // before it is parsed.
                valueText.ApplyMoneyMask(TextChanged);
                value = valueText.Text!.ToDecimal();

                // An amount above the balance only marks the field here; for example, typing
                // 500,00 with a balance of 300,00 shows the error with the balance formatted,
                // while ValidateFields is what blocks it.
                if (value > mAccountBalance)
                {
                    valueText.SetErrorMessage(true, AndroidString.Format(Resource.String.xTransfer_amount_error, ValueFormat.FormatWithCurrencySymbol(mAccountBalance, false)));
                    valueText.SetTextColor(ColorUtils.WARNING);
                }
                else
                {
                    valueText.SetTextColor(ColorUtils.PRIMARY);
                    valueText.SetErrorMessage(false);
                }
            }

            if (sender == responsibleMobilePhoneText)
            {
                // The handler is detached while Text is reassigned, because that assignment raises
                // TextChanged again and would re-enter this code.
                responsibleMobilePhoneText.TextChanged -= TextChanged;
                // The before and after counts of the edit let the mask decide how to rebuild the
                // text when characters are added or removed.
                responsibleMobilePhoneText.Text = PhoneMaskViewModel.Mask(responsibleMobilePhoneText.Text!, e!.BeforeCount, e.AfterCount);
                responsibleMobilePhoneText.SetSelection(responsibleMobilePhoneText.Text.Length);
                responsibleMobilePhoneText.TextChanged += TextChanged;
            }
        }

        public void RetrieveFields()
        {
            // Prefers the main approved account and otherwise takes the first in the list; with an
            // empty list nothing is selected and continuing stays off.
            var defaultBankAccountInfo = bankAccounts!.Find(obj => obj.MainAccount && obj.StatusEnum == StatusEnum.APPROVED) ?? bankAccounts!.FirstOrDefault();
            btnContinue.Enabled = defaultBankAccountInfo != null;
            if (defaultBankAccountInfo != null)
                SelectBankAccountInfo(defaultBankAccountInfo);

            // With a single account, or multiple accounts turned off in the user config, the
            // selector is hidden and made unclickable, so the list cannot be opened.
            if (bankAccounts!.Count == 1 || !SharedUserConfig.MultipleBankAccountsEnabled)
            {
                selectButtonLayout.SetInvisible(true);
                verticalDivisor.SetVisible(false);
                selectButtonLayout.Enabled = false;
                spinnerBankSelect.Clickable = false;
            }
        }

        public void SelectBankAccountInfo(BankAccountInfoModel bankAccountInfo)
        {
            selectedBankAccountInfo = bankAccountInfo;

            var selectedLayout = BuildBankAccountItem(bankAccountInfo);
            // The card always holds exactly one view, the one for the current account.
            bankAccountSelectedLayout.RemoveAllViews();
            bankAccountSelectedLayout.AddView(selectedLayout);

            // Posting defers the sizing until the new view has been laid out, when its Height is
            // known.
            selectedLayout.Post(() =>
            {
                verticalDivisor.SetHeightInPx(selectedLayout.Height);
                selectButtonLayout.SetHeightInPx(selectedLayout.Height);

                // Moves the responsible section below the card, with 24 dp of spacing.
                responsibleView.SetPaddingTopInDp((int)selectedLayout.Height.PxToDp() + 24);

                // Third-party accounts turn the receipt switch on, which shows the responsible
                // fields through the CheckedChange handler.
                sendReceiptSwitch.Checked = selectedBankAccountInfo!.ThirdPartyAccount;
                // Fills the responsible fields from the chosen account, overwriting what was typed
                // for the previous one.
                UpdateResponsibleInfo(bankAccountInfo);
            });
        }

        public View BuildBankAccountItem(BankAccountInfoModel bankAccountInfo)
        {
            // Created without a list when only the card view is needed; ShowBankList later
            // replaces it.
            if (bankListAdapter == null)
                bankListAdapter = new BankListAdapter(this);

            return bankListAdapter.GetView(bankAccountInfo);
        }

        public void ShowBankList()
        {
            // The list offers every account except the one already selected; if that leaves none,
            // nothing opens.
            var bankAccountList = bankAccounts!
                .Where(arg => arg.BankAccountInfoId != selectedBankAccountInfo!.BankAccountInfoId)
                .ToList();

            if (bankAccountList.Count == 0)
                return;

            if (!listBanks.IsVisible())
            {
                bankListAdapter = new BankListAdapter(this, bankAccountList);
                listBanks.Adapter = bankListAdapter;
                listBanks.SetOnTouchListener(this);
                scrollView.SetOnTouchListener(this);

                // An invisible copy of all rows, as wide as the card, is laid out only to measure
                // the list's full height, then removed.
                var fakeLayout = new LinearLayout(this);
                fakeLayout.LayoutParameters = new RelativeLayout.LayoutParams(cardBankAccount.Width, ViewGroup.LayoutParams.WrapContent);
                fakeLayout.Orientation = Orientation.Vertical;
                fakeLayout.SetInvisible(true);
                for (int i = 0; i < bankListAdapter.Count; i++)
                {
                    fakeLayout.AddView(bankListAdapter.GetView(i, null, null));
                }

                fakeLayout.BuildInBackground();
                fakeLayout.Post(() =>
                {
                    int listHeight = fakeLayout.Height;
                    fakeLayout.DetachFromParent();

                    var screenHeight = ScreenUtils.GetScreenHeight();
                    var positionOnScreen = ScreenUtils.GetPositionYOnScreen(cardBankAccount);
                    var linearLayoutHeight = cardBankAccount.GetHeightInPx(true);
                    var totalLayoutSize = listHeight + positionOnScreen + linearLayoutHeight;
                    // The adapter has at least one row here because an empty list returned early,
                    // so this division is safe.
                    var totalLayoutSizeWithSingleItem = listHeight / bankListAdapter.Count + positionOnScreen + linearLayoutHeight;
                    var positionButtonOnScreen = ScreenUtils.GetPositionYOnScreen(btnContinue);

                    // If the full list would run past the screen bottom but one row would still
                    // fit, the list is shortened by the overflow; for example, a screen of 1920,
                    // card top at 600, card height 300 and list 1200 with four rows give a total
                    // of 2100 and a single-row total of 1200, so the list height becomes 1020.
                    if (totalLayoutSize > screenHeight && screenHeight > totalLayoutSizeWithSingleItem)
                    {
                        listHeight -= totalLayoutSize - screenHeight;
                    }
                    else
                    {
                        canScroll = true;
                    }

                    // Continue is hidden whenever the opened list would reach the button's
                    // position.
                    if (totalLayoutSize > positionButtonOnScreen)
                    {
                        btnContinue.SetVisible(false);
                    }

                    arrow.Rotate(180, 200);
                    horizontalDivisor.SetVisible(true);
                    listBanks.SetVisible(true);
                    // The list grows to the computed height over 100 ms while the arrow turns over
                    // 200 ms.
                    listBanks.AddHeight(listHeight, 100);
                });
            }
            else
            {
                HideBankList();
            }
        }

        public void HideBankList()
        {
            arrow.Rotate(0, 200);
            // The list collapses over 100 ms; the views are hidden 120 ms later, once the collapse
            // has finished, and Continue is shown again.
            listBanks.SetHeight(0, 100);
            ActionUtils.RunAfter(() =>
            {
                horizontalDivisor.SetVisible(false);
                btnContinue.SetVisible(true);
                listBanks.SetVisible(false);
            }, 120);
        }

        public override void OnHomeButtonClick()
        {
            CloseActivity();
            base.OnHomeButtonClick();
        }

        public override void OnBackPressed()
        {
            // Back closes the open bank list first and leaves the screen only when the list is
            // already closed.
            if (listBanks.IsVisible())
            {
                HideBankList();
            }
            else
            {
                CloseActivity();
                base.OnBackPressed();
            }
        }

        public void CloseActivity()
        {
            Finish();
            // Uses the same slide animation for both the entering and the exiting screen.
            OverridePendingTransition(Resource.Animation.slide_in_right, Resource.Animation.slide_in_right);
        }

        public bool OnTouch(View? v, MotionEvent? e)
        {
            // Touches on the scroll view, or any touch when the list was not shortened, let the
            // parent intercept again; touches on a shortened list stop the parent from
            // intercepting so the list scrolls by itself.
            if (v == scrollView || canScroll)
            {
                listBanks.Parent.RequestDisallowInterceptTouchEvent(false);
            }
            else if (v == listBanks)
            {
                listBanks.Parent.RequestDisallowInterceptTouchEvent(true);
            }
            // Returning false leaves normal touch handling to the view itself.
            return false;
        }

        public void StartSummaryActivity()
        {
            Intent intent = new Intent(this, typeof(TransferRequestSummaryActivity));

            if (sendReceiptSwitch.Checked)
            {
                // Responsible data and the notify flag are written onto the selected account only
                // when the switch is on, and travel to the summary screen in its JSON; with the
                // switch off the flag is cleared, as an earlier continue may have set it.
                selectedBankAccountInfo!.ResponsibleName = responsibleNameText.Text;
                selectedBankAccountInfo!.ResponsibleEmail = responsibleEmailText.Text;
                selectedBankAccountInfo!.ResponsiblePhone = responsibleMobilePhoneText.Text;
                selectedBankAccountInfo!.ResponsibleMessage = responsibleObservationsText.Text;
                selectedBankAccountInfo.NotifyThirdPartyOnConfirmation = true;
            }
            else
            {
                selectedBankAccountInfo!.NotifyThirdPartyOnConfirmation = false;
            }

            // The amount goes as a decimal extra; the account and the summary go as JSON strings
            // under "bankAccountInfo" and "transferSummaryModel".
            IntentUtils.PutExtra(intent, "value", value);
            intent.PutExtra("bankAccountInfo", JsonConvert.SerializeObject(selectedBankAccountInfo));
            intent.PutExtra("transferSummaryModel", JsonConvert.SerializeObject(transferSummaryModel));
            StartActivity(intent);
        }

        public override void OnKeyboardOpen()
        {
            // Keeps Continue hidden while the list is open, even when the keyboard appears.
            if (listBanks.IsVisible())
            {
                btnContinue.SetVisible(false);
            }
            base.OnKeyboardOpen();
        }

        public void UpdateResponsibleInfo(BankAccountInfoModel bankAccountInfo)
        {
            // The name comes from the account's Name, and the phone is masked before display;
            // observations are left as they are.
            responsibleNameText.Text = bankAccountInfo.Name;
            responsibleMobilePhoneText.Text = PhoneMaskViewModel.Mask(bankAccountInfo.ResponsiblePhone);
            responsibleEmailText.Text = bankAccountInfo.ResponsibleEmail;
        }

        public static void Start(Activity activity)
        {
            GarmeroMainThread.InvokeOnMainThreadAsync(async () =>
            {
                var progressDialog = GarmeroProgressDialog.Create(activity);

                var request = await ApiFinanceActions.GetDetailedBalance();

                progressDialog.Dismiss();

                // On success the balance is passed under ACCOUNT_BALANCE_PARAM and the screen
                // opens for a result; on failure a snackbar is shown and nothing opens. Either
                // way, the progress dialog has already been dismissed.
                if (request.GetResponse(out DetailedBalanceModel model))
                {
                    var intent = new Intent(activity, typeof(TransferRequestActivity));
                    IntentUtils.PutExtra(intent, ACCOUNT_BALANCE_PARAM, model.Balance);
                    activity.StartActivityForResult(intent, TransferRequestActivity.REQUEST_CODE);
                }
                else
                {
                    GarmeroSnackbar.Show(activity, request);
                }
            });
        }
    }
}
