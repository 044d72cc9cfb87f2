/*
 * Loads a subscription and its fiscal config from the intent, copies the config's taxes into an
 * editable model, and fills the form from the stored config. Each edit to deductions,
 * observations, the ISS retention checkbox, the taxes view or the creation period view calls
 * EnableSave, which shows the save item only while HasChanges finds a difference from the stored
 * config. Saving validates the net value and the deductions, builds a CreateInvoiceModel from the
 * subscription plus the edited values, and opens the invoice summary screen. When that screen
 * returns Ok, the returned config becomes the new baseline and the form is refilled. Back and home
 * ask for confirmation while changes are pending, and delete removes the fiscal config after a
 * dialog.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Text;
using Android.Views;
using Android.Widget;
using Garmero.Core;
using static Android.Text.TextChangedEventArgs;

namespace Garmero.Droid
{
    /// <summary>
    /// Edits the automatic invoice settings of one subscription; changes go through the invoice
    /// summary screen before they are saved.
    /// </summary>
    [Activity(Theme = "@style/MyTheme.NoWindowTranslucentStatus")]
    public class SubscriptionInvoiceConfigActivity : BaseCompatActivity
    {
        /// <summary>
        /// Start uses this code when it opens the activity for a result, so the caller can match
        /// the result in its own OnActivityResult.
        /// </summary>
        public static int REQUEST_CODE = 452;

        /// <summary>
        /// Subscription read under SUBSCRIPTION_MODEL. It seeds the CreateInvoiceModel for the
        /// period view and for saving, and its Value is overwritten after a successful save.
        /// </summary>
        private SubscriptionModel mSubcriptionModel;
        /// <summary>
        /// Stored fiscal config and the baseline that HasChanges compares against. It is replaced
        /// by the model returned from the summary screen.
        /// </summary>
        private SubscriptionFiscalConfigModel mFiscalConfigModel;
        /// <summary>
        /// Edited taxes. This starts as a clone and is replaced whole whenever the taxes view
        /// reports a change.
        /// </summary>
        private CustomerInvoiceTaxesModel mUpdatedTaxesModel;
        private EditText mAdditionalObservations;
        private EditText mDeductions;
        private InvoiceTaxesInputView mInvoiceTaxesInputView;
        private InvoiceCreationPeriodView mInvoiceCreationPeriodView;
        /// <summary>
        /// Shows the net invoice value after retained taxes. It is recomputed on each tax or ISS
        /// retention change.
        /// </summary>
        private Components.TextViews.GarmeroDisplayText mInvoiceNetValue;

        protected override int LayoutResource => Resource.Layout.activity_subscription_invoice_config;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            OverridePendingTransition(Resource.Animation.enter_right_to_left, Resource.Animation.enter_right_to_left);

            SetToolbarTitle(Resource.String.invoice_config_title);
            mSubcriptionModel = IntentUtils.GetModel<SubscriptionModel>(Intent, IntentModelKeys.SUBSCRIPTION_MODEL);

            // The config is read without a key, which matches the unkeyed PutModel call in Start.
            mFiscalConfigModel = IntentUtils.GetModel<SubscriptionFiscalConfigModel>(Intent);
            // Edits go to a clone, so the original taxes stay available for HasChanges and for the
            // ISS shown.
            mUpdatedTaxesModel = ReflectionUtils.Clone(mFiscalConfigModel.Taxes);

            mInvoiceNetValue = FindViewById<Components.TextViews.GarmeroDisplayText>(Resource.Id.invoiceIssValue);

            mDeductions = FindViewById<EditText>(Resource.Id.deductionsEditText);
            // Both text fields share the TextChanged handler, so each text change re-evaluates
            // save visibility.
            mDeductions.TextChanged += TextChanged;

            // This field holds the observations text, despite its view id.
            mAdditionalObservations = FindViewById<EditText>(Resource.Id.availableForMonthsEditText);
            mAdditionalObservations.TextChanged += TextChanged;

            var retainIssCheckBox = FindViewById<CheckBox>(Resource.Id.issCheckBox);
            // The checkbox is set before its handler is attached, so this initial assignment does
            // not run the handler.
            retainIssCheckBox.Checked = mUpdatedTaxesModel.RetainIss;
            retainIssCheckBox.CheckedChange += (sender, args) =>
            {
                mUpdatedTaxesModel.RetainIss = retainIssCheckBox.Checked;
                mInvoiceNetValue.SetText(CalculateNextInvoiceValue().FormatWithCurrencySymbol());
                EnableSave();
            };

            mInvoiceTaxesInputView = FindViewById<InvoiceTaxesInputView>(Resource.Id.taxesInputView);
            // The taxes view sends a new model, so the ISS retention flag from the checkbox is
            // copied back into it each time.
            mInvoiceTaxesInputView.OnValueChange = taxesModel =>
            {
                mUpdatedTaxesModel = taxesModel;
                mUpdatedTaxesModel.RetainIss = retainIssCheckBox.Checked;
                mInvoiceNetValue.SetText(CalculateNextInvoiceValue().FormatWithCurrencySymbol());
                EnableSave();
            };

            mInvoiceCreationPeriodView = FindViewById<InvoiceCreationPeriodView>(Resource.Id.periodView);
            // Period changes affect only the period checks in HasChanges, so only save visibility
            // is refreshed here, not the net value.
            mInvoiceCreationPeriodView.OnChange = EnableSave;

            // FillFields runs after every view and handler is wired. Setting the two EditText
            // values there raises TextChanged, which calls EnableSave.
            FillFields();
        }

        void TextChanged(object sender, TextChangedEventArgs e)
        {
            // Only the deductions field gets the mask; observation edits only refresh save
            // visibility.
            if (sender == mDeductions)
            {
                // The mask callback receives this handler, so the handler is likely re-entered
                // while the text is rewritten.
                mDeductions.ApplyPercentageMask(TextChanged);
            }

            EnableSave();
        }

        /// <summary>
        /// Writes the stored config into the views. It runs at creation and again when the summary
        /// screen returns Ok with a new config.
        /// </summary>
        private void FillFields()
        {
            FindViewById<Components.TextViews.GarmeroDisplayText>(Resource.Id.serviceNameTextView).SetText(mFiscalConfigModel.GetServiceName());
            FindViewById<Components.TextViews.GarmeroDisplayText>(Resource.Id.issValueTextView).SetText(mFiscalConfigModel.Taxes.Iss.FormatPercentage(2));
            mAdditionalObservations.Text = mFiscalConfigModel.Observations;
            FindViewById<Components.TextViews.GarmeroDisplayText>(Resource.Id.generalNetValue).SetText(mFiscalConfigModel.NextRecurrentInvoiceValue.FormatWithCurrencySymbol());
            // The net value comes from the edited taxes model, not from the stored taxes.
            mInvoiceNetValue.SetText(CalculateNextInvoiceValue().FormatWithCurrencySymbol());
            // The taxes view receives the stored taxes together with the recurring value as its
            // base amount.
            mInvoiceTaxesInputView.SetInvoiceTaxes(mFiscalConfigModel.Taxes, mFiscalConfigModel.NextRecurrentInvoiceValue);
            mDeductions.Text = mFiscalConfigModel.Deductions.FormatWithCurrencySymbol();
            // The period view must receive the subscription values before SetDefault applies the
            // stored choices.
            mInvoiceCreationPeriodView.OnConsistenceValuesChanged(CreateInvoiceModel.CreateFrom(mSubcriptionModel), false);
            mInvoiceCreationPeriodView.SetDefault(
                mFiscalConfigModel.InvoiceCreationPeriodEnum,
                mFiscalConfigModel.ReceivedOnly,
                mFiscalConfigModel.DaysBeforeDueDate);
        }

        /// <summary>
        /// Net value is the recurring value minus retained taxes, e.g. 100.00 with 6.00 retained
        /// gives 94.00.
        /// </summary>
        private decimal CalculateNextInvoiceValue()
        {
            // The retained amount is computed on the recurring value itself, so the result depends
            // only on that value and on the edited taxes, including RetainIss.
            return mFiscalConfigModel.NextRecurrentInvoiceValue - mUpdatedTaxesModel.CalculateTotalRetainedTaxesValue(mFiscalConfigModel.NextRecurrentInvoiceValue);
        }

        public void EnableSave()
        {
            // The save item may not exist yet before the menu is created, hence the null check.
            SaveItem?.SetVisible(HasChanges());
        }

        /// <summary>
        /// Returns true at the first difference. The checks run in order: taxes, observations,
        /// deductions, then the three period fields.
        /// </summary>
        private bool HasChanges()
        {
            if (mFiscalConfigModel.Taxes.HasChanges(mUpdatedTaxesModel)) return true;
            // A null stored observation counts as equal to an empty field.
            if (mAdditionalObservations.Text != (mFiscalConfigModel.Observations ?? string.Empty)) return true;
            // The deduction text is parsed with ToDecimal before it is compared with the stored
            // decimal.
            if (mDeductions.Text.ToDecimal() != mFiscalConfigModel.Deductions) return true;

            // The period view's current model is read once and its three fields are compared with
            // the stored config.
            var wizardConfigModel = mInvoiceCreationPeriodView.GetModel();

            if (mFiscalConfigModel.DaysBeforeDueDate != wizardConfigModel.DaysBeforeDueDate) return true;
            if (mFiscalConfigModel.ReceivedOnly != wizardConfigModel.ReceivedOnly) return true;
            if (mFiscalConfigModel.InvoiceCreationPeriodEnum != wizardConfigModel.InvoiceCreationPeriodEnum) return true;

            return false;
        }

        public override bool OnMenuItemSelected(IMenuItem item)
        {
            // Saving opens the summary screen; the result arrives in OnActivityResult.
            if (item == SaveItem && ValidateFields())
            {
                // Built fresh from the subscription. Its Value is then set to the recurring
                // invoice value below.
                var createInvoiceModel = CreateInvoiceModel.CreateFrom(mSubcriptionModel);
                
                // Taxes carries the edited model, IssTax takes the stored ISS rate, and Config
                // comes from the period view's current choices.
                createInvoiceModel.WizardInvoiceModel = new WizardInvoiceModel
                {
                    Deductions = mDeductions.Text.ToDecimal(),
                    AdditionalObservations = mAdditionalObservations.Text,
                    Taxes = mUpdatedTaxesModel,
                    Config = mInvoiceCreationPeriodView.GetModel(),
                    Service = new GenericInvoiceServiceModel
                    {
                        IssTax = mFiscalConfigModel.Taxes.Iss
                    },
                    InvoiceValue = mFiscalConfigModel.NextRecurrentInvoiceValue
                };

                createInvoiceModel.Value = mFiscalConfigModel.NextRecurrentInvoiceValue;

                // The summary screen performs the actual save, not this activity.
                CreateInvoiceSummaryActivity.Start(this, createInvoiceModel);
            }

            if (item == DeleteItem)
            {
                var dialog = MaterialDialogManager.Create(this, Resource.String.delete_auto_invoice_title, Resource.String.delete_auto_invoice_description);
                dialog.SetPositiveButton(Resource.String.delete, () =>
                {
                    // Once the config is deleted, the callback shows a toast, calls
                    // SetNecessaryUpdate and closes this screen.
                    SubscriptionHelper.DeleteFiscalConfig(mSubcriptionModel, this, () => 
                    {
                        CustomToast.Create("A emissão de nota fiscal para essa assinatura foi desabilitada com sucesso");
                        SetNecessaryUpdate();
                        ActivityUtils.CloseActivityToRight(this);
                    });
                });
                dialog.SetNegativeButton(Resource.String.cancel);
            }

            // Both the save and delete branches still fall through to the base handler.
            return base.OnMenuItemSelected(item);
        }

        public override void OnCreateMenu(IMenu item)
        {
            base.OnCreateMenu(item);

            // The delete item is made visible once the menu exists; save visibility is left to
            // EnableSave.
            DeleteItem?.SetVisible(true);
        }

        protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);

            if (requestCode == CreateInvoiceSummaryActivity.REQUEST_CODE && resultCode == Result.Ok)
            {
                CustomToast.Create("A emissão de nota fiscal para essa assinatura foi atualizada com sucesso");
                // The updated config is read unkeyed from the result intent, the same way OnCreate
                // reads it.
                mFiscalConfigModel = IntentUtils.GetModel<SubscriptionFiscalConfigModel>(data);

                // The subscription value follows the returned config so the next
                // CreateInvoiceModel uses the saved amount.
                mSubcriptionModel.Value = mFiscalConfigModel.NextRecurrentInvoiceValue;
                SetNecessaryUpdate();
                // The form is refilled from the new baseline.
                FillFields();
            }
        }

        /// <summary>
        /// Runs two checks in order and returns false at the first failure, after showing that
        /// check's message.
        /// </summary>
        private bool ValidateFields()
        {
            // Rejects taxes that leave a zero or negative net value.
            if (CalculateNextInvoiceValue() <= 0)
            {
                // The message includes the net value computed above, which at this point is zero
                // or negative.
                Components.SnackBar.GarmeroSnackbar.Build(this).WithText("A soma das taxas de impostos não pode ser igual ou superior a " + CalculateNextInvoiceValue().FormatWithCurrencySymbol()).Show(true);
                return false;
            }

            // A deduction equal to the net value passes this predicate even though the message
            // says it may not be equal.
            if (mDeductions.IsInvalid(this, (text) => text.ToDecimal() <= CalculateNextInvoiceValue(),
                true,
                "A soma dos descontos e deduções não pode ser igual ou superior a " + CalculateNextInvoiceValue().FormatWithCurrencySymbol()))
            {
                return false;
            }

            return true;
        }

        public override void OnBackPressed()
        {
            // The keyboard is hidden before either the dialog or the close.
            Keyboard.Hide(null);

            // Unsaved changes require confirmation before closing.
            if (HasChanges())
            {
                var dialog = MaterialDialogManager.Create(this,
                    Resource.String.message_invoice_update_without_saving_changes_title,
                    Resource.String.message_invoice_update_without_saving_changes_message);

                // Confirming discards the edits and closes the screen. Cancel leaves the screen
                // open with the edits kept.
                dialog.SetPositiveButton(Resource.String.message_invoice_update_without_saving_changes_confirm, () => ActivityUtils.CloseActivityToRight(this));
                dialog.SetNegativeButton(Resource.String.cancel);
                return;
            }

            ActivityUtils.CloseActivityToRight(this);
        }

        public override void OnHomeButtonClick()
        {
            base.OnHomeButtonClick();
            // Home takes the same confirmation path as back.
            OnBackPressed();
        }

        /// <summary>
        /// Fetches the fiscal config first; the activity opens only if that call returns a model.
        /// </summary>
        public static void Start(Activity activity, SubscriptionModel subscriptionModel)
        {
            // The activity is launched only inside this callback. The intent carries the config
            // unkeyed and the subscription under SUBSCRIPTION_MODEL, the two keys OnCreate reads.
            SubscriptionHelper.GetFiscalConfig(subscriptionModel, activity, fiscalConfigModel =>
            {
                var intent = new Intent(activity, typeof(SubscriptionInvoiceConfigActivity));
                intent.PutModel(fiscalConfigModel);
                intent.PutModel(IntentModelKeys.SUBSCRIPTION_MODEL, subscriptionModel);
                activity.StartActivityForResult(intent, REQUEST_CODE);
            });
        }
    }
}
