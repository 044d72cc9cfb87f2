/*
 * Extends the static QR code form into a dynamic charge by adding due date, payer name and payer
 * CPF/CNPJ fields, which it finds after the base OnCreate has set up the shared views. The base
 * Proceed calls the two overrides in order. Validate first runs the base key check, then requires
 * a positive value and, when a due date is typed, a valid dd/MM/yyyy date. BuildRequest then takes
 * the base request and adds the due date in API format and the payer data. Start launches it for a
 * result under its own request code.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Widget;
using Garmero.Core;
using Garmero.Core.Models.Pix.QrCode.Create.Request;
using Garmero.Core.Models.Pix.QrCode.Enums;

namespace Garmero.Droid.Views.Pix.QrCode.Activities.Create
{
    /// <summary>
    /// Creates a dynamic QR code: like the static one, but the value is required and a due date
    /// and the payer's name and CPF/CNPJ can be given.
    /// </summary>
    [Activity]
    public class PixCreateDynamicQrCodeActivity : PixCreateStaticQrCodeActivity
    {
        /// <summary>
        /// The new modifier hides the base constant, so each form has its own request code, and a
        /// caller must compare results against the constant of the class it actually started.
        /// </summary>
        public new const int REQUEST_CODE = 0x1B3D;

        /// <summary>
        /// The base OnCreate looks up the key spinner, value, description, confirm button and
        /// skeleton by id, so this layout must hold those views as well as the dynamic ones.
        /// </summary>
        protected override int LayoutResource => Resource.Layout.pix_create_qr_code_dynamic_activity;

        /// <summary>
        /// The base BuildRequest passes QrCodeType to the request constructor, so this override
        /// alone makes the saved code dynamic.
        /// </summary>
        protected override PixQrCodeType QrCodeType => PixQrCodeType.DYNAMIC;

        private EditText mDueDateEditText;
        private EditText mPayerNameEditText;
        private EditText mPayerCpfCnpjEditText;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            // The base call runs first, so the shared fields exist and the key fetch has started
            // before the dynamic fields are looked up.
            base.OnCreate(savedInstanceState);

            mDueDateEditText = FindViewById<EditText>(Resource.Id.dueDate);
            mPayerNameEditText = FindViewById<EditText>(Resource.Id.payer_name_edit_text);
            mPayerCpfCnpjEditText = FindViewById<EditText>(Resource.Id.payer_cpf_cnpj_edit_text);
        }

        protected override bool Validate()
        {
            // The key check runs first, so a missing key is reported before any problem with the
            // value.
            if (!base.Validate()) return false;

            // A value of zero or less is refused here, while the static form accepts it.
            if (DecimalUtils.ToDecimal(mValueEditText.Text) <= 0)
            {
                EditTextUtils.SetErrorMessage(mValueEditText, true, "Informe o valor.");
                return false;
            }

            // An empty due date is allowed; typed text is trimmed and must match dd/MM/yyyy
            // exactly, so a day or month without its leading zero fails.
            if (!string.IsNullOrWhiteSpace(mDueDateEditText.Text) && !System.DateTime.TryParseExact(mDueDateEditText.Text.Trim(), "dd/MM/yyyy", null, System.Globalization.DateTimeStyles.None, out _))
            {
                EditTextUtils.SetErrorMessage(mDueDateEditText, true, "Data inválida.");
                return false;
            }

            return true;
        }

        protected override PixCreateQrCodeRequestDTO BuildRequest()
        {
            var request = base.BuildRequest();

            if (!string.IsNullOrWhiteSpace(mDueDateEditText.Text))
            {
                // This uses the same text, format and provider that Validate accepted, so it does
                // not throw as long as Validate ran first, which Proceed guarantees.
                var dueDate = System.DateTime.ParseExact(mDueDateEditText.Text.Trim(), "dd/MM/yyyy", null);
                request.DueDate = DateFormat.GetDateStringFormattedToAPI(dueDate);
            }

            request.Payer.Name = mPayerNameEditText.Text;
            // Only the digits are sent, so a masked CPF or CNPJ reaches the API as a plain number.
            request.Payer.CpfCnpj = StringUtils.RemoveAllExceptNumbers(mPayerCpfCnpjEditText.Text);

            return request;
        }

        /// <summary>
        /// The new modifier hides the base Start, so PixCreateStaticQrCodeActivity.Start still
        /// opens the static form.
        /// </summary>
        public new static void Start(Activity activity)
        {
            var intent = new Intent(activity, typeof(PixCreateDynamicQrCodeActivity));
            activity.StartActivityForResult(intent, REQUEST_CODE);
        }
    }
}
