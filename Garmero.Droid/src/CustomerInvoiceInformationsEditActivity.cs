/*
 * Lets the user edit an invoice's effective date, value, deductions, service description and
 * observations, and shows its other data read-only. OnCreate copies the incoming model into
 * mOldCustomerInvoiceModel and attaches a handler to every editable view. It then fills the views.
 * Each handler writes into mCustomerInvoiceModel and calls EnableSave, which shows the save item
 * only while HasChanges finds the two models different. Saving passes ValidateFields, hands the
 * edited model back through SetNecessaryUpdate and closes; leaving with changes asks for
 * confirmation first.
 */
using System;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Text;
using Android.Views;
using Android.Widget;
using Garmero.Core;
using Garmero.Droid.Components.CustomViews;
using Garmero.Droid.Components.SnackBar;
using Garmero.Droid.Components.TextViews;
using Garmero.Droid.Utils;

namespace Garmero.Droid
{
    [Activity(Theme = "@style/MyTheme.NoWindowTranslucentStatus")]
    internal class CustomerInvoiceInformationsEditActivity : BaseCompatActivity
    {

        public static int REQUEST_CODE = 445;

        /// <summary>
        /// mCustomerInvoiceModel comes from the intent and is changed in place by every handler.
        /// mOldCustomerInvoiceModel is a copy made before any edit, and it is the baseline for
        /// HasChanges.
        /// </summary>
        CustomerInvoiceModel mCustomerInvoiceModel;
        CustomerInvoiceModel mOldCustomerInvoiceModel;

        CustomerInvoiceStatusDomainStatusAdapter mInvoiceStatusDomainStatusAdapter;

        DateTextView mEffectiveDateText;
        EditText mValueText;
        EditText mDeductionsText;

        EditText mInvoiceDescription;
        EditText mAdditionalObservations;

        protected override int LayoutResource => Resource.Layout.activity_customer_invoice_informations_edit;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            SetToolbarTitle(Resource.String.customer_invoice_update_information_title);
            OverridePendingTransition(Resource.Animation.fade_in_anim, Resource.Animation.fade_in_anim);

            mCustomerInvoiceModel = Intent.GetModel<CustomerInvoiceModel>();
            mInvoiceStatusDomainStatusAdapter = new CustomerInvoiceStatusDomainStatusAdapter();

            // The copy must be taken before FillFields runs, because setting the texts there fires
            // TextChanged, which writes back into mCustomerInvoiceModel.
            mOldCustomerInvoiceModel = new CustomerInvoiceModel();
            mCustomerInvoiceModel.CloneTo(mOldCustomerInvoiceModel);

            mEffectiveDateText = FindViewById<DateTextView>(Resource.Id.customer_invoice_information_edit_emission_date);
            // The picker refuses earlier dates, but the date loaded from the model is not limited,
            // so ValidateFields checks the same rule again.
            mEffectiveDateText.SetMinDate(DateTime.Today);

            mValueText = FindViewById<EditText>(Resource.Id.customer_invoice_information_edit_value);
            mDeductionsText = FindViewById<EditText>(Resource.Id.customer_invoice_information_edit_deductions);

            mInvoiceDescription = FindViewById<EditText>(Resource.Id.customer_invoice_information_edit_customer_invoice_description);
            mAdditionalObservations = FindViewById<EditText>(Resource.Id.customer_invoice_information_edit_additional_observations);

            mValueText.TextChanged += TextChanged;
            mDeductionsText.TextChanged += TextChanged;

            mInvoiceDescription.TextChanged += TextChanged;
            mAdditionalObservations.TextChanged += TextChanged;

            mEffectiveDateText.OnDateSelected += DateSelected;

