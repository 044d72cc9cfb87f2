/*
 * Loads a customer's fiscal configuration from the API, shows it in a spinner, two text inputs and
 * four switches, and posts the edited model back. Every widget handler writes straight into
 * mFiscalConfigModel and then calls EnableSave, which shows the Save menu item only while that
 * model differs from mOldFiscalConfigModel. That snapshot is retaken in FillFields after each
 * fetch and each successful save. Loading waits for OnCreateMenu: the first time this tab's menu
 * is built with no model, it starts the loading layout and fetches; later calls only refresh the
 * Save item. The flag passed to Create makes the inputs read-only.
 */
using Android.Content;
using Android.OS;
using Android.Text;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.Widget;
using AndroidX.Fragment.App;
using Garmero.Core;
using Garmero.Core.Managers.Segment.Trackers;
using Garmero.Droid.Components.SnackBar;
using Garmero.Droid.Utils.Views;

namespace Garmero.Droid
{
    internal class CustomerFiscalConfigurationFragment : BaseTabFragment
    {
        /// <summary>
        /// Working copy that the change handlers edit and that Save posts; it stays null until the
        /// first fetch succeeds, which OnCreateMenu uses to decide whether to fetch.
        /// </summary>
        private CustomerFiscalConfigModel mFiscalConfigModel;
        /// <summary>
        /// Snapshot of the last loaded or saved state; EnableSave compares the working copy against
        /// it.
        /// </summary>
        private CustomerFiscalConfigModel mOldFiscalConfigModel;
        private GarmeroSpinner mEstimatedTaxesSpinner;
        private EditText mEstimatedTaxText;
        private TextView mEstimatedTaxPreviewText;
        private EditText mDefaultObsText;
        private SwitchCompat mApplyInterestSwitch;
        private SwitchCompat mDefaultIncomeTaxSwitch;
        private TextView mDefaultIncomeTaxText;
        private SwitchCompat mDefaultCsrfSwitch;
        private TextView mDefaultCsrfText;
        private SwitchCompat mDefaultInssSwitch;
        private TextView mDefaultInssText;
        private DefaultGarmeroSpinnerAdapter<InvoiceEstimatedTaxesTypeEnum> mEstimatedTaxesAdapter;
        private GarmeroLoadingLayout mLoadingLayout;

        protected override int LayoutResource => Resource.Layout.fragment_customer_fiscal_config;

        /// <summary>
        /// The flag goes into the Arguments bundle under "shouldDisableFields", which Android keeps
        /// when it recreates the fragment; OnViewCreated reads it back under the same key.
        /// </summary>
        public static CustomerFiscalConfigurationFragment Create(bool shouldDisableFields)
        {
            return new CustomerFiscalConfigurationFragment
            {
                Arguments = BundleUtils.Create("shouldDisableFields", shouldDisableFields)
            };        
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);
            BindFields();

            // The spinner lists every value of the enum, and each label is looked up by adding the
            // value to the translation prefix.
            mEstimatedTaxesAdapter.SetData(EnumUtils.GetListEnum<InvoiceEstimatedTaxesTypeEnum>());
            mEstimatedTaxesAdapter.SetTranslatePrefix("invoice_estimated_taxes_type_");
            mEstimatedTaxesSpinner.Adapter = mEstimatedTaxesAdapter;

            // The loading layout's retry action repeats the same fetch that OnCreateMenu starts.
            mLoadingLayout.OnTryAgainAction = () => FetchFiscalConfig();

            // A missing key reads as false, so the fields stay editable by default.
            if (Arguments.GetBoolean("shouldDisableFields", false))
            {
                DisableFields();
            }
        }

        /// <summary>
        /// Only the inputs are disabled; the preview and description texts are display-only and are
        /// left as they are.
        /// </summary>
        private void DisableFields()
        {
            mEstimatedTaxesSpinner.Enabled = false;
            mEstimatedTaxText.Enabled = false;
            mDefaultObsText.Enabled = false;
            mApplyInterestSwitch.Enabled = false;
            mDefaultIncomeTaxSwitch.Enabled = false;
            mDefaultCsrfSwitch.Enabled = false;
            mDefaultInssSwitch.Enabled = false;
        }

