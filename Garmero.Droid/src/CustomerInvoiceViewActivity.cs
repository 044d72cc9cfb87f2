/*
 * Shows one customer invoice and lets the user edit it, run the actions its state allows, refresh
 * it, and save it. Fill is the central step: it stores the invoice and its taxes, records
 * baselines for both, rebuilds the action menu, refills the subviews and the pendency card, and
 * sets Save visibility. Edits come back from child activities through OnActivityResult and change
 * the working models. HasChanges compares those models with the baselines, both for Save
 * visibility and before a refresh discards edits. Saving goes either through an update-summary
 * activity or straight to CustomerInvoiceHelper.Update, and both paths end in Fill.
 */
using System;
using Android.App;
using Android.Content;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Runtime;
using Android.Views;
using AndroidX.AppCompat.Widget;
using Android.Widget;
using AndroidX.SwipeRefreshLayout.Widget;
using Garmero.Core;
using Garmero.Droid.Components.SnackBar;
using Garmero.Droid.Utils;
using Garmero.Droid.Utils.Views;
using Garmero.Droid.Views.MyCustomers.Customer.Detail.Activities;
using Clans.Fab;
using AlertDialog = AndroidX.AppCompat.App.AlertDialog;

namespace Garmero.Droid
{
    [Activity(Theme = "@style/MyTheme.NoWindowTranslucentStatus")]
    public class CustomerInvoiceViewActivity : BaseCompatActivity
    {
        /// <summary>
        /// Start uses this code whenever it is called with the default requestCode of -1.
        /// </summary>
        public static readonly int REQUEST_CODE = 782;

        /// <summary>
        /// The working invoice, which edits change, and its baseline, which Fill records for
        /// HasChanges.
        /// </summary>
        private CustomerInvoiceModel mCustomerInvoiceModel;
        private CustomerInvoiceModel mOldCustomerInvoiceModel;

        /// <summary>
        /// The working taxes, taken from the invoice's Taxes in Fill, and their baseline for change
        /// detection.
        /// </summary>
        private CustomerInvoiceTaxesModel mInvoiceTaxesModel;
        private CustomerInvoiceTaxesModel mOldInvoiceTaxesModel;

        private TextView mEstimatedTaxesText;

        private FloatingActionMenu mFabMenu;
        private SwipeRefreshLayout mSwipeRefreshLayout;
        private CardInformationView mCardInformationView;
        private CustomerInvoiceInformationsView mCustomerInvoiceInformationsView;
        private CustomerInvoiceTaxesView mCustomerInvoiceTaxesView;

        /// <summary>
        /// Maps each allowed action value to the drawable and color used for its floating menu
        /// button.
        /// </summary>
        private CustomerInvoiceActionDomainStatusAdapter mActionDomainStatusAdapter;

        protected override int LayoutResource => Resource.Layout.CustomerInvoiceViewActivity;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            OverridePendingTransition(Resource.Animation.static_animation, Resource.Animation.static_animation);
            SetToolbarTitle(Resource.String.customer_invoice_title);

            mActionDomainStatusAdapter = new CustomerInvoiceActionDomainStatusAdapter();
            mEstimatedTaxesText = FindViewById<TextView>(Resource.Id.customer_invoice_view_estimated_taxes_text);
            mCardInformationView = FindViewById<CardInformationView>(Resource.Id.invoice_details_fatal_pendency_card_view);
            mFabMenu = FindViewById<FloatingActionMenu>(Resource.Id.invoice_details_icons_menu);
            FabUtils.SetGarmeroDefaultConfig(mFabMenu, FindViewById<LinearLayout>(Resource.Id.snack_container_layout));
            mFabMenu.IconAnimated = false;

