/*
 * Hosts a ViewPager with a TabLayout and keeps a back stack of visited tab indices. A subclass
 * assigns the view pager and tab layout, then passes its adapter to SetAdapter. SetAdapter wires
 * tabs to pages, stretches tab widths and seeds the history with the start tab. Each page
 * selection pushes its index. OnBackPressed first asks the current page, then walks back through
 * the history.
 */
namespace Garmero.Droid
{
    using Android.Content;
    using Android.Content.PM;
    using Android.OS;
    using Android.Views;
    using AndroidX.AppCompat.Widget;
    using AndroidX.ViewPager.Widget;
    using Garmero.Core;
    using Google.Android.Material.Tabs;
    using System;
    using System.Collections.Generic;
    using System.Linq;

    public abstract class BaseTabbedHostFragment : BaseFragment, ITabbedHostFragment, ITabFragmentCallback, ViewPager.IOnPageChangeListener
    {
        /// <summary>
        /// The top of the stack is the current tab; AddOnBackStack never pushes an index equal to
        /// the top.
        /// </summary>
        private Stack<int> mBackStackHistory = new Stack<int>();

        /// <summary>
        /// A tab asked for before the view pager existed; -1 means none.
        /// </summary>
        private int mStartIndex = -1;

        protected ViewPager mViewPager;

        protected TabLayout mTabLayout;

        protected BaseFragmentStatePagerAdapter mAdapter;

        internal ITabbedHostFragmentCallback TabbedFragmentCallback;

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);
            // mViewPager must be assigned by the subclass before this runs.
            mViewPager.AddOnPageChangeListener(this);
        }

        protected void SetAdapter(BaseFragmentStatePagerAdapter adapter)
        {
            mViewPager.Adapter = adapter;
            adapter.SetTabFragmentCallbackListener(this);

            // Keeps every page alive instead of letting distant pages be destroyed.
            mViewPager.OffscreenPageLimit = adapter.Count;
            mTabLayout.SetupWithViewPager(mViewPager);

            // Posted so it runs after layout, when the tab widths have been measured.
            mTabLayout.Post(() =>
            {
                if (adapter.Count > 2 && AndroidVersionUtils.IsAtLeast(BuildVersionCodes.Kitkat))
                {
                    int itemWidth = 0;
                    ViewGroup vg = (ViewGroup)mTabLayout.GetChildAt(0);
                    for (int i = 0; i < vg.ChildCount; i++)
                    {
                        itemWidth += vg.GetChildAt(i).Width;
                    }

                    int tabLayoutWidth = mTabLayout.Width;

                    // Leftover width is spread evenly over the tab text views. For example, a 1000
                    // px layout whose 3 tabs take 700 px gives each text view 100 px more, and the
                    // last share is rounded up.
                    if ((tabLayoutWidth - itemWidth) > 0)
                    {
                        double addPadding = (double)(tabLayoutWidth - itemWidth) / vg.ChildCount;
                        
                        
                        for (int i = 0; i < vg.ChildCount; i++)
                        {
                            var tabTextView = (AppCompatTextView)((ViewGroup)vg.GetChildAt(i)).GetChildAt(1);
                            if (i == vg.ChildCount - 1)
                            {
                                addPadding = Math.Ceiling(addPadding);
                            }

                            LayoutParametersUtils.SetWidthInPx(tabTextView, Convert.ToInt32(tabTextView.Width + addPadding));
                        }
                    }
                }
                else
                {
                    // With two or fewer tabs, or below KitKat, tabs are laid out in fixed mode
                    // instead.
                    mTabLayout.TabMode = TabLayout.ModeFixed;
                }
            });

            if (mStartIndex != -1)
            {
                mViewPager.SetCurrentItem(mStartIndex, true);
                // A deferred index from OnTabChangedRequested takes the place of tab 0 as the
                // first history entry.
                AddOnBackStack(mStartIndex);
            }
            else
            {
                AddOnBackStack(0);
            }

            mAdapter = adapter;
        }

        public void OnTabChangedRequested(int index)
        {
            if (ObjectUtils.IsNull(mViewPager))
            {
                mStartIndex = index;
                return;
            }
            mViewPager.SetCurrentItem(index, true);
        }

        public override bool OnBackPressed()
        {
            if (ObjectUtils.IsNull(mAdapter) ||
                mAdapter.Count == 0)
            {
                return true;
            }
            
            var currentIndex = mBackStackHistory.Count > 0 ? mBackStackHistory.Peek() : 0;
            
            var baseFragment = mAdapter.GetBaseFragment(currentIndex);
            // A page that returns false has handled the press itself, so the host does nothing
            // more.
            if (baseFragment != null && baseFragment.OnBackPressed() == false)
            {
                return false;
            }

            if (mBackStackHistory.Count > 0)
            {
                mBackStackHistory.Pop();
            }

            // Once the history is used up, for example stack [0] popped to empty, true is returned
            // and no tab changes.
            if (mBackStackHistory.Count == 0)
            {
                return true;
            }

            // The listener is detached so this switch is not pushed again. Clearing also drops the
            // listener the TabLayout added in SetupWithViewPager, so the tab is selected by hand.
            // Example: history [0,2,1] goes back to tab 2, then to tab 0.
            mViewPager.ClearOnPageChangeListeners();
            mViewPager.SetCurrentItem(mBackStackHistory.Peek(), true);
            mTabLayout.GetTabAt(mBackStackHistory.Peek()).Select();
            mViewPager.AddOnPageChangeListener(this);

            return false;
        }

        public void OnPageScrollStateChanged(int state) { }

        public void OnPageScrolled(int position, float positionOffset, int positionOffsetPixels) { }

        public void OnPageSelected(int position)
        {
            AddOnBackStack(position);
            // TabbedFragmentCallback is called without a null check, so it must be set before any
            // page is selected.
            TabbedFragmentCallback.OnPageChanged(position);
            mTabLayout.GetTabAt(position).Select();
        }

        public void SetTabElevation(int elevation)
        {
            ViewUtils.SetElevation(mTabLayout, elevation);
        }

        public float GetTabElevation()
        {
            return ViewUtils.GetElevation(mTabLayout);
        }

        public void SetTab(int index)
        {
            mViewPager.SetCurrentItem(index, true);
        }

        public void SetTab<T>()
        {
            // GetIndex<T> gives -1 when no page is of type T.
            int index = mAdapter.GetIndex<T>();
            SetTab(index);
        }

        public int GetCurrentIndex()
        {
            return mViewPager.CurrentItem;
        }

        public int GetIndexOfFragment(BaseFragment baseFragment)
        {
            return mAdapter.GetIndex(baseFragment);
        }

        private void AddOnBackStack(int index)
        {
            // Skips the push when the index equals the top. So SetCurrentItem to the start tab
            // plus its resulting OnPageSelected make only one entry.
            if (mBackStackHistory.Count == 0 || mBackStackHistory.Peek() != index)
            {
                mBackStackHistory.Push(index);
            }
        }

        public override void OnActivityResult(int requestCode, Android.App.Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);
            mAdapter?.OnActivityResult(requestCode, resultCode, data);
        }

        public override void OnRequestPermissionsResult(int requestCode, string[] permissions, Permission result)
        {
            base.OnRequestPermissionsResult(requestCode, permissions, result);
            mAdapter?.OnRequestPermissionsResult(requestCode, permissions, result);
        }

        public override void OnDestroy()
        {
            mAdapter?.OnDestroy(FragmentManager);
            base.OnDestroy();
        }
    }
}
