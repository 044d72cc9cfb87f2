/*
 * Explains that continuing requests this phone, named by its device name, as the account's new
 * secure device with Token App access, then moves the flow on.
 */
using Android.Views;
using Android.OS;
using Garmero.Droid.Utils.Views;
using Xamarin.Essentials;

namespace Garmero.Droid.Views.AccountConfiguration.CriticalAction.DeviceUpdateRequest.Fragments
{
    public class DeviceUpdateRequestTokenAppActivationInfoFragment : DeviceUpdateRequestBaseStepFragment
    {
        protected override int LayoutResource => Resource.Layout.fragment_device_update_request_2_token_app_activation_info;

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            ViewFinderUtils.FindViewById<GarmeroButton>(View, Resource.Id.nextStepButton, new SafeOnClickListener(() =>
            {
                // A locked current device skips the ask, code and blocked steps and goes straight
                // to the selfie step. Otherwise the next step in order follows.
                if (StepHost.CurrentAuthorizationDevice.Locked)
                {
                    StepHost.OnProceedRequested<DeviceUpdateRequestHowToSelfieFragment>();
                }
                else
                {
                    StepHost.OnProceedRequested();
                }
            }));

            TextViewUtils.SetTextViewText(View, Resource.Id.authorizationRequestInfoText, $"Ao continuar, você estará solicitando que este celular ({DeviceInfo.Name}) seja o novo dispositivo seguro da sua conta com acesso ao Token App.");
        }
    }
}
