/*
 * Serves a fixed list of fragments to a ViewPager: Count is the list size and GetItem returns the
 * fragment at that position. The list is held by reference, not copied.
 */
using AndroidX.Fragment.App;
using System.Collections.Generic;

namespace Garmero.Droid
{
    public class DefaultFragmentPagerAdapter : FragmentPagerAdapter
    {
        private readonly List<Fragment> mData;

        public DefaultFragmentPagerAdapter(FragmentManager fragmentManager, List<Fragment> data) : base(fragmentManager, FragmentPagerAdapter.PositionNone)
        {
            mData = data;
        }

        public override int Count => mData.Count;

        public override Fragment GetItem(int position)
        {
            return mData[position];
        }
    }
}
