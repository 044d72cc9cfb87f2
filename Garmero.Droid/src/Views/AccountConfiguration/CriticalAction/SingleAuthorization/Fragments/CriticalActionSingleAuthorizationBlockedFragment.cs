/*
 * Shows the blocked authorization screen for a critical action step, with a title naming the
 * authorization device type. Both buttons end the step through the base back handling, which asks
 * the step host to cancel or reports a missing cancel handler. The proceed button then also opens
 * the critical action tab.
 */
using Android.OS;
using Android.Views;
using Android.Widget;
using Garmero.Droid.Components.ImageViews;
using Garmero.Core;
using Garmero.Droid.Utils.Views;

namespace Garmero.Droid.Views.AccountConfiguration.CriticalAction.SingleAuthorization.Fragments
{
    /// <summary>
    /// Shown when authorization is blocked; the image depends on whether the Token App is enabled.
    /// </summary>
    public class CriticalActionSingleAuthorizationBlockedFragment : CriticalActionSingleAuthorizationBaseStepFragment
    {
        protected override int LayoutResource => Resource.Layout.layout_critical_action_single_authorization_blocked;

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            var authorizationDeviceTitle = FindViewById<TextView>(Resource.Id.criticalActionSingleAuthorizationBlockedTitle);
            var authorizationDeviceImage = FindViewById<CustomImageView>(Resource.Id.criticalActionSingleAuthorizationBlockedImage);

            // Uses the same device type name as the base class's authorization message, so both
            // screens name the device the same way.
            authorizationDeviceTitle.Text = $"Autorização via {AuthorizationDeviceService.DeviceTypeName} bloqueada";

            if (TokenAppService.HasTokenAppEnabled())
            {
                authorizationDeviceImage.SetImageResource(Resource.Drawable.phone_unlock);
            }
            else
            {
                authorizationDeviceImage.SetImageResource(Resource.Drawable.phone_update);
            }

            // The bool from OnBackPressed is discarded here; only the cancel request to the host
            // matters.
            view.SetOnClickListener(Resource.Id.criticalActionSingleAuthorizationBlockedCancelButton, () => OnBackPressed());
            view.SetOnClickListener(Resource.Id.criticalActionSingleAuthorizationBlockedProceedButton, () =>
            {
                // Cancels the step first, then opens the Token App tab from the navigation
                // activity.
                OnBackPressed();
                // Started from the navigation activity held on BaseActivity, not from this
                // fragment's own Activity.
                FragmentViewActivity.Start(BaseActivity.NavigationActivity, SideBarTabId.CRITICAL_ACTION);
            });
        }
    }
}
