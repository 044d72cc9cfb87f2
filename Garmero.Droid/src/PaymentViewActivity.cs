/*
 * Shows one payment's detail screen: an information card, an interest/fine/discount card,
 * documents, message history and a restore panel, plus a floating action menu built from the
 * payment's allowed actions. The current payment lives in mPaymentModel. FillFields copies it into
 * every card, while RefreshPayment reloads it from the API by id and then refills.
 * Pull-to-refresh, results from child screens, restores and the static helpers
 * (FillFieldsIfOpened, RefleshPaymentIfOpened) all end in one of these two paths, and most of them
 * also call SetNecessaryUpdate. The static Start overloads close any open instance and launch a
 * new one with the model placed in the intent.
 */
using System;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using AndroidX.SwipeRefreshLayout.Widget;
using Garmero.Core;
using Garmero.Core.Managers.Segment.Trackers;
using Garmero.Droid.Components.SnackBar;
using Garmero.Droid.Utils;
using Garmero.Droid.Utils.Views;
using Garmero.Droid.Views.MyCustomers.Customer.Detail.Activities;
using Garmero.Droid.Views.Payment.Components;
using Clans.Fab;

namespace Garmero.Droid
{
    [Activity(Theme = "@style/MyTheme.NoWindowTranslucentStatus")]
    public class PaymentViewActivity : BaseCompatActivity, SwipeRefreshLayout.IOnRefreshListener
    {
        private LinearLayout mCardsBackgroundLayout;
        
        private SwipeRefreshLayout mSwipeRefreshLayout;
        private FloatingActionMenu mFabMenu;

        private PaymentInformationView mPaymentInformationView;
        private InterestFineDiscountDisplayView mPaymentInterestView;
        private PaymentDocumentView mPaymentDocumentView;
        private PaymentMessageHistoryView mPaymentMessageHistoryView;
        private RestoreInfoView mRestoreInfoView;

        private GarmeroProgressDialog mGarmeroProgressDialog;

        /// <summary>
        /// Request code used when this screen starts the invoice screen and payment actions, and
        /// when the id-based Start opens it for result.
        /// </summary>
        public static int REQUEST_CODE = 410;
        
        /// <summary>
        /// The payment being shown. OnCreate sets it from the launching intent; later it is
        /// replaced by FillFields given a non-null model, or by RefreshPayment. The click callbacks
        /// read it at click time, so they act on the latest copy.
        /// </summary>
        private PaymentModel mPaymentModel;

        protected override int LayoutResource => Resource.Layout.PaymentView;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            
            SetToolbarTitle(Resource.String.title_payment_detail);
            
            // Uses the same slide-from-bottom animation for both sides of this transition.
            OverridePendingTransition(Resource.Animation.activity_from_bottom, Resource.Animation.activity_from_bottom);
            
            // When the base class reports it is needed, the parent screen is switched to the
            // all-payments tab.
            if (ChangeToParentFragmentIsNeeded())
            {
                ChangeToParentFragment(SideBarTabId.PAYMENT_ALL);
            }

            // One progress dialog is created for the activity and kept hidden. FillFields and
            // RefreshPayment show it and dismiss it around their work.
            mGarmeroProgressDialog = GarmeroProgressDialog.Create(this);
            mGarmeroProgressDialog.Dismiss();

            mCardsBackgroundLayout = FindViewById<LinearLayout>(Resource.Id.cardsBackgroundLayout);

            // PullToRefresh
            mSwipeRefreshLayout = FindViewById<SwipeRefreshLayout>(Resource.Id.swipeRefreshLayout);
            mSwipeRefreshLayout.SetOnRefreshListener(this);
            mSwipeRefreshLayout.SetColorSchemeColors(new int[] { ColorUtils.PRIMARY });

            mFabMenu = FindViewById<FloatingActionMenu>(Resource.Id.fabMenu);
            FabUtils.SetGarmeroDefaultConfig(mFabMenu, mCardsBackgroundLayout);
            mFabMenu.IconAnimated = false;
            