            // Runs after the handlers are attached, so each text set here fires TextChanged; the
            // null-conditional in EnableSave covers SaveItem not existing yet.
            FillFields();
        }
        void FillFields()
        {
            FindViewById<StatusView>(Resource.Id.customer_invoice_information_edit_status).SetStatus(
                "customer_invoice_status_" + mCustomerInvoiceModel.Status,
                mInvoiceStatusDomainStatusAdapter.GetColor(mCustomerInvoiceModel.StatusEnum));

            mEffectiveDateText.SetDate(mCustomerInvoiceModel.EffectiveDateFormatted);

            mValueText.Text = ValueFormat.FormatWithCurrencySymbol(mCustomerInvoiceModel.Value);
            mDeductionsText.Text = ValueFormat.FormatWithCurrencySymbol(mCustomerInvoiceModel.Deductions);

            GarmeroDisplayText.Find(View, Resource.Id.customer_invoice_information_edit_customer_name).SetTextOrHide(mCustomerInvoiceModel.CustomerName);
            var originObject = GarmeroDisplayText.Find(View, Resource.Id.customer_invoice_information_edit_origin_object);
            // A detached origin type hides the origin row. Otherwise IsInstallment picks the
            // installment or payment hint, and OriginDescription fills the text.
            if (mCustomerInvoiceModel.OriginTypeEnum.IsDetached())
            {
                originObject.Hide();
            }
            else
            {
                originObject.Show();
                originObject.SetHint(mCustomerInvoiceModel.IsInstallment() ? Resource.String.customer_invoice_origin_object_installment : Resource.String.customer_invoice_origin_object_payment);
                originObject.SetText(mCustomerInvoiceModel.OriginDescription);
            }

            GarmeroDisplayText.Set(View, Resource.Id.customer_invoice_information_edit_municipal_services, mCustomerInvoiceModel.MunicipalServiceDescription);
            GarmeroDisplayText.SetOrHide(View, Resource.Id.customer_invoice_information_edit_iss, ValueFormat.FormatPercentage(mCustomerInvoiceModel.Taxes.Iss, 2));
            GarmeroDisplayText.SetOrHide(View, Resource.Id.customer_invoice_information_edit_number, mCustomerInvoiceModel.Number);

            GarmeroDisplayText.SetOrHide(View, Resource.Id.customer_invoice_information_edit_validation_code, mCustomerInvoiceModel.ValidationCode);
            GarmeroDisplayText.SetOrHide(View, Resource.Id.customer_invoice_information_edit_rps_serie, mCustomerInvoiceModel.RpsSerie);
            GarmeroDisplayText.SetOrHide(View, Resource.Id.customer_invoice_information_edit_rps_number, mCustomerInvoiceModel.RpsNumber);

            mInvoiceDescription.Text = mCustomerInvoiceModel.ServiceDescription;
            mAdditionalObservations.Text = mCustomerInvoiceModel.Observations;
        }
        /// <summary>
        /// A date from any other sender is ignored, but the save item is still refreshed. The model
        /// keeps the date in the API request format, not as a DateTime.
        /// </summary>
        void DateSelected(object sender, DateTime date)
        {
            if (mEffectiveDateText == sender) mCustomerInvoiceModel.EffectiveDate = DateFormat.ToApiRequest(date);

            EnableSave();
        }
        void TextChanged(object sender, TextChangedEventArgs e)
        {
            // Value and deductions pass through the money mask, which is also handed this handler.
            // The model gets the decimal parsed from the masked text, not the raw input.
            if (sender == mValueText)
            {
                EditTextUtils.ApplyMoneyMask(mValueText, TextChanged);
                mCustomerInvoiceModel.Value = DecimalUtils.ToDecimal(mValueText.Text);
            }

            if (sender == mDeductionsText)
            {
                EditTextUtils.ApplyMoneyMask(mDeductionsText, TextChanged);
                mCustomerInvoiceModel.Deductions = DecimalUtils.ToDecimal(mDeductionsText.Text);
            }

            if (sender == mInvoiceDescription) mCustomerInvoiceModel.ServiceDescription = mInvoiceDescription.Text;
            if (sender == mAdditionalObservations) mCustomerInvoiceModel.Observations = mAdditionalObservations.Text;

            // Called for every change, including those raised by FillFields.
            EnableSave();
        }
        void EnableSave()
        {
            SaveItem?.SetVisible(HasChanges());
        }

        bool HasChanges()
        {
            return ReflectionUtils.HasChanges(mCustomerInvoiceModel, mOldCustomerInvoiceModel);
        }

        bool ValidateFields()
        {
            // Checks run in order and stop at the first failure: value greater than zero, then a
            // date not before today, then valid deductions. Today itself passes the date check.
            if (EditTextUtils.IsInvalid(mValueText, this, text => mCustomerInvoiceModel.Value > 0)) return false;

            // One indefinite snackbar with an OK action serves both remaining messages, and each
            // failure returns right after showing it.
            var snackbar = GarmeroSnackbar.Build(this).WithActionText(Resource.String.ok).WithLength(GarmeroSnackbarLength.INDEFINITE);
            if (mCustomerInvoiceModel.EffectiveDateTime < DateTime.Today)
            {
                snackbar.WithText("A data de emissão da nota fiscal não pode ser uma data inferior a atual").Show(true);
                return false;
            }

            if (!mCustomerInvoiceModel.DeductionIsValid)
            {
                snackbar.WithText("O valor das deduções não pode ser superior ao valor da nota fiscal").Show(true);
                return false;
            }

            return true;
        }

        public override bool OnMenuItemSelected(IMenuItem item)
        {
            // If validation fails, the item goes to the base handler and the screen stays open.
            if (item == SaveItem && ValidateFields())
            {
                SetNecessaryUpdate(mCustomerInvoiceModel.CreateModel());

                Keyboard.Hide(null);
                ActivityUtils.CloseActivityToRight(this);

                return true;
            }

            return base.OnMenuItemSelected(item);
        }

        /// <summary>
        /// Never calls base.OnBackPressed. The screen closes only through CloseActivityToRight,
        /// either directly when nothing changed or from the dialog's quit button; the keep-editing
        /// button has no action attached.
        /// </summary>
        public override void OnBackPressed()
        {
            Keyboard.Hide(null);
            if (HasChanges())
            {
                var dialog = MaterialDialogManager.Create(this, Resource.String.dialog_unsaved_title, Resource.String.dialog_unsaved_message);
                dialog.SetPositiveButton(Resource.String.button_quit, () =>
                {
                    ActivityUtils.CloseActivityToRight(this);
                });
                dialog.SetNegativeButton(Resource.String.button_keep_editing);

                return;
            }

            ActivityUtils.CloseActivityToRight(this);
        }

        /// <summary>
        /// Routes the toolbar home button through OnBackPressed, so it gets the same
        /// unsaved-changes prompt.
        /// </summary>
        public override void OnHomeButtonClick()
        {
            base.OnHomeButtonClick();
            OnBackPressed();
        }

        /// <summary>
        /// OnCreate reads this model back with GetModel, so the intent must carry it.
        /// </summary>
        public static void Start(Activity activity, CustomerInvoiceModel customerInvoiceModel)
        {
            Intent intent = new Intent(activity, typeof(CustomerInvoiceInformationsEditActivity));
            intent.PutModel(customerInvoiceModel);

            activity.StartActivityForResult(intent, REQUEST_CODE);
        }
    }
}
