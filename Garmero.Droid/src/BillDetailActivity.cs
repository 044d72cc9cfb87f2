/*
 * Shows one bill's details and lets the user cancel it. The bill arrives in one of two ways. An ID
 * extra is fetched through ApiBillActions.Get behind a loading layout that has a retry action. A
 * whole model stored in the intent is shown at once without a request. Both paths end in
 * RetrieveFields, which fills the views and invalidates the menu so that OnCreateMenu can reveal
 * the delete item for bills that allow cancelling. Deleting and update notifications refetch or
 * close the screen through Remove and GetBill, which rely on mBillModel having been set first.
 */
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Widget;
using Garmero.Core;
using Garmero.Core.Managers;
using Garmero.Core.Models;
using Garmero.Droid.Utils.Views;

namespace Garmero.Droid
{
    [Activity(Label = "", Theme = "@style/MyTheme.NoWindowTranslucentStatus", ScreenOrientation = ScreenOrientation.Unspecified, WindowSoftInputMode = SoftInput.AdjustResize)]
    public class BillDetailActivity : BaseCompatActivity
    {
        /// <summary>
        /// Intent extra holding the bill ID. When it is present the bill is fetched; otherwise
        /// OnCreate reads a serialized BillModel from the intent.
        /// </summary>
        public const string PARAM_BILL_ID = "billId";

        /// <summary>
        /// The bill being displayed. It stays null until the intent model is read or GetBill
        /// succeeds, which is why OnCreateMenu checks it before reading CanBeCancelled.
        /// </summary>
        private BillModel mBillModel;
        private TextView mIdentificationText;
        private TextView mStatusText;
        private TextView mSchedulingDateText;
        private TextView mDueDateText;
        private TextView mValueText;
        private TextView mDiscountText;
        private TextView mDescriptionText;
        private TextView mBankText;
        private TextView mCompanyNameText;
        private TextView mPaymentDateText;
        private Button mReceiptButton;
        private GarmeroLoadingLayout mLoadingLayout;
        private CardInformationView mCardInformationView;
        private CardViewArrowButton mCardViewArrowButton;

        protected override int LayoutResource => Resource.Layout.Activity_Bill_Detail;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            SetToolbarTitle(Resource.String.bill_detail);
            SetDeleteItemTitle(Resource.String.bill_delete);

            // The same no-change animation is used for entering and leaving, so the activity
            // appears without a transition.
            OverridePendingTransition(Resource.Animation.layout_not_changed_animation, Resource.Animation.layout_not_changed_animation);

            mIdentificationText = FindViewById<TextView>(Resource.Id.identificationText);
            mStatusText = FindViewById<TextView>(Resource.Id.status);
            mSchedulingDateText = FindViewById<TextView>(Resource.Id.scheduleDateText);
            mDueDateText = FindViewById<TextView>(Resource.Id.dueDateText);
            mValueText = FindViewById<TextView>(Resource.Id.valueText);
            mDiscountText = FindViewById<TextView>(Resource.Id.discountText);
            mDescriptionText = FindViewById<TextView>(Resource.Id.descriptionText);
            mBankText = FindViewById<TextView>(Resource.Id.bankText);
            mCompanyNameText = FindViewById<TextView>(Resource.Id.companyNameText);
            mReceiptButton = FindViewById<Button>(Resource.Id.receiptButton);
            mPaymentDateText = FindViewById<TextView>(Resource.Id.paymentDateText);

            mLoadingLayout = FindViewById<GarmeroLoadingLayout>(Resource.Id.loadingLayout);

            mCardInformationView = FindViewById<CardInformationView>(Resource.Id.cardInformationView);

            mCardViewArrowButton = FindViewById<CardViewArrowButton>(Resource.Id.cardViewArrowButton);
            // The arrow button opens the bill tab with no side-bar action. RetrieveFields shows it
            // only for failed bills.
            mCardViewArrowButton.SetText(Resource.String.see_failed_bill_content);
            mCardViewArrowButton.OnClick(() =>
            {
                FragmentViewActivity.Start(this, SideBarTabId.BILL, SideBarActionId.INVALID);
            });

