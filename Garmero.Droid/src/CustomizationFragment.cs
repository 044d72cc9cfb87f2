/*
 * Hosts the customization screen as a tabbed pager: it uses the shared tabbed layout, binds the
 * tab strip and pager found in it, then gives the pager the two-page customization adapter.
 */
using AndroidX.Fragment.App;
using Android.OS;
using Android.Views;

namespace Garmero.Droid
{
    public class CustomizationFragment : BaseTabbedHostFragment
    {
        protected override int LayoutResource
        {
            get { return Resource.Layout.fragment_tabbed_host; }
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            SetToolbarElevation(0);
            mTabLayout = view.FindViewById<Google.Android.Material.Tabs.TabLayout>(Resource.Id.TabDocumentsGroup);
            mViewPager = view.FindViewById<AndroidX.ViewPager.Widget.ViewPager>(Resource.Id.ViewPagerDocumentsGroup);

            // The child fragment manager is used because the pages are fragments nested inside
            // this one.
            SetAdapter(new CustomizationAdapter(ChildFragmentManager));
            return view;
        }
    }
}
