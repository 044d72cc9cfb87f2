/*
 * Lets the user pick an invoice service, edit its ISS rate and flag ISS retention. A click on the
 * service field opens InvoiceServicePickerActivity through the activity given to SetActivity, and
 * the picked service only arrives when the host forwards its result to OnActivityResult.
 * ShowService fills the fields from mSelectedService with mFilling set, so the text handler
 * ignores those writes. Typed rates go straight into the selected model and out through
 * OnIssChanged.
 */
using System;
using Android.App;
using Android.Content;
using Android.Text;
using Android.Util;
using Android.Widget;
using Garmero.Core;
using Garmero.Droid.Utils.Views;

namespace Garmero.Droid
{
    /// <summary>
    /// Service of an invoice: a field that opens the service picker (registered and municipal
    /// services), the ISS rate of the picked service, which the user may change, and whether the
    /// ISS is retained. The host passes its activity results on through OnActivityResult.
    /// </summary>
    public class InvoiceServicePickerView : FrameLayout
    {
        private readonly TextView mServiceText;
        private readonly EditText mIssText;
        private readonly CheckBox mRetainIssCheckBox;
        private readonly TextView mErrorText;

        /// <summary>
        /// Stays null until SetActivity is called; until then, clicks on the service field do
        /// nothing.
        /// </summary>
        private Activity mActivity;
        /// <summary>
        /// Null until a default is set or a service is picked; edits to the ISS field write into
        /// this object directly.
        /// </summary>
        private GenericInvoiceServiceModel mSelectedService;
        /// <summary>
        /// True only while ShowService writes the fields, so those writes are not taken as user
        /// edits.
        /// </summary>
        private bool mFilling;

        /// <summary>
        /// A single assignable callback, unlike the two events; it runs only for a service that
        /// comes back from the picker, not for SetDefaultService.
        /// </summary>
        public Action<GenericInvoiceServiceModel> OnServicePicked { get; set; }
        public event Action<decimal> OnIssChanged;
        /// <summary>
        /// The check state is only forwarded to listeners; it is not stored in the selected service
        /// here.
        /// </summary>
        public event Action<bool> OnRetainIssCheckChanged;

        public InvoiceServicePickerView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            var view = Inflate(context, Resource.Layout.component_invoice_service_picker_view, this);

            mServiceText = view.FindViewById<TextView>(Resource.Id.invoice_service_picker_service_text);
            mIssText = view.FindViewById<EditText>(Resource.Id.invoice_service_picker_iss_text);
            mRetainIssCheckBox = view.FindViewById<CheckBox>(Resource.Id.invoice_service_picker_retain_iss_checkbox);
            mErrorText = view.FindViewById<TextView>(Resource.Id.invoice_service_picker_error_text);

            mServiceText.Click += (sender, e) =>
            {
                if (mActivity != null)
                {
                    InvoiceServicePickerActivity.Start(mActivity, true);
                }
            };

            mIssText.TextChanged += OnIssTextChanged;
            mRetainIssCheckBox.CheckedChange += (sender, e) => OnRetainIssCheckChanged?.Invoke(e.IsChecked);

            // With no service yet, this shows the placeholder and leaves the ISS field empty and
            // disabled.
            ShowService();
        }

        public void SetActivity(Activity activity)
        {
            mActivity = activity;
        }

        public void SetDefaultService(CustomerInvoiceServiceModel defaultService)
        {
            // A null default keeps whatever is already selected.
            if (defaultService == null) return;

            mSelectedService = new GenericInvoiceServiceModel(defaultService);
            ShowService();
        }

        public GenericInvoiceServiceModel GetSelectedService()
        {
            return mSelectedService;
        }

        /// <summary>
        /// A service is required; without one the field shows an error.
        /// </summary>
        public bool Validate()
        {
            bool valid = mSelectedService != null;

            mErrorText.Text = valid ? null : "Selecione o serviço da nota fiscal";
            ViewVisibilityUtils.SetVisible(mErrorText, !valid);

            return valid;
        }

        public void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
            // A cancelled pick, another screen's result or a missing intent leaves the current
            // selection untouched.
            if (requestCode != InvoiceServicePickerActivity.REQUEST_CODE || resultCode != Result.Ok || data == null)
                return;

            var service = IntentUtils.GetModel<GenericInvoiceServiceModel>(data);
            if (service == null)
                return;

            mSelectedService = service;
            ShowService();
            // Runs after a valid pick so that an error shown earlier is cleared.
            Validate();

            OnServicePicked?.Invoke(mSelectedService);
            // The ISS text written by ShowService is suppressed by mFilling, so listeners learn
            // the new service's rate here.
            OnIssChanged?.Invoke(mSelectedService.IssTax);
        }

        private void ShowService()
        {
            mFilling = true;
            mServiceText.Text = mSelectedService?.BuildServiceDescriptionField() ?? "Selecionar serviço";
            mIssText.Text = mSelectedService != null ? mSelectedService.IssTax.FormatPercentage(2) : string.Empty;
            // A rate cannot be typed until a service exists to hold it.
            mIssText.Enabled = mSelectedService != null;
            mFilling = false;
        }

        private void OnIssTextChanged(object sender, TextChangedEventArgs e)
        {
            if (mFilling || mSelectedService == null) return;

            // The handler is passed to the mask call, and the rate is parsed only after that call,
            // from the masked text.
            mIssText.ApplyPercentageMask(OnIssTextChanged);
            mSelectedService.IssTax = mIssText.Text.ToDecimal();

            OnIssChanged?.Invoke(mSelectedService.IssTax);
        }
    }
}