            if (Intent.HasExtra(PARAM_BILL_ID))
            {
                // ID path: the first fetch starts immediately. The same fetch is reused as the
                // retry action and reads the ID from the intent each time.
                ActionUtils.Run(async () => await GetBill(Intent.GetStringExtra(PARAM_BILL_ID)));

                mLoadingLayout.OnTryAgainAction = async () => await GetBill(Intent.GetStringExtra(PARAM_BILL_ID));

            }
            else
            {
                // Model path: nothing is loaded, so the loading layout is finished before the
                // fields are filled from the intent's model.
                mLoadingLayout.FinishLoading();

                mBillModel = Intent.GetModel<BillModel>();

                RetrieveFields();
            }
        }

        /// <summary>
        /// Copies mBillModel into the views and runs again after every successful GetBill. Every
        /// branch sets visibility explicitly except the company row, which is only ever shown.
        /// </summary>
        private void RetrieveFields()
        {
            // With a receipt URL, the button opens it in WebViewActivity under the key url.
            // Without one, the button is hidden.
            if (!string.IsNullOrEmpty(mBillModel.TransactionReceiptUrl))
            {
                mReceiptButton.SetOnClickListener(() => this.StartActivity<WebViewActivity>(BundleUtils.Create("url", mBillModel.TransactionReceiptUrl)));
            }
            else
            {
                mReceiptButton.SetVisible(false);
            }

            // Rebuilds the menu so that OnCreateMenu sees the loaded bill and can show the delete
            // item.
            InvalidateOptionsMenu();

            mIdentificationText.Text = IdentificationFieldMaskViewModel.Mask(mBillModel.IdentificationField, true);
            mStatusText.Text = BillHelper.TranslateStatus(mBillModel.StatusEnum);
            // The colour is looked up by a key built from the raw status, so a status S reads the
            // colour entry Default.S.
            mStatusText.SetTextColor(ColorUtils.GetColorFromData("Default." + mBillModel.Status));
            mDueDateText.Text = DateFormat.GetDateStringFormatted(mBillModel.DueDate);
            mValueText.Text = ValueFormat.FormatWithCurrencySymbol(mBillModel.Value);
            mDiscountText.Text = ValueFormat.FormatWithCurrencySymbol(mBillModel.Discount);
            mDescriptionText.Text = string.IsNullOrEmpty(mBillModel.Description) ? GetString(Resource.String.no_description) : mBillModel.Description;

            if (string.IsNullOrEmpty(mBillModel.BankId))
            {
                mBankText.SetText(Resource.String.without_bank_account);
            }
            else
            {
                var bankName = BankService.GetBankNameById(mBillModel.BankId);
                mBankText.Text = bankName;
            }

            mSchedulingDateText.Text = DateFormat.GetDateStringFormatted(mBillModel.ScheduleDate);

            // Paid bills show the payment date in place of the scheduling date. The scheduling
            // text is still set above, but its row is hidden.
            if (mBillModel.StatusEnum.IsPaid())
            {
                mSchedulingDateText.SetParentVisible(false);
                mPaymentDateText.SetParentVisible(true);
                mPaymentDateText.Text = DateFormat.GetDateStringFormatted(mBillModel.PaymentDate);
            }
            else
            {
                mSchedulingDateText.SetParentVisible(true);
                mPaymentDateText.SetParentVisible(false);
            }

            if (mBillModel.IdentificationField.IsUtilityBill() && mBillModel.CompanyName != null)
            {
                mCompanyNameText.Text = mBillModel.CompanyName;
                mCompanyNameText.SetParentVisible(true);
            }

            // A discount of zero or less hides the discount row, even though its text was already
            // formatted above.
            if (mBillModel.Discount <= 0)
            {
                mDiscountText.SetParentVisible(false);
            }

            if (mBillModel.StatusEnum.IsFailed())
            {
                // More than one fail reason picks the plural title; zero or one picks the singular
                // title.
                if (mBillModel.FailReasons.Count > 1)
                {
                    mCardInformationView.SetTitle(Resource.String.failed_several_bills);
                }
                else
                {
                    mCardInformationView.SetTitle(Resource.String.failed_one_bill);
                }

                mCardInformationView.SetBody(mBillModel.GetFailReason());
                mCardInformationView.SetVisible(true);
                mCardViewArrowButton.SetVisible(true);
            }
            else
            {
                mCardInformationView.SetVisible(false);
                mCardViewArrowButton.SetVisible(false);
            }
        }