            mPaymentInformationView = FindViewById<PaymentInformationView>(Resource.Id.paymentInformationView);
            mPaymentInformationView.OnEditClicked = () => { PaymentInformationEditActivity.Start(this, mPaymentModel); };
            mPaymentInformationView.OnCustomerNameClicked = () =>
            {
                // The progress dialog covers the launch of the next screen and closes itself after
                // a short delay. The subscription and dunning handlers below follow the same
                // pattern.
                mGarmeroProgressDialog.Show();
                CustomerDetailViewActivity.Start(this, mPaymentModel.Customer, true);
                mGarmeroProgressDialog.DelayedDismiss(200);
            };
            mPaymentInformationView.OnSubscriptionDescriptionClicked = () =>
            {
                mGarmeroProgressDialog.Show();
                SubscriptionDetailActivity.Start(this, mPaymentModel.Subscription);
                mGarmeroProgressDialog.DelayedDismiss(200);
            };
            mPaymentInformationView.OnPaymentDunningClicked = () =>
            {
                mGarmeroProgressDialog.Show();
                PaymentDunningViewActivity.Start(this, mPaymentModel.PaymentDunningInfo.PaymentDunningId);
                mGarmeroProgressDialog.DelayedDismiss(200);
            };
            mPaymentInformationView.OnInvoiceClicked = () =>
            {
                // Opened with REQUEST_CODE so its result comes back through OnActivityResult.
                CustomerInvoiceViewActivity.Start(this, mPaymentModel.InvoiceInfo.Id, REQUEST_CODE);
            };
            mPaymentInformationView.OnAnticipationClicked = () =>
            {
                AnticipationHelper.ResolveAnticipationActivity(this, mPaymentModel.AnticipationInfo.Id);
            };

            mPaymentInterestView = FindViewById<InterestFineDiscountDisplayView>(Resource.Id.paymentInterestView);
            mPaymentInterestView.OnEditClicked = () => { PaymentInterestFineEditActivity.Start(this, mPaymentModel); };
            
            mPaymentDocumentView = FindViewById<PaymentDocumentView>(Resource.Id.paymentDocumentView);
            mPaymentMessageHistoryView = FindViewById<PaymentMessageHistoryView>(Resource.Id.paymentMessageHistoryView);

            mRestoreInfoView = FindViewById<RestoreInfoView>(Resource.Id.restoreInfoView);
            
            // A restore hands back the restored model. It is cast to PaymentModel, redrawn, and
            // SetNecessaryUpdate is called.
            mRestoreInfoView.OnRestored = (paymentModel) =>
            {
                FillFields(paymentModel.Cast<PaymentModel>());
                SetNecessaryUpdate();
            };
            
            // Start adds PARAM_UPDATE_NECESSARY when the current fragment is a PaymentFragment.
            if (Intent.GetBooleanExtra(PARAM_UPDATE_NECESSARY, false))
            {
                SetNecessaryUpdate();
            }
            
            // The initial model comes only from the intent; no API call is made when the screen
            // opens.
            FillFields(IntentUtils.GetModel<PaymentModel>(Intent));

            // A disabled account hides the action menu and shows an explanatory dialog; the cards
            // stay visible.
            if (Account.IsDisabled())
            {
                ViewVisibilityUtils.SetVisible(mFabMenu, false);
                MaterialDialogManager.Create(this, GetString(Resource.String.accountdisabled), GetString(Resource.String.account_disabled_description));
            }

            // The anticipation reminder is not shown during OnCreate but from the base class's
            // AfterPosted event.
            AfterPosted += SendOpenChargeAnticipationPromoPopupEventIfCan;
        }

        private void BuildFabOptions()
        {
            // The menu is cleared first because FillFields rebuilds it on every refill; without
            // this, buttons from earlier fills would accumulate.
            mFabMenu.RemoveAllMenuButtons();
            foreach (var fabOption in PaymentActionsMethods.BuildAllowedActions(mPaymentModel))
            {
                // Allowed actions are further filtered to those CanShowActionOnAndroidDetail
                // accepts. Each button logs the choice with the tracker, then hands the action to
                // PaymentUserActions with REQUEST_CODE and null as its second argument.
                if (PaymentActionsMethods.CanShowActionOnAndroidDetail(fabOption))
                {
                    FabUtils.AddButton(mFabMenu, this, fabOption, "payment.action", async delegate
                    {
                        PaymentTracker.OnActionSelected(mPaymentModel, fabOption, true);
                        await PaymentUserActions.OnPaymentActionSelected(this, null, mPaymentModel, fabOption, REQUEST_CODE);
                    });
                }
            }
        }

        /// <summary>
        /// Refills from the current mPaymentModel without replacing it.
        /// </summary>
        private void FillFields()
        {
            FillFields(null);
        }

