/*
 * Shows one customer's details and the actions allowed for them. It reads the customer from the
 * launching intent, fills the information card, notification block and restore view, and rebuilds
 * the toolbar menu from CustomerService.BuildAllowedActions without the restore action. Menu
 * choices delete the customer after a confirmation dialog, open the credit bureau report request
 * or open the edit screen. A returned update or a restore replaces the held model and refills the
 * views. The two static Start overloads open the screen for a result; the async one first loads
 * the customer by id.
 */
using System;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.Widget;
using Garmero.Core;
using Garmero.Core.Models.Customer.Enums;
using Garmero.Core.Models.Error;
using Garmero.Droid.Components.SnackBar;
using Garmero.Droid.Utils.Views;
using Garmero.Droid.Views.MyCustomers.Customer.Detail.Views;
using Garmero.Droid.Views.MyCustomers.CreditBureauReport.Request.Activities;

namespace Garmero.Droid.Views.MyCustomers.Customer.Detail.Activities {
    [Activity(
        Label = "",
        Icon = "@drawable/icon_garmero",
        Theme = "@style/MyTheme.NoWindowTranslucentStatus",
        ScreenOrientation = ScreenOrientation.Unspecified,
        WindowSoftInputMode = SoftInput.AdjustResize)]
    public class CustomerDetailViewActivity : BaseCompatActivity {
        /// <summary>
        /// Request code passed to StartActivityForResult by Start, so callers can match results
        /// from this screen.
        /// </summary>
        public static int REQUEST_CODE = 551;

        /// <summary>
        /// Intent extra key; when true the payments button stays hidden even if the customer has
        /// payments.
        /// </summary>
        private const string HIDE_PAYMENTS_VIEW_OPTION_PARAM = "hidePaymentsViewOption";

        private CustomerInformationDisplayView mCustomerInformationDisplayLayout;
        private CustomerNotificationView mCustomerNotificationLayout;

        private RestoreInfoView mRestoreInfoView;

        private BannerInformationWhiteView mNotificationDisabledInformationView;

        /// <summary>
        /// Customer currently shown; replaced on restore or when an update returns a model, and
        /// read by the menu and every action.
        /// </summary>
        private CustomerModel mCustomerModel;
        private LinearLayout mLayoutItems;

        protected override int LayoutResource => Resource.Layout.activity_customer_detail_view;

        protected override void OnCreate(Bundle bundle) {
            base.OnCreate(bundle);
            OverridePendingTransition(Resource.Animation.fadein, Resource.Animation.fadein);

            SetToolbarTitle(Resource.String.phr_customer_detail_view_toolbar_title);
            SetHomeActionContentDescription(GetString(Resource.String.content_description_back));
            SetDeleteItemTitle(Resource.String.toolbar_customer_detail_delete_customer_title);

            mCustomerModel = IntentUtils.GetModel<CustomerModel>(Intent);
            
            mNotificationDisabledInformationView = FindViewById<BannerInformationWhiteView>(Resource.Id.view_banner_information_customer_notification_disabled);
            mLayoutItems = FindViewById<LinearLayout>(Resource.Id.loayout_puppu_items) ;

            // The payments button appears only when the customer has at least one payment, the
            // caller did not ask to hide it, and a navigation activity exists to switch fragments
            // in.
            if (mCustomerModel.PaymentCount > 0 && !Intent.GetBooleanExtra(HIDE_PAYMENTS_VIEW_OPTION_PARAM, false) && NavigationActivity != null) {
                SetPaymentCountButton();
            }

            mCustomerInformationDisplayLayout = FindViewById<CustomerInformationDisplayView>(Resource.Id.customer_information_display_layout);
            mCustomerInformationDisplayLayout.OnEditClicked = () => CustomerDetailEditActivity.Start(this, mCustomerModel);

            // The notification view is built in code and added to the items layout, not found in
            // the layout.
            mCustomerNotificationLayout = new CustomerNotificationView(this);
            mLayoutItems.AddView(mCustomerNotificationLayout.View);

            mRestoreInfoView = FindViewById<RestoreInfoView>(Resource.Id.restore_info_view);
            // After a restore the returned model becomes current, the screen is flagged for update
            // and the fields and menu are refilled.
            mRestoreInfoView.OnRestored = (customerModel) => {
                this.mCustomerModel = ObjectUtils.Cast<CustomerModel>(customerModel);
                SetNecessaryUpdate();
                FillFields();
            };

            FillFields();
        }

        private void SetPaymentCountButton() {
            string buttonText;
            // More than one payment uses the plural text with the count, such as 3; exactly one
            // uses the singular text with no number.
            if (mCustomerModel.PaymentCount > 1) {
                buttonText = AndroidString.Get(Resource.String.view_payment_mulitple, mCustomerModel.PaymentCount);
            } else {
                buttonText = AndroidString.Get(Resource.String.view_payment_singular);
            }

            var mPaymentsButton = FindViewById<CardViewArrowButton>(Resource.Id.cva_view_customer_payments);
            mPaymentsButton.SetText(buttonText);
            ViewVisibilityUtils.SetVisible(mPaymentsButton, true);

            mPaymentsButton.OnClick(() => {
                mPaymentsButton.EnableAfter(100);
                // Switches the navigation activity to the all-payments tab with its search set to
                // this customer, then closes this screen.
                NavigationActivity?.ChangeFragment<PaymentFragment>(SideBarTabId.PAYMENT_ALL, (fragment) => {
                    fragment.SetSearch(mCustomerModel);
                });
                OnBackPressed();
            });
        }