            mSwipeRefreshLayout = FindViewById<SwipeRefreshLayout>(Resource.Id.invoice_details_swipe_refresh_layout);
            // A pull to refresh first checks for unsaved edits. If the user cancels the discard
            // dialog, the spinner is stopped without reloading.
            mSwipeRefreshLayout.Refresh += delegate {
                ShowDiscardInfoDialogIfNecessary(RefleshInvoice, () => mSwipeRefreshLayout.Refreshing = false);
            };
            mSwipeRefreshLayout.SetColorSchemeColors(ColorUtils.PRIMARY);

            mCustomerInvoiceTaxesView = FindViewById<CustomerInvoiceTaxesView>(Resource.Id.invoice_details_taxes_view);
            mCustomerInvoiceInformationsView = FindViewById<CustomerInvoiceInformationsView>(Resource.Id.invoice_details_informations_view);
            // These handlers read mCustomerInvoiceModel when tapped, so they use whichever invoice
            // Fill or OnActivityResult stored last.
            mCustomerInvoiceInformationsView.OnPaymentDetailOpenRequired += delegate {
                PaymentViewActivity.Start(this, mCustomerInvoiceModel.PaymentId);
            };
            mCustomerInvoiceInformationsView.OnInstallmentDetailOpenRequired += delegate {
                InstallmentDetailActivity.Start(this, mCustomerInvoiceModel.InstallmentId);
            };
            mCustomerInvoiceInformationsView.OnClientDetailOpenRequired += delegate {
                CustomerDetailViewActivity.Start(this, mCustomerInvoiceModel.CustomerId, true);
            };

            mCustomerInvoiceTaxesView.OnEditClicked += delegate {
                CustomerInvoiceTaxesEditActivity.Start(this, mCustomerInvoiceModel);
            };

            mCustomerInvoiceInformationsView.OnEditClicked += delegate {
                CustomerInvoiceInformationsEditActivity.Start(this, mCustomerInvoiceModel);
            };

            Fill(IntentUtils.GetModel<CustomerInvoiceModel>(Intent));
        }

        /// <summary>
        /// Each call resets both baselines, so right after Fill HasChanges reports no changes until
        /// something is edited.
        /// </summary>
        private void Fill(CustomerInvoiceModel customerInvoiceModel)
        {
            mOldCustomerInvoiceModel = new CustomerInvoiceModel();
            mCustomerInvoiceModel = customerInvoiceModel;
            ObjectUtils.CloneTo(mCustomerInvoiceModel, mOldCustomerInvoiceModel);

            mOldInvoiceTaxesModel = new CustomerInvoiceTaxesModel();
            // The taxes field holds the invoice's own Taxes object, not a separate instance.
            mInvoiceTaxesModel = customerInvoiceModel.Taxes;
            ObjectUtils.CloneTo(mInvoiceTaxesModel, mOldInvoiceTaxesModel);

            // The floating menu is rebuilt on every Fill because the allowed actions depend on the
            // current invoice.
            BuildFabOptions();

            mCustomerInvoiceInformationsView.SetInvoiceAndFill(mCustomerInvoiceModel);
            mCustomerInvoiceTaxesView.SetInvoiceAndFill(mCustomerInvoiceModel);
            ViewVisibilityUtils.SetVisible(mEstimatedTaxesText, mCustomerInvoiceModel.ShouldDisplayEstimatedTaxesDescription);
            mEstimatedTaxesText.Text = mCustomerInvoiceModel.EstimatedTaxesDescription ?? string.Empty;

            // The inconsistency text is captured by the click delegate, so the dialog shows the
            // text found in this Fill call.
            if (customerInvoiceModel.HasInconsistencies(out string inconsistencies))
            {
                ViewVisibilityUtils.SetVisible(mCardInformationView, true);
                mCardInformationView.SetTitle("Essa nota fiscal possui pendências para sua emissão.");
                mCardInformationView.SetBody("Toque aqui para visualiza-las");
                mCardInformationView.OnClick = delegate
                {
                    var dialog = MaterialDialogManager.Create(this);
                    dialog.SetTitle("Pendências para a emissão dessa nota fiscal");
                    dialog.SetMessage(inconsistencies);
                    dialog.SetPositiveButton(Resource.String.OK);
                };
            }
            else
            {
                ViewVisibilityUtils.SetVisible(mCardInformationView, false);
            }

            EnableSave();
        }

