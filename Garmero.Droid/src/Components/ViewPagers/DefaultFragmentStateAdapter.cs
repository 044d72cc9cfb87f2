/*
 * A ViewPager2 adapter over a caller-supplied list of ready fragments. The list is kept by
 * reference, so ItemCount follows later changes to it.
 */
using System.Collections.Generic;
using AndroidX.Fragment.App;
using AndroidX.Lifecycle;
using AndroidX.ViewPager2.Adapter;

namespace Garmero.Droid.Components.ViewPagers
{
    public class DefaultFragmentStateAdapter : FragmentStateAdapter
    {
        private readonly List<Fragment> mFragments;

        public DefaultFragmentStateAdapter(FragmentManager fragmentManager, Lifecycle lifecycle, List<Fragment> fragments) : base(fragmentManager, lifecycle)
        {
            mFragments = fragments;
        }

        public override int ItemCount => mFragments.Count;

        /// <summary>
        /// Returns the stored instance itself rather than building a new fragment.
        /// </summary>
        public override Fragment CreateFragment(int p0) => mFragments[p0];

        public Fragment GetItem(int position) => mFragments[position];

        /// <summary>
        /// Yields null when the fragment at that position is not a T.
        /// </summary>
        public T GetItem<T>(int position) where T : Fragment => GetItem(position) as T;
    }
}
