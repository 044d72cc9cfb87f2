/*
 * Shows the instructions for recording a selfie video and opens the selfie tips screen with the
 * host's new authorization device.
 */
using Android.Views;
using Android.OS;
using Garmero.Core;
using Garmero.Droid.Components.ImageViews;
using Garmero.Droid.Utils.Views;
using Garmero.Droid.Views.AccountConfiguration.CriticalAction.DeviceUpdateRequest.Activities;

namespace Garmero.Droid.Views.AccountConfiguration.CriticalAction.DeviceUpdateRequest.Fragments
{
    public class DeviceUpdateRequestHowToSelfieFragment : DeviceUpdateRequestBaseStepFragment
    {
        protected override int LayoutResource => Resource.Layout.fragment_device_update_request_6_how_to_take_selfie;

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            // Token App devices, and SMS devices when SMS token is unavailable, get the scan image
            // and a title chosen by device type.
            if (StepHost.CurrentAuthorizationDevice.IsTokenApp || !TokenSmsService.CanUseTokenSmsAsAuthorizationDevice())
            {
                View.FindViewById<CustomImageView>(Resource.Id.imageView).SetImageResource(Resource.Drawable.scan_qr_code);
                TextViewUtils.SetTextViewText(View, Resource.Id.titleText, StepHost.CurrentAuthorizationDevice.IsTokenApp ? Resource.String.activate_info_title_token_app : Resource.String.scan_qr_code_title);
            }
            else
            {
                // On the SMS token path this is the last step in the list, so back navigation is
                // blocked and the subtitle asks for a spoken video selfie.
                CanBackToPreviousStep = false;
                TextViewUtils.SetTextViewText(View, Resource.Id.subtitleText, $"Para concluir sua solicitação, precisamos que você grave um vídeo selfie falando:");
            }

            // NewAuthorizationDevice is read when the button is tapped, not now. On the
            // selfie-only path it is whatever the host already holds.
            ViewFinderUtils.SetOnClickListener(
                View,
                Resource.Id.nextStepButton,
                () => DeviceUpdateRequestSelfieTipsActivity.Start(BaseActivity, StepHost.NewAuthorizationDevice));
        }
    }
}
