/*
 * First step of the SMS token path. The user types a new mobile number, which is masked while
 * typing and validated before the server saves it as the new authorization device. The returned
 * model becomes the host's NewAuthorizationDevice. The code validation step then uses it for its
 * id and its masked number.
 */
using Android.OS;
using Android.Text;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.Widget;
using Garmero.Core;
using Garmero.Core.Models.CriticalAction.Authorization.Device.Models;
using Garmero.Droid.Components.SnackBar;
using Garmero.Droid.Utils.Views;
using Google.Android.Material.TextField;

namespace Garmero.Droid.Views.AccountConfiguration.CriticalAction.DeviceUpdateRequest.Fragments
{
    public class DeviceUpdateRequestTokenSmsRequestNewPhoneFragment : DeviceUpdateRequestBaseStepFragment
    {
        private TextInputEditText mPhoneNumberText;

        protected override int LayoutResource => Resource.Layout.fragment_device_update_request_4_token_sms_request_phone;

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            mPhoneNumberText = FindViewById<TextInputEditText>(Resource.Id.phoneNumberText);
            mPhoneNumberText.TextChanged += OnPhoneTextChanged;

            ViewUtils.SetOnClickListener(View.FindViewById(Resource.Id.nextStepButton), Proceed);
        }

        /// <summary>
        /// Passes itself and the event args to ApplyPhoneMask. Any edit also clears an earlier
        /// error on the field.
        /// </summary>
        private void OnPhoneTextChanged(object sender, TextChangedEventArgs e)
        {
            EditTextUtils.ApplyPhoneMask(mPhoneNumberText, OnPhoneTextChanged, e);
            EditTextUtils.SetErrorMessage(mPhoneNumberText, false);
        }

        private void Proceed()
        {
            // Checked before the overlay appears, so an invalid number only gets a field error and
            // no server call.
            if (!MobilePhoneValidator.Validate(mPhoneNumberText.Text))
            {
                EditTextUtils.SetErrorMessage(mPhoneNumberText, true, "É necessário informar um número válido");
                return;
            }

            Activity.RunOnUiThread(async () =>
            {
                var fullScreenCrossLoading = FullScreenCrossLoading.Create(Activity, "Enviando código de \nautorização");

                // Sends the field's text as it stands after masking.
                var request = await ApiAuthorizationDeviceUpdateRequestActions.SaveSmsTokenAuthorizationDevice(mPhoneNumberText.Text);

                if (request.GetResponse(out AuthorizationDeviceModel authorization))
                {
                    // Stored before proceeding because the next step reads its id and phone
                    // number.
                    StepHost.NewAuthorizationDevice = authorization;
                    StepHost.OnProceedRequested();
                }
                else
                {
                    GarmeroSnackbar.Show(this, request);
                }

                // Dismissed after either outcome. On success the host has already been told to
                // proceed by this point.
                fullScreenCrossLoading.Dismiss();
            });
        }
    }
}