        private void BuildFabOptions()
        {
            // Existing buttons are removed first, so repeated Fill calls do not stack duplicates.
            mFabMenu.RemoveAllMenuButtons();
            var allowedActions = mCustomerInvoiceModel.BuildAllowedActions();
            // With no allowed actions, the menu button is hidden and no buttons are added.
            if (allowedActions.IsEmpty())
            {
                mFabMenu.HideMenuButton(true);
                return;
            }
            mFabMenu.ShowMenuButton(true);
            allowedActions.ForEach(actionEnum =>
            {
                FabUtils.AddButton(mFabMenu, this, mActionDomainStatusAdapter.GetDrawableWithColor(actionEnum),
                    $"customer_invoice_action_{actionEnum}", () =>
                    {
                        CustomerInvoiceHelper.OnActionSelected(this, mCustomerInvoiceModel, actionEnum,
                            (invoiceModel) => {
                                // A null result from the action leaves the screen unchanged. A
                                // non-null one is shown, and the caller is told to reload.
                                if (invoiceModel.IsNotNull())
                                {
                                    Fill(invoiceModel);
                                    SetNecessaryUpdate();
                                }
                            });
                    });
            });
        }

        private void RefleshInvoice()
        {
            // A null reply keeps the current invoice, but the spinner is stopped in either case.
            CustomerInvoiceHelper.Get(this, mCustomerInvoiceModel.Id, delegate(CustomerInvoiceModel updatedInvoice)
            {
                if (updatedInvoice.IsNotNull()) {
                    Fill(updatedInvoice);
                }
                mSwipeRefreshLayout.Refreshing = false;
            });
        }

        private void EnableSave()
        {
            SaveItem?.SetVisible(HasChanges());
        }

        private bool HasChanges()
        {
            // The invoice is compared first and the taxes second; a difference in either one
            // counts as a change.
            if (ObjectUtils.HasChanges(mCustomerInvoiceModel, mOldCustomerInvoiceModel))
            {
                return true;
            }

            if (ObjectUtils.HasChanges(mInvoiceTaxesModel, mOldInvoiceTaxesModel))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// With no pending edits, onAgree runs at once and no dialog is shown. Otherwise, choosing
        /// discard runs onAgree, while cancel or dismissing the dialog runs onCancel.
        /// </summary>
        void ShowDiscardInfoDialogIfNecessary(Action onAgree, Action onCancel = null)
        {
            if (!HasChanges())
            {
                onAgree();
                return;
            }

            var dialog = MaterialDialogManager.Create(this, Resource.String.discard_info_question, Resource.String.discard_info_description);
            dialog.SetPositiveButton(Resource.String.discard, onAgree);
            dialog.SetNegativeButton(Resource.String.cancel, () =>
            {
                DialogUtils.TryDismiss(dialog);
                onCancel?.Invoke();
            });
            dialog.SetOnCancelListener(onCancel);
        }

        private void OpenUpdateSummaryActivity(CustomerInvoiceUpdateSummaryModel customerInvoiceUpdateSummaryModel)
        {
            CustomerInvoiceUpdateSummaryActivity.Start(this, mCustomerInvoiceModel, customerInvoiceUpdateSummaryModel);
        }

        public override bool OnMenuItemSelected(IMenuItem item)
        {
            if (item == SaveItem)
            {
                // When the invoice needs a confirmation summary against the baseline, the summary
                // is fetched and shown in its own activity. The outcome returns under
                // CustomerInvoiceUpdateSummaryActivity.REQUEST_CODE.
                if (mCustomerInvoiceModel.IsNecessaryDisplayConfirmUpdateSummary(mOldCustomerInvoiceModel))
                {
                    CustomerInvoiceHelper.GetUpdateSummary(this, mCustomerInvoiceModel,
                        OpenUpdateSummaryActivity);
                    return true;
                }

                // The direct update path: the returned invoice goes through Fill, so the baselines
                // reset and Save is hidden.
                CustomerInvoiceHelper.Update(mCustomerInvoiceModel, this, false, delegate(CustomerInvoiceModel updatedInvoice)
                {
                    Fill(updatedInvoice);
                    SetNecessaryUpdate();
                });
                return true;
            }
            return base.OnMenuItemSelected(item);
        }

        protected override void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);