        private void BindFields()
        {
            mLoadingLayout = view.FindViewById<GarmeroLoadingLayout>(Resource.Id.loading);
            mEstimatedTaxesSpinner = view.FindViewById<GarmeroSpinner>(Resource.Id.customer_fiscal_config_estimated_taxes_spinner);
            mEstimatedTaxText = view.FindViewById<EditText>(Resource.Id.input_text_customer_fiscal_config_estimated_taxes);
            mEstimatedTaxPreviewText = view.FindViewById<TextView>(Resource.Id.customer_fiscal_config_custom_estimated_taxes_percentage);
            mEstimatedTaxesAdapter = new DefaultGarmeroSpinnerAdapter<InvoiceEstimatedTaxesTypeEnum>(this);
            mDefaultObsText = view.FindViewById<EditText>(Resource.Id.input_text_customer_fiscal_config_default_observations);
            mApplyInterestSwitch = view.FindViewById<SwitchCompat>(Resource.Id.customer_fiscal_config_apply_interest_switch);
            mDefaultIncomeTaxSwitch = view.FindViewById<SwitchCompat>(Resource.Id.customer_fiscal_config_default_income_tax_switch);
            mDefaultIncomeTaxText = view.FindViewById<TextView>(Resource.Id.customer_fiscal_config_default_income_tax_text);
            mDefaultCsrfSwitch = view.FindViewById<SwitchCompat>(Resource.Id.customer_fiscal_config_default_csrf_switch);
            mDefaultCsrfText = view.FindViewById<TextView>(Resource.Id.customer_fiscal_config_default_csrf_text);
            mDefaultInssSwitch = view.FindViewById<SwitchCompat>(Resource.Id.customer_fiscal_config_default_inss_switch);
            mDefaultInssText = view.FindViewById<TextView>(Resource.Id.customer_fiscal_config_default_inss_text);

            // The four switches share one handler, and so do the two text inputs; each handler
            // tells them apart by sender.
            mApplyInterestSwitch.CheckedChange += CheckedChange;
            mDefaultIncomeTaxSwitch.CheckedChange += CheckedChange;
            mDefaultCsrfSwitch.CheckedChange += CheckedChange;
            mDefaultInssSwitch.CheckedChange += CheckedChange;

            mDefaultObsText.TextChanged += TextChanged;
            mEstimatedTaxText.TextChanged += TextChanged;
            mEstimatedTaxesAdapter.OnItemSelected += OnEstimatedTaxTypeSelected;
        }

        /// <summary>
        /// Stores the enum's name as a string in the model, then sets what is visible: NONE hides
        /// both the percentage input and the preview, CUSTOM shows both and rebuilds the preview
        /// from the current percentage, and SERVICE_CODE hides the input but shows a fixed
        /// description in the preview. Any other value leaves visibility as it was.
        /// </summary>
        private void OnEstimatedTaxTypeSelected(InvoiceEstimatedTaxesTypeEnum obj)
        {
            mFiscalConfigModel.EstimatedTaxesType = obj.ToString();
            if (obj == InvoiceEstimatedTaxesTypeEnum.NONE)
            {
                mEstimatedTaxText.SetParentVisible(false);
                mEstimatedTaxPreviewText.SetVisible(false);
            }
            if (obj == InvoiceEstimatedTaxesTypeEnum.CUSTOM)
            {
                mEstimatedTaxText.SetParentVisible(true);
                mEstimatedTaxPreviewText.SetVisible(true);
                UpdateCustomTaxEstimatedPercentagePreviewText();
            }
            if (obj == InvoiceEstimatedTaxesTypeEnum.SERVICE_CODE)
            {
                mEstimatedTaxText.SetParentVisible(false);
                mEstimatedTaxPreviewText.SetVisible(true);
                mEstimatedTaxPreviewText.Text = AndroidString.Get(Resource.String.invoice_estimated_taxes_service_code_from_municipality_description);
            }

            EnableSave();
        }

        private void TextChanged(object sender, TextChangedEventArgs e)
        {
            if (sender == mDefaultObsText)
            {
                mFiscalConfigModel.DefaultExtraObservations = mDefaultObsText.Text;
            }

            if (sender == mEstimatedTaxText)
            {
                // The mask is applied before the text is parsed, so the model stores the masked
                // value. This handler is passed to the mask call.
                mEstimatedTaxText.ApplyPercentageMask(TextChanged);
                mFiscalConfigModel.EstimatedTaxesPercentage = mEstimatedTaxText.Text.ToDecimal();
                
                // Only CUSTOM shows the typed percentage in the preview; under SERVICE_CODE the
                // preview keeps its fixed text.
                if (mFiscalConfigModel.EstimatedTaxesTypeEnum == InvoiceEstimatedTaxesTypeEnum.CUSTOM)
                {
                    UpdateCustomTaxEstimatedPercentagePreviewText();
                }
            }
            
            EnableSave();
        }

        private void UpdateCustomTaxEstimatedPercentagePreviewText()
        {
            // The preview holds the model's percentage formatted to two decimals inside the
            // custom-description string, so it matches the model and not the raw typed text.
            mEstimatedTaxPreviewText.Text = AndroidString.Get(Resource.String.invoice_estimated_taxes_custom_description, ValueFormat.FormatPercentage(mFiscalConfigModel.EstimatedTaxesPercentage, 2));
        }

