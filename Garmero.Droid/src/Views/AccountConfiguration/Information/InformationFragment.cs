/*
 * Hosts the account information tabs. It binds the tab layout and the view pager from the toolbar
 * layout, removes the toolbar elevation, and passes an InformationAdapter to SetAdapter.
 */
using Android.OS;
using Android.Views;
using Garmero.Droid.Views.AccountConfiguration.Information.Adapters;
using Google.Android.Material.Tabs;

namespace Garmero.Droid.Views.AccountConfiguration.Information
{
    public class InformationFragment : BaseTabbedHostFragment
    {
        protected override int LayoutResource => Resource.Layout.fragment_tabbed_host_layout_with_toolbar;

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            mTabLayout = view.FindViewById<TabLayout>(Resource.Id.fragment_tabbedhost_with_customtoolbar_innerTabLayout);
            mViewPager = view.FindViewById<AndroidX.ViewPager.Widget.ViewPager>(Resource.Id.fragment_tabbedhost_with_customtoolbar_viewPager);

            SetToolbarElevation(0);
            // The adapter uses ChildFragmentManager because the tab pages are fragments nested
            // inside this one.
            SetAdapter(new InformationAdapter(ChildFragmentManager));

            return view;
        }
    }
}
