/*
 * Hosts a tabbed screen. It finds the tab strip and the pager, gives the pager a MyMoneyAdapter
 * built on the child fragment manager, and returns the view the base class produces. Once the view
 * exists it sets the toolbar elevation to zero.
 */
using Android.OS;
using Android.Views;
using AndroidX.ViewPager.Widget;
using Google.Android.Material.Tabs;

namespace Garmero.Droid
{
    public class MyMoneyFragment : BaseTabbedHostFragment
    {
        protected override int LayoutResource => Resource.Layout.fragment_host_tabbed;

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            mTabLayout = view.FindViewById<TabLayout>(Resource.Id.tabLayout);
            mViewPager = view.FindViewById<ViewPager>(Resource.Id.viewPager);

            // The adapter is set before the base call, and that base call supplies the view this
            // method returns.
            SetAdapter(new MyMoneyAdapter(ChildFragmentManager));

            return base.OnCreateView(inflater, container, savedInstanceState);
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);
            SetToolbarElevation(0);
        }
    }
}
