/*
 * On open, reads the key request from the intent, shows where the code goes, and immediately asks
 * the API to send a confirmation code, keeping the returned confirmation id for resends. Resend
 * reuses that id, or sends a fresh request if the first one failed. Confirm copies the trimmed
 * typed code into the request's ownership token and hands the whole request to PixHelper.Request.
 * Callers start this screen for a result with REQUEST_CODE, and both back and home slide it out to
 * the right.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Widget;
using Garmero.Core;
using Garmero.Core.Api.Actions.Pix;
using Garmero.Core.Models.Pix.AddressKey;
using Garmero.Core.Models.Pix.AddressKey.Enums;
using Garmero.Core.Models.Pix.AddressKey.Request;
using Garmero.Droid.Components.SnackBar;
using Garmero.Droid.Components.TextViews;

namespace Garmero.Droid.Views.Pix.AddressKey.Activities
{
    /// <summary>
    /// Confirms that the user owns an e-mail or mobile phone key: a code is sent to the key, the
    /// user types it, and the key is then requested with that code.
    /// </summary>
    [Activity]
    public class PixAddressKeyOwnershipValidationActivity : BaseCompatActivity
    {
        /// <summary>
        /// The request code Start uses, which callers compare in their activity result handling.
        /// </summary>
        public const int REQUEST_CODE = 0x1A2B;

        /// <summary>
        /// The intent extra name under which Start stores the external key DTO. It is kept separate
        /// from the slot the request DTO uses.
        /// </summary>
        private const string EXTERNAL_ADDRESS_KEY_PARAM = "externalAddressKeyParam";

        protected override int LayoutResource => Resource.Layout.pix_address_key_ownership_validation_activity;

        private PixAddressKeyRequestDTO mPixAddressKeyRequestDTO;
        /// <summary>
        /// The id returned by the first confirmation request. It stays null until that request
        /// succeeds, and Resend branches on it.
        /// </summary>
        private string mOwnershipConfirmationId;
        private EditText mCodeEditText;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            ActivityUtils.OpenFromTheLeft(this);
            SetToolbarTitle(Resource.String.pix_title);

            // This same object later receives the typed token in Confirm and is sent as the
            // registration request.
            mPixAddressKeyRequestDTO = IntentUtils.GetModel<PixAddressKeyRequestDTO>(Intent);

            // Any type other than EMAIL reads as "celular", e.g. MOBILE_PHONE, but also CPF or EVP
            // if passed.
            var destination = mPixAddressKeyRequestDTO.Type == PixAddressKeyType.EMAIL ? "e-mail" : "celular";
            FindViewById<TextView>(Resource.Id.instruction_view_text).Text =
                $"Informe o código enviado para o {destination} {mPixAddressKeyRequestDTO.Key}.";

            mCodeEditText = FindViewById<EditText>(Resource.Id.code_edit_text);

            var resendText = FindViewById<CustomTextView>(Resource.Id.resend_code_label);
            resendText.Text = "Reenviar código";
            resendText.SetOnClickListener(Resend);

            FindViewById<GarmeroButton>(Resource.Id.confirm_code_button).SetOnClickListener(Confirm);

            // A code is requested on every OnCreate, so a recreated activity sends another code.
            RequestCode();
        }

        private void RequestCode()
        {
            GarmeroMainThread.InvokeOnMainThreadAsync(async () =>
            {
                var loading = FullScreenCrossLoading.Create(this, "Enviando código");
                var response = await ApiAddressKeyActions.RequestOwnershipConfirmation(mPixAddressKeyRequestDTO.Key, mPixAddressKeyRequestDTO.Type);
                // The loading overlay is dismissed before the response is checked, so both
                // outcomes clear it.
                loading.Dismiss();

                if (response.GetResponse(out PixOwnershipConfirmationDTO ownershipConfirmation))
                {
                    mOwnershipConfirmationId = ownershipConfirmation.Id;
                    return;
                }

                // On failure the id stays null, so a later Resend falls back to RequestCode.
                PixHelper.DisplayRequestError(this, response);
            });
        }

        /// <summary>
        /// Without a confirmation from the first request there is nothing to resend, so a new code
        /// is requested instead.
        /// </summary>
        private void Resend()
        {
            if (string.IsNullOrEmpty(mOwnershipConfirmationId))
            {
                RequestCode();
                return;
            }

            GarmeroMainThread.InvokeOnMainThreadAsync(async () =>
            {
                var loading = FullScreenCrossLoading.Create(this, "Enviando código");
                var response = await ApiAddressKeyActions.ResendOwnershipConfirmation(mOwnershipConfirmationId);
                loading.Dismiss();

                // Only the success flag is checked, and the response body is not read.
                if (response.ResponseRequest)
                {
                    GarmeroSnackbar.Build(this).WithText("Código reenviado com sucesso.").Show();
                    return;
                }

                GarmeroSnackbar.Show(this, response);
            });
        }

        private void Confirm()
        {
            Keyboard.Hide();

            // Whitespace-only input counts as empty. Otherwise the trimmed text is sent, e.g. "
            // 123456 " becomes "123456".
            if (string.IsNullOrWhiteSpace(mCodeEditText.Text))
            {
                EditTextUtils.SetErrorMessage(mCodeEditText, true, "Informe o código.");
                return;
            }

            // Overwrites the token on the DTO held since OnCreate, so a second Confirm replaces
            // the first code.
            mPixAddressKeyRequestDTO.OwnershipConfirmationToken = mCodeEditText.Text.Trim();

            GarmeroMainThread.InvokeOnMainThreadAsync(async () =>
            {
                var loading = FullScreenCrossLoading.Create(this, "Processando solicitação");
                // PixHelper.Request handles the outcome of the registration. The overlay is
                // dismissed only after it completes.
                await PixHelper.Request(this, mPixAddressKeyRequestDTO);
                loading.Dismiss();
            });
        }

        public override void OnHomeButtonClick()
        {
            base.OnHomeButtonClick();
            OnBackPressed();
        }

        public override void OnBackPressed()
        {
            base.OnBackPressed();
            // The right-hand exit animation runs after the base back handling.
            ActivityUtils.CloseActivityToRight(this);
        }

        /// <summary>
        /// Puts both DTOs into the intent and starts for a result, so the caller gets this screen's
        /// result under REQUEST_CODE.
        /// </summary>
        public static void Start(Activity activity, PixAddressKeyRequestDTO pixAddressKeyRequestDTO, PixExternalAddressKeyDTO pixExternalAddressKeyDTO)
        {
            var intent = new Intent(activity, typeof(PixAddressKeyOwnershipValidationActivity));
            IntentUtils.PutModel(intent, pixAddressKeyRequestDTO);
            IntentUtils.PutModel(intent, EXTERNAL_ADDRESS_KEY_PARAM, pixExternalAddressKeyDTO);
            activity.StartActivityForResult(intent, REQUEST_CODE);
        }
    }
}