            // Cancelled child activities change nothing.
            if (resultCode != Android.App.Result.Ok) return;

            if (CustomerInvoiceTaxesEditActivity.REQUEST_CODE == requestCode)
            {
                // Edited taxes replace both the field and the invoice's Taxes. Because the
                // baselines stay as they were, HasChanges detects the edit and EnableSave below
                // shows Save.
                mInvoiceTaxesModel = IntentUtils.GetModel<CustomerInvoiceTaxesModel>(data);
                mCustomerInvoiceModel.Taxes = mInvoiceTaxesModel;
                mCustomerInvoiceTaxesView.SetInvoiceAndFill(mCustomerInvoiceModel);
            }
            if (CustomerInvoiceInformationsEditActivity.REQUEST_CODE == requestCode)
            {
                // The information editor returns a whole invoice, which becomes the working model;
                // both subviews are refilled from it.
                mCustomerInvoiceModel = IntentUtils.GetModel<CustomerInvoiceModel>(data);
                mCustomerInvoiceInformationsView.SetInvoiceAndFill(mCustomerInvoiceModel);
                mCustomerInvoiceTaxesView.SetInvoiceAndFill(mCustomerInvoiceModel);
            }
            // Returning from payment, customer or installment details reloads the invoice and
            // tells the caller to reload too.
            if (requestCode == PaymentViewActivity.REQUEST_CODE ||
                     requestCode == CustomerDetailViewActivity.REQUEST_CODE ||
                     requestCode == InstallmentDetailActivity.REQUEST_CODE)
            {
                RefleshInvoice();
                SetNecessaryUpdate();
            }
            // After the summary screen confirms a save, the returned invoice goes through Fill,
            // which resets the baselines, and a success message is shown.
            if (requestCode == CustomerInvoiceUpdateSummaryActivity.REQUEST_CODE) {
                Fill(IntentUtils.GetModel<CustomerInvoiceModel>(data));
                SetNecessaryUpdate();
                GarmeroSnackbar.Build(this).WithText(Resource.String.save_success).Show();
            }

            // Runs for every OK result, so Save visibility follows whatever the branches above
            // changed.
            EnableSave();
        }

        public override void OnHomeButtonClick()
        {
            base.OnHomeButtonClick();
            OnBackPressed();
        }

        public static void Start(Activity activity, string customerInvoiceId, int requestCode = -1)
        {
            // Fetches the invoice by id first. If the fetch returns null, nothing is opened.
            CustomerInvoiceHelper.Get(activity, customerInvoiceId, (customerInvoiceModel) =>
            {
                if (customerInvoiceModel.IsNotNull())
                {
                    Start(activity, customerInvoiceModel, requestCode);
                }
            });
        }

        public static void Start(Activity activity, CustomerInvoiceModel customerInvoiceModel, int requestCode = -1)
        {
            var intent = new Intent(activity, typeof(CustomerInvoiceViewActivity));
            IntentUtils.PutModel(intent, customerInvoiceModel);

            // -1 acts as the "not given" marker, so callers that pass no code get REQUEST_CODE.
            if (requestCode == -1)
            {
                requestCode = REQUEST_CODE;
            }

            activity.StartActivityForResult(intent, requestCode);
        }
    }
}
