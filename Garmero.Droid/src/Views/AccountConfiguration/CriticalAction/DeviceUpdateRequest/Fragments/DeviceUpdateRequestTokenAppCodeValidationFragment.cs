/*
 * Collects a code and activates it through the Token App actions. The proceed button starts
 * disabled, and the field's length alone switches it on and off. The texts depend on the host's
 * current device: a Token App device shows the scan image and hides the resend link, while an SMS
 * device names its masked current number. Both server calls block the screen with a loading
 * overlay and show failed requests in a snackbar.
 */
using Android.Views;
using Android.OS;
using Android.Widget;
using AndroidX.AppCompat.Widget;
using Garmero.Core;
using Garmero.Core.Models.CriticalAction.Authorization.Device.Models;
using Garmero.Droid.Components.ImageViews;
using Garmero.Droid.Components.SnackBar;
using Garmero.Droid.Components.TextViews;
using Garmero.Droid.Utils.Views;
using Google.Android.Material.TextField;
using Android.Text;

namespace Garmero.Droid.Views.AccountConfiguration.CriticalAction.DeviceUpdateRequest.Fragments
{
    public partial class DeviceUpdateRequestTokenAppCodeValidationFragment : DeviceUpdateRequestBaseStepFragment
    {
        /// <summary>
        /// Code entry step for authorizing with the current Token App or SMS number.
        /// </summary>
        private CustomTextView mResendCodeText;

        private TextInputEditText mAuthorizationCodeText;

        private GarmeroButton mProceedButton;

        private CustomImageView mImageView;

        protected override int LayoutResource => Resource.Layout.fragment_device_update_request_3_token_validation;

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            mImageView = FindViewById<CustomImageView>(Resource.Id.imageView);

            // The click listener is attached during lookup. The button is disabled right after
            // styling, so it cannot be used until the field holds a full code.
            mProceedButton = ViewFinderUtils.FindViewById<GarmeroButton>(view, Resource.Id.nextStepButton, new SafeOnClickListener(ValidateCode));
            mProceedButton.SetGarmeroStyle(GarmeroButtonStyle.PINK);
            mProceedButton.SetText(Resource.String.common_proceed);
            ViewUtils.SetDisabledWithAlpha(mProceedButton);

            mResendCodeText = ViewFinderUtils.FindViewById<CustomTextView>(View, Resource.Id.resendMessageButton, new SafeOnClickListener(ResendCode));

            mAuthorizationCodeText = FindViewById<TextInputEditText>(Resource.Id.validationCodeText);
            // Only the length is checked, not the characters. For example, "12345" keeps the
            // button disabled, "123456" enables it, and deleting one character disables it again.
            mAuthorizationCodeText.TextChanged += (sender, args) =>
            {
                if (mAuthorizationCodeText.Text.Length == 6)
                {
                    ViewUtils.SetEnabledWithAlpha(mProceedButton);
                }
                else
                {
                    ViewUtils.SetDisabledWithAlpha(mProceedButton);
                }
            };

            // The title starts as the device's type name. The SMS branch below may overwrite it.
            TextViewUtils.SetTextViewText(View, Resource.Id.validationAuthorizationTitle, $"Autorização via {StepHost.CurrentAuthorizationDevice.TypeName}");

            if (StepHost.CurrentAuthorizationDevice.IsTokenApp)
            {
                TextViewUtils.SetTextViewText(View, Resource.Id.validationInfoText, $"Para habilitar este celular, informe o código Token App no campo abaixo.");
                mImageView.SetImageResource(Resource.Drawable.scan_qr_code);
                ViewVisibilityUtils.SetVisible(mResendCodeText, false);
            }
            else
            {
                TextViewUtils.SetTextViewText(View, Resource.Id.validationInfoText, $"Enviamos um código de autorização para o seu\nnúmero atual {PhoneMaskViewModel.Mask(StepHost.CurrentAuthorizationDevice.PhoneNumber)}.");

                // When SMS token is unavailable, the title names SMS authorization explicitly
                // instead of the type name.
                if (!TokenSmsService.CanUseTokenSmsAsAuthorizationDevice())
                {
                    TextViewUtils.SetTextViewText(View, Resource.Id.validationAuthorizationTitle, $"Autorização por SMS");
                }
            }
        }

        /// <summary>
        /// The typed code activates the token on this device; only an active device moves on.
        /// </summary>
        private void ValidateCode()
        {
            // The overlay is dismissed before the result is examined, so the field error or
            // snackbar appears on a usable screen.
            Activity.RunOnUiThread(async () =>
            {
                var progressDialog = FullScreenCrossLoading.Create(Activity, "Validando código de\nautorização");

                // The field's current text is sent as typed.
                var request = await ApiTokenAppActions.Activate(mAuthorizationCodeText.Text);

                progressDialog.Dismiss();

                if (request.GetResponse(out AuthorizationDeviceModel authorizationDevice))
                {
                    if (authorizationDevice.StatusEnum == StatusEnum.ACTIVE)
                        StepHost.OnProceedRequested();
                    else
                        EditTextUtils.SetErrorMessage(mAuthorizationCodeText, true, "Código inválido.");
                }
                else
                {
                    GarmeroSnackbar.Show(this, request);
                }
            });
        }

        private void ResendCode()
        {
            // The link is disabled before the request starts, so repeated taps cannot fire several
            // resends. EnableAfter is given 5000 to turn it back on later.
            mResendCodeText.Enabled = false;
            ViewUtils.EnableAfter(mResendCodeText, 5000);

            Activity.RunOnUiThread(async () =>
            {
                var progressDialog = FullScreenCrossLoading.Create(Activity, "Reenviando código de\nautorização");

                var request = await ApiTokenAppActions.ResendActivationToken();

                // ResponseRequest alone decides success; no model is read from this response.
                if (request.ResponseRequest)
                {
                    GarmeroSnackbar.Build(this).WithText("Código reenviado com sucesso");
                }
                else
                {
                    GarmeroSnackbar.Show(this, request);
                }

                // Dismissed after either branch, once the snackbar has been handled.
                progressDialog.Dismiss();
            });
        }
    }
}
