/*
 * Step shown in the Token App list between code validation and the selfie instructions. Only its
 * layout resource is declared here.
 */
using Android.OS;
using Android.Views;

namespace Garmero.Droid.Views.AccountConfiguration.CriticalAction.DeviceUpdateRequest.Fragments
{
    public class DeviceUpdateRequestTokenBlockedFragment : DeviceUpdateRequestBaseStepFragment
    {
        private GarmeroButton mProceedButton;

        private GarmeroButton mCancelButton;

        protected override int LayoutResource => Resource.Layout.fragment_device_update_request_3_token_blocked;
    }
}
