/*
 * Validates the code sent by SMS to the new number that the previous step stored on the host, and
 * lets the user resend that code. Both server calls pass the id of
 * StepHost.NewAuthorizationDevice, so that device must be set before this view is created.
 * Validation advances only on COMPLETED. Otherwise the remaining attempt count chooses between an
 * error on the field, a last-attempt warning, and a dialog saying the number is blocked.
 */
using Android.Views;
using Android.OS;
using Android.Widget;
using AndroidX.AppCompat.Widget;
using Garmero.Core;
using Garmero.Core.Models.CriticalAction.Authorization.Device.Models;
using Garmero.Droid.Components.TextViews;
using Garmero.Droid.Utils.Views;
using Google.Android.Material.TextField;
using Garmero.Droid.Components.SnackBar;

namespace Garmero.Droid.Views.AccountConfiguration.CriticalAction.DeviceUpdateRequest.Fragments
{
    public class DeviceUpdateRequestTokenSmsCodeValidationFragment : DeviceUpdateRequestBaseStepFragment
    {
        private CustomTextView mResendCodeText;

        private TextInputEditText mAuthorizationCodeText;

        protected override int LayoutResource => Resource.Layout.fragment_device_update_request_3_token_validation;

        /// <summary>
        /// Computed on each read from the host's new device, so it masks the new number, not the
        /// current one.
        /// </summary>
        private string MaskedPhoneNumber => PhoneMaskViewModel.Mask(StepHost.NewAuthorizationDevice.PhoneNumber);

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            // This screen has no length check: whatever the field holds when the button is tapped
            // is sent for validation.
            ViewUtils.SetOnClickListener(view.FindViewById(Resource.Id.nextStepButton), ValidateCode);

            mResendCodeText = ViewFinderUtils.FindViewById<CustomTextView>(View, Resource.Id.resendMessageButton, new SafeOnClickListener(ResendCode));

            mAuthorizationCodeText = FindViewById<TextInputEditText>(Resource.Id.validationCodeText);

            // The title names the current device's type, while the info text names the new number.
            TextViewUtils.SetTextViewText(View, Resource.Id.validationAuthorizationTitle, $"Autorização via {StepHost.CurrentAuthorizationDevice.TypeName}");
            TextViewUtils.SetTextViewText(View, Resource.Id.validationInfoText, $"Informe abaixo o código enviado para o seu número\nnovo {MaskedPhoneNumber}.");
        }

        private void ResendCode()
        {
            // The link is disabled at once so repeated taps cannot stack resends. EnableAfter
            // restores it after 5000.
            mResendCodeText.Enabled = false;
            ViewUtils.EnableAfter(mResendCodeText, 5000);

            Activity.RunOnUiThread(async () =>
            {
                var progressDialog = FullScreenCrossLoading.Create(Activity, "Reenviando código de\nautorização");

                // Resends the code for the pending request, identified by the new device's id.
                var request = await ApiAuthorizationDeviceUpdateRequestActions.ResendAuthorizationToken(StepHost.NewAuthorizationDevice.Id);

                if (request.ResponseRequest)
                {
                    GarmeroSnackbar.Build(this).WithText("Código reenviado com sucesso");
                }
                else
                {
                    GarmeroSnackbar.Show(this, request);
                }

                progressDialog.Dismiss();
            });
        }

        private void ValidateCode()
        {
            Activity.RunOnUiThread(async () =>
            {
                var progressDialog = FullScreenCrossLoading.Create(Activity, "Validando código de\nautorização");

                var request = await ApiAuthorizationDeviceUpdateRequestActions.ValidateAuthorizationToken(StepHost.NewAuthorizationDevice.Id, mAuthorizationCodeText.Text);

                // Dismissed before branching, so the field errors and the dialog show on a usable
                // screen.
                progressDialog.Dismiss();

                if (request.GetResponse(out AuthorizationDeviceModel authorizationDevice))
                {
                    // Attempt counts decide the message. For example, 3 remaining shows the
                    // formatted string with 3, and 1 remaining warns that the next wrong code
                    // blocks the number. Zero or fewer shows the blocked dialog.
                    if (authorizationDevice.StatusEnum == StatusEnum.COMPLETED)
                    {
                        StepHost.OnProceedRequested();
                    }
                    else if (authorizationDevice.RemainingAuthorizationAttempts > 1)
                    {
                        EditTextUtils.SetErrorMessage(mAuthorizationCodeText, true, AndroidString.Get(Resource.String.authorization_device_update_request_remaining_attempts, authorizationDevice.RemainingAuthorizationAttempts));
                    }
                    else if (authorizationDevice.RemainingAuthorizationAttempts == 1)
                    {
                        EditTextUtils.SetErrorMessage(mAuthorizationCodeText, true, $"Se for inserido o código incorreto mais uma vez, o número {MaskedPhoneNumber} será bloqueado.");
                    }
                    else
                    {
                        // The OK button calls the activity's back handling, matching the message's
                        // advice to enter another number.
                        MaterialDialogManager.Create(Activity, "Número bloqueado", $"O número {MaskedPhoneNumber} foi bloqueado por atingir a quantidade máxima de tentativas de ativação. Entre em contato com seu gerente para desbloquear ou informe outro número para continuar.").SetPositiveButton(Resource.String.common_ok, () =>
                        {
                            BaseActivity.OnBackPressed();
                        });
                    }
                }
                else
                {
                    GarmeroSnackbar.Show(this, request);
                }
            });
        }
    }
}
