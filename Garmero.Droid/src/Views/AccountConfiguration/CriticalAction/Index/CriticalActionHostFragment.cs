/*
 * Tabbed host for the critical-action screens, with tabs supplied by CriticalActionHostAdapter. It
 * builds the adapter again when a returning activity reports that the Token App was enabled.
 */
using Android.Content;
using Android.OS;
using Android.Views;

namespace Garmero.Droid.Views.AccountConfiguration.CriticalAction.Index
{
    public class CriticalActionHostFragment : BaseTabbedHostFragment
    {
        protected override int LayoutResource => Resource.Layout.fragment_tabbed_host;
        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            SetToolbarElevation(0);
            mTabLayout = view.FindViewById<Google.Android.Material.Tabs.TabLayout>(Resource.Id.tl_content);
            mViewPager = view.FindViewById<AndroidX.ViewPager.Widget.ViewPager>(Resource.Id.vp_host);
            SetAdapter(new CriticalActionHostAdapter(ChildFragmentManager));
        }

        public override void OnActivityResult(int requestCode, Android.App.Result resultCode, Intent data)
        {
            // A true TOKEN_APP_WAS_ENABLED_PARAM extra means the Token App code tab may now apply,
            // so a new adapter runs the check again. In that case the base class never sees this
            // result.
            if (IntentUtils.GetBooleanExtra(data, Views.AccountConfiguration.CriticalAction.DeviceUpdateRequest.Helpers.DeviceUpdateRequestHelper.TOKEN_APP_WAS_ENABLED_PARAM))
            {
                SetAdapter(new CriticalActionHostAdapter(ChildFragmentManager));
            }
            else
            {
                base.OnActivityResult(requestCode, resultCode, data);
            }
        }
    }
}