        /// <summary>
        /// The three retention switches also show or hide their description text. The interest
        /// switch only changes the model.
        /// </summary>
        private void CheckedChange(object sender, CompoundButton.CheckedChangeEventArgs e)
        {
            if (sender == mApplyInterestSwitch)
            {
                mFiscalConfigModel.ApplyInterestValue = e.IsChecked;
            }

            if (sender == mDefaultIncomeTaxSwitch)
            {
                mFiscalConfigModel.IncludeDefaultRetainedIncomeTaxDescription = e.IsChecked;
                mDefaultIncomeTaxText.SetVisible(e.IsChecked);
            }

            if (sender == mDefaultCsrfSwitch)
            {
                mFiscalConfigModel.IncludeDefaultRetainedCsrfDescription = e.IsChecked;
                mDefaultCsrfText.SetVisible(e.IsChecked);
            }

            if (sender == mDefaultInssSwitch)
            {
                mFiscalConfigModel.IncludeDefaultRetainedInssDescription = e.IsChecked;
                mDefaultInssText.SetVisible(e.IsChecked);
            }

            EnableSave();
        }

        /// <summary>
        /// The loading layout decides whether the response counts as success. On failure the error
        /// snackbar appears only while this tab's menu is visible, which keeps a hidden tab from
        /// showing it.
        /// </summary>
        private async void FetchFiscalConfig()
        {
            var request = await ApiCustomerFiscalConfigActions.Get();
            if (mLoadingLayout.GetRequestResponse(request))
            {
                mFiscalConfigModel = request.ResponseGet.Cast<CustomerFiscalConfigModel>();
                FillFields();
            }
            else
            {
                if (IsMenuVisible)
                {
                    GarmeroSnackbar.Build(Activity).WithText(request.ErrorMessage).Show(true);
                }
            }
        }

        private void FillFields()
        {
            // The snapshot is cloned before the widgets are set. Setting them fires the change
            // handlers, which write back into the model and call EnableSave, and those calls
            // already need the snapshot.
            mOldFiscalConfigModel = new CustomerFiscalConfigModel();
            mFiscalConfigModel.Clone(mOldFiscalConfigModel);
            // Setting the spinner selection goes through OnEstimatedTaxTypeSelected, which sets
            // the visibility of the percentage input and preview for the loaded type.
            mEstimatedTaxesSpinner.SetSelected(mFiscalConfigModel.EstimatedTaxesTypeEnum, true);
            mEstimatedTaxText.Text = ValueFormat.FormatPercentage(mFiscalConfigModel.EstimatedTaxesPercentage, 2);
            mDefaultObsText.Text = mFiscalConfigModel.DefaultExtraObservations;
            mApplyInterestSwitch.Checked = mFiscalConfigModel.ApplyInterestValue;
            mDefaultIncomeTaxSwitch.Checked = mFiscalConfigModel.IncludeDefaultRetainedIncomeTaxDescription;
            mDefaultCsrfSwitch.Checked = mFiscalConfigModel.IncludeDefaultRetainedCsrfDescription;
            mDefaultInssSwitch.Checked = mFiscalConfigModel.IncludeDefaultRetainedInssDescription;
        }

        public override void OnCreateMenu(IMenu item)
        {
            base.OnCreateMenu(item);

            // The tracker event fires each time this tab's menu is created, not only on the first
            // load.
            SegmentInvoiceTracker.TabFiscalConfigOpened();

            if (mFiscalConfigModel.IsNull())
            {
                mLoadingLayout.StartLoading();
                FetchFiscalConfig();
            }
            else
            {
                // When the model is already loaded, the new menu's Save item is brought in line
                // with the pending changes.
                EnableSave();
            }
        }

        public override bool OnMenuItemSelected(IMenuItem item)
        {
            // Only the Save item is handled here; every other item goes to the base class.
            if (item == SaveItem)
            {
                Save();
                return true;
            }

            return base.OnMenuItemSelected(item);
        }

        private void EnableSave()
        {
            if (mFiscalConfigModel.HasChanges(mOldFiscalConfigModel))
            {
                // SaveItem may not exist before the menu is created, so both branches skip it when
                // it is null.
                SaveItem?.SetVisible(true);
            }
            else
            {
                SaveItem?.SetVisible(false);
            }
        }

        /// <summary>
        /// Progress is shown for the whole request. On success the server's returned model replaces
        /// the working copy, and FillFields retakes the snapshot, so EnableSave hides Save again. A
        /// failure leaves the edits in place and shows the error until it is dismissed. The
        /// progress is dismissed before the snackbar appears in both cases.
        /// </summary>
        private async void Save()
        {
            var garmeroSnackbar = GarmeroSnackbar.Build(Activity);
            var garmeroProgress = GarmeroProgressDialog.Create(this);
            var request = await ApiCustomerFiscalConfigActions.Post(mFiscalConfigModel);
            if (request.ResponseRequest)
            {
                mFiscalConfigModel = request.ResponsePost.Cast<CustomerFiscalConfigModel>();
                FillFields();
                garmeroSnackbar.WithText(Resource.String.customer_fiscal_config_saved_successfully)
                    .WithActionText(Resource.String.all_understand);
            }
            else
            {
                garmeroSnackbar.WithText(request.ErrorMessage).WithLength(GarmeroSnackbarLength.INDEFINITE);
            }

            DialogUtils.TryDismiss(garmeroProgress);
            garmeroSnackbar.Show(true);
        }
    }
}