        /// <summary>
        /// Shows the delete item only once a bill is loaded and reports CanBeCancelled. Otherwise
        /// its visibility is left as the base class has it.
        /// </summary>
        public override void OnCreateMenu(IMenu item)
        {
            if (mBillModel.IsNotNull() && mBillModel.CanBeCancelled)
            {
                DeleteItem.SetVisible(true);
            }

            base.OnCreateMenu(item);
        }

        public override bool OnMenuItemSelected(IMenuItem item)
        {
            if (item == DeleteItem)
            {
                // Asks for confirmation before cancelling. Only the positive button calls Remove,
                // and the item is still passed on to the base handler.
                MaterialDialog dialog = MaterialDialogManager.Create(this, GetString(Resource.String.message_cancel_user_invoice), GetString(Resource.String.body_cancel_user_invoice));

                dialog.SetPositiveButton(GetString(Resource.String.delete), async (sender, e) => await Remove());
                dialog.SetNegativeButton(GetString(Resource.String.atention_cancel));
            }

            return base.OnMenuItemSelected(item);
        }

        public override void OnBackPressed()
        {
            // The right-side close runs before the base back handling, and the home button repeats
            // the same order.
            this.CloseActivityToRight();
            
            base.OnBackPressed();
        }

        public override void OnHomeButtonClick()
        {
            this.CloseActivityToRight();
            
            base.OnHomeButtonClick();
        }

        /// <summary>
        /// Cancels the bill through BillHelper.Remove. The callback first flags an update. It then
        /// closes the screen if the bill was deleted, or refetches it if not, so the shown status
        /// follows the server.
        /// </summary>
        private async Task Remove()
        {
            await BillHelper.Remove(this, mBillModel, async (isDeleted) =>
            {
                SetNecessaryUpdate();

                if (isDeleted)
                {
                    this.CloseActivityToRight();
                }
                else
                {
                    await UpdateBill();
                }
            });
        }

        /// <summary>
        /// Fetches the bill by ID and stores it into mBillModel through the loading layout's
        /// response check. A failed request shows the network-problem state, whose retry action
        /// calls this method again.
        /// </summary>
        private async Task GetBill(string billId)
        {
            mLoadingLayout.StartIfLoadingCompleted();

            var response = await ApiBillActions.Get(billId);

            if (mLoadingLayout.GetRequestResponse(response, out mBillModel))
            {
                // The update flag is set on every successful fetch, before the code decides
                // whether the bill is still shown.
                SetNecessaryUpdate();

                // A cancelled bill has nothing left to show or act on, so the activity closes
                // instead of filling the fields.
                if (mBillModel.StatusEnum.IsCancelled())
                {
                    this.CloseActivityToRight();
                }
                else
                {
                    RetrieveFields();

                    InvalidateOptionsMenu();

                    mLoadingLayout.FinishLoading();
                }
            }
            else
            {
                mLoadingLayout.NetworkProblem();
            }
        }

        private async Task UpdateBill()
        {
            // Refetches using the ID of the bill already held, so mBillModel must be non-null at
            // this point.
            await GetBill(mBillModel.Id);
        }

        /// <summary>
        /// Refreshes after the base handling. Because the method is async void, callers do not wait
        /// for the refetch.
        /// </summary>
        public override async void OnNecessaryUpdate()
        {
            base.OnNecessaryUpdate();

            await UpdateBill();
        }

        /// <summary>
        /// Starts this activity for a result with only the bill ID, which sends OnCreate down the
        /// fetch path.
        /// </summary>
        public static void Start(Activity baseCompatActivity, string billId)
        {
            ActivityUtils.StartActivityForResult(baseCompatActivity, typeof(BillDetailActivity), BundleUtils.Create(PARAM_BILL_ID, billId));
        }
    }
}