        private void FillFields() {
            mCustomerInformationDisplayLayout.SetData(mCustomerModel);
            mCustomerNotificationLayout.SetData(mCustomerModel);
            mRestoreInfoView.SetCustomer(mCustomerModel);

            // The banner is shown only when the customer has any mandatory notification.
            ViewVisibilityUtils.SetVisible(mNotificationDisabledInformationView, mCustomerModel.HasAnyMandatoryNotification);
            // Rebuilds the options menu so the listed actions match the current model.
            InvalidateOptionsMenu();
        }

        public override bool OnMenuItemSelected(IMenuItem item) {
            Keyboard.Hide(View);

            // The item id is cast to CustomerAction; ids matching none of the cases fall through
            // to the base handler.
            var selectedOption = ObjectUtils.Cast<CustomerAction>(item.ItemId);

            switch (selectedOption) {
                case CustomerAction.DELETE:
                    var deleteCustomerLayout = LayoutInflater.Inflate(Resource.Layout.item_delete_customer, null);
                    var deletePendingPaymentsCheckBox = deleteCustomerLayout.FindViewById<AppCompatCheckBox>(Resource.Id.cb_delete_customer);

                    var builder = MaterialDialogManager.Create(this, Resource.String.toolbar_customer_detail_delete_customer_title);
                    builder.SetContentView(deleteCustomerLayout);
                    builder.SetNegativeButton(Resource.String.toolbar_customer_detail_delete_customer_button_cancel);
                    // The checkbox is read when confirm is pressed, so its state at that moment
                    // decides whether pending payments are deleted too.
                    builder.SetPositiveButton(Resource.String.toolbar_customer_detail_delete_customer_button_confirm, async (sender, args) => await DeleteCustomer(deletePendingPaymentsCheckBox.Checked));
                    break;

                case CustomerAction.REQUEST_CREDIT_BUREAU_REPORT:
                    CreditBureauReportRequestHostActivity.Start(this, mCustomerModel);
                    break;
                // The Edit action opens the same edit screen as the card's edit icon.
                case CustomerAction.EDIT:
                    CustomerDetailEditActivity.Start(this, mCustomerModel);
                    break;
                default:
                    return base.OnMenuItemSelected(item);
            }

            return true;
        }

        /// <summary>
        /// A progress dialog is shown while deleting. When Deleted is true it toasts, flags an
        /// update and closes. A successful request with Deleted false only dismisses the dialog,
        /// and a failed request toasts the error message.
        /// </summary>
        private async Task DeleteCustomer(bool deletePendingPayments) {
            var progressDialog = GarmeroProgressDialog.Create(this);
            var response = await ApiCustomerActions.Delete(mCustomerModel.Id, deletePendingPayments);

            if (response.ResponseRequest) {
                if(response.ResponseDelete.Deleted) {
                    CustomToast.Create(Resource.String.toolbar_customer_detail_delete_customer_message_success);
                    SetNecessaryUpdate(true);
                    OnBackPressed();
                }
            } else {
                CustomToast.Create(response.ErrorMessage);
            }

            progressDialog.TryDismiss();
        }

        public override void OnHomeButtonClick() {
            base.OnHomeButtonClick();
            OnBackPressed();
        }

        /// <summary>
        /// The home button, a successful delete and the payments button all close through here with
        /// the right-hand transition.
        /// </summary>
        public override void OnBackPressed() {
            base.OnBackPressed();
            ActivityUtils.CloseActivityToRight(this);
        }

        public override void OnNecessaryUpdate(Intent data) {
            base.OnNecessaryUpdate(data);

            // Only an intent carrying a model replaces the customer; the update flag is set in
            // every case.
            if(data != null && IntentUtils.HasModel(data)) {
                mCustomerModel = IntentUtils.GetModel<CustomerModel>(data);
                FillFields();
            }

            SetNecessaryUpdate();
        }

        public override bool OnCreateOptionsMenu(IMenu menu) {
            var actionTuples = CustomerService.BuildAllowedActions(mCustomerModel);
            // Restore is dropped from the toolbar actions; restoring goes through the
            // RestoreInfoView instead.
            actionTuples.RemoveAll((tuple) => tuple.Item1 == CustomerAction.RESTORE);
            ToolbarMenuUtils.BuildActions(menu, this, actionTuples);
            return base.OnCreateOptionsMenu(menu);
        }

        /// <summary>
        /// Being async void, the caller does not wait for it. The progress dialog is dismissed
        /// before the result is checked, and a failed load shows a snackbar instead of opening the
        /// screen.
        /// </summary>
        internal static async void Start(Activity activity, string customerId, bool hidePaymentsCount) {
            var garmeroProgress = GarmeroProgressDialog.Create(activity);
            var response = await ApiCustomerActions.Get(customerId);
            garmeroProgress.Dismiss();

            if (response.ResponseRequest) {
                Start(activity, ObjectUtils.Cast<CustomerModel>(response.ResponseGet), hidePaymentsCount);
            } else {
                GarmeroSnackbar.Build(activity)
                    .WithText(response.ErrorMessage)
                    .Show(true);
            }
        }

        internal static void Start(Activity activity, CustomerModel customerModel, bool hidePaymentsCount) {
            var intent = new Intent(activity, typeof(CustomerDetailViewActivity));
            IntentUtils.PutModel(intent, customerModel);
            intent.PutExtra(HIDE_PAYMENTS_VIEW_OPTION_PARAM, hidePaymentsCount);
            activity.StartActivityForResult(intent, REQUEST_CODE);
        }
    }
}