        /// <summary>
        /// A null model keeps the current one, which RefreshPayment relies on after storing the
        /// fetched payment. The two synchronous cards are filled first. The document and message
        /// history views are then awaited in turn before the dialog is dismissed. Being async void,
        /// callers cannot await its completion.
        /// </summary>
        public async void FillFields(PaymentModel paymentModel)
        {
            if (paymentModel.IsNotNull())
            {
                mPaymentModel = paymentModel;
            }
            
            mGarmeroProgressDialog.Show();
            
            BuildFabOptions();
            
            mPaymentInformationView.SetPaymentAndFill(mPaymentModel);
            mPaymentInterestView.SetPaymentAndFill(mPaymentModel);

            await mPaymentDocumentView.SetPaymentAndFill(mPaymentModel);
            await mPaymentMessageHistoryView.SetPaymentAndFill(mPaymentModel);

            mRestoreInfoView.SetPayment(mPaymentModel);
            
            DialogUtils.TryDismiss(mGarmeroProgressDialog);
        }

        public async Task RefreshPayment()
        {
            await RefreshPayment(mPaymentModel.Id);
        }

        /// <summary>
        /// The progress dialog is skipped during pull-to-refresh, where the swipe spinner already
        /// shows progress. On a failed request the shown model stays as it was; either way the
        /// spinner is stopped and the dialog dismissed.
        /// </summary>
        public async Task RefreshPayment(string paymentId)
        {
            if (mSwipeRefreshLayout.Refreshing == false)
            {
                mGarmeroProgressDialog.Show();
            }

            ApiGenericRequest responseService = await ApiPaymentActions.Get(paymentId);
            if (responseService.ResponseRequest)
            {
                mPaymentModel = ObjectUtils.Cast<PaymentModel>(responseService.ResponseGet);
                
                FillFields();
            }
            
            mSwipeRefreshLayout.Refreshing = false;
            mGarmeroProgressDialog?.Dismiss();
        }
        
        /// <summary>
        /// Pull-to-refresh callback; reloads the current payment by its id.
        /// </summary>
        public async void OnRefresh()
        {
            await RefreshPayment();
        }

        public override void OnCreateMenu(IMenu item)
        {
            // The delete menu item is shown only when the current payment allows deletion.
            DeleteItem.SetVisible(mPaymentModel.CanDelete);

            base.OnCreateMenu(item);
        }

        public override bool OnMenuItemSelected(IMenuItem item)
        {
            if (item == DeleteItem)
            {
                // Once DeletePayment calls back, the update flag is set and the screen closes to
                // the right.
                PaymentHelper.DeletePayment(this, mPaymentModel, delegate
                {
                    SetNecessaryUpdate();
                    OnHomeButtonClick();
                });
                return true;
            }

            return base.OnMenuItemSelected(item);
        }

        protected override async void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data)
        {
            try
            {
                // Only the document screen's updateDocuments=true refreshes the documents and
                // returns early; any other returned intent goes on to the result handling below.
                if (data != null)
                {
                    // Starts true, so if reading the extra throws, the documents are still
                    // refreshed and the method returns.
                    bool updateDocuments = true;

                    try
                    {
                        updateDocuments = data.GetBooleanExtra("updateDocuments", false);
                    }
                    catch
                    {
                        // ignored
                    }

                    if (updateDocuments)
                    {
                        await mPaymentDocumentView.SetPaymentAndFill(mPaymentModel);
                        return;
                    }
                }

                // Non-OK results do nothing here beyond the base call in finally.
                if (resultCode == Result.Ok)
                {
                    // Request code 844 only records a share event with the tracker.
                    if (requestCode == 844)
                    {
                        AppTracker.PaymentShare();
                        return;
                    }

                    // Prefers the model returned by the child screen. If it sent none, the payment
                    // is fetched again by id.
                    if (IntentUtils.TryGetModel(data, out PaymentModel paymentModel))
                    {
                        FillFields(paymentModel);
                    }
                    else
                    {
                        await RefreshPayment();
                    }

                    SetNecessaryUpdate();
                }
            }
            finally
            {
                // Runs on every path, including the early returns above.
                base.OnActivityResult(requestCode, resultCode, data);
            }
        }
        
        public override void OnHomeButtonClick()
        {
            ActivityUtils.CloseActivityToRight(this);
        }

        public override void OnBackPressed()
        {
            // Back first closes an open action menu; only a later press leaves the screen.
            if (ObjectUtils.IsNotNull(mFabMenu) && mFabMenu.IsOpened)
            {
                mFabMenu.Close(true);
                return;
            }
            
            OnHomeButtonClick();
        }

        public static void Start(Activity activity, PaymentModel paymentModel, bool forResult = false)
        {
            Start(activity, paymentModel, false, false, forResult);
        }

        public static void Start(Activity activity, PaymentModel paymentModel, bool updateFragmentIfOpened, bool changeToParentFragmentIfNecessary, bool forResult, int requestCode = 0)
        {
            // Any open PaymentViewActivity is closed first, so the new instance replaces it.
            CloseActivity<PaymentViewActivity>();

            // If the caller's activity is no longer active, the app's current activity launches
            // the screen instead.
            if (ActivityUtils.IsActive(activity) == false)
            {
                activity = GarmeroAndroid.CurrentActivity;
            }

            var intent = new Intent(activity, typeof(PaymentViewActivity));
            IntentUtils.PutModel(intent, paymentModel);

            // With updateFragmentIfOpened, an open PaymentFragment causes PARAM_UPDATE_NECESSARY
            // to be set. Otherwise, only if changeToParentFragmentIfNecessary is true,
            // PARAM_CHANGE_TO_PARENT_FRAGMENT_NEEDED is set instead.
            if (updateFragmentIfOpened)
            {
                if (BaseFragment.CurrentFragment is PaymentFragment)
                {
                    intent.PutExtra(PARAM_UPDATE_NECESSARY, true);
                }
                else if (changeToParentFragmentIfNecessary)
                {
                    intent.PutExtra(PARAM_CHANGE_TO_PARENT_FRAGMENT_NEEDED, true);
                }
            }

            // requestCode defaults to 0 and is used only when forResult is true.
            if (forResult)
            {
                activity.StartActivityForResult(intent, requestCode);
            }
            else
            {
                activity.StartActivity(intent);
            }
        }

        /// <summary>
        /// Loads the payment by id first, then opens it for result with REQUEST_CODE. On failure
        /// the API's error message is shown in a snackbar and nothing opens.
        /// </summary>
        internal static async void Start(Activity activity, string paymentId)
        {
            var garmeroProgress = GarmeroProgressDialog.Create(activity);

            var apiGenericRequest = await ApiPaymentActions.Get(paymentId);
            garmeroProgress.Dismiss();

            if (apiGenericRequest.ResponseRequest)
            {
                Start(activity, ObjectUtils.Cast<PaymentModel>(apiGenericRequest.ResponseGet), false, false, true, REQUEST_CODE);
            }
            else
            {
                GarmeroSnackbar.Build(activity).WithText(apiGenericRequest.ErrorMessage).Show(true);
            }
        }
        
        private void SendOpenChargeAnticipationPromoPopupEventIfCan()
        {
            // Shows a reminder only when the financial module exists and the payment's
            // anticipation is awaiting contract agreement. The positive button opens the
            // anticipation screen for that anticipation.
            if (SharedModules.HasFinancial() && mPaymentModel.AnticipationInfo.IsNotNull() && mPaymentModel.AnticipationInfo.StatusEnum == StatusEnum.AWAITING_CONTRACT_AGREEMENT)
            {
                MaterialDialog dialog = MaterialDialogManager.Create(this, Resource.String.payment_anticipation_need_sign, "Esta cobrança possui uma antecipação aguardando sua assinatura");
                dialog?.SetPositiveButton(Resource.String.promotional_campaign_charge_anticipation_signature_pending_detail_button_title,  new Action(() =>
                {
                    AnticipationHelper.ResolveAnticipationActivity(this, mPaymentModel.AnticipationInfo.Id);
                }));
                dialog?.SetNegativeButton(Resource.String.no);
            }
        }

        /// <summary>
        /// Lets other screens push changes into an open detail screen: this one reloads from the
        /// API, while FillFieldsIfOpened redraws with the given model. Both set the update flag,
        /// and both do nothing when no instance is open.
        /// </summary>
        public static async void RefleshPaymentIfOpened()
        {
            if (IsActivityOpened<PaymentViewActivity>(out var paymentViewActivity))
            {
                await paymentViewActivity.RefreshPayment();
                paymentViewActivity.SetNecessaryUpdate();
            }
        }

        public static void FillFieldsIfOpened(PaymentModel paymentModel)
        {
            if (IsActivityOpened<PaymentViewActivity>(out var paymentViewActivity))
            {
                paymentViewActivity.FillFields(paymentModel);
                paymentViewActivity.SetNecessaryUpdate();
            }
        }
    }
}
