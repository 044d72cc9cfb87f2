/*
 * Pager adapter whose page count comes from a callback and whose pages, by default, are the views
 * already inside the container. It reports each instantiation through OnInstantiateItem, flagging
 * whether that position is being created for the first time.
 */
namespace Garmero.Droid
{
    using AndroidX.ViewPager.Widget;
    using System;
    using System.Collections.Generic;
    using Android.Views;

    public class DefaultPagerAdapter : PagerAdapter
    {
        private readonly Func<int> mCountFunc;
        private int? mCount;
        private readonly Dictionary<int, bool> mInstantiateHistory;
        
        public Action<int, bool> OnInstantiateItem { get; set; }

        public override int Count => GetCount();

        public DefaultPagerAdapter(Func<int> func)
        {
            mCountFunc = func;
            mInstantiateHistory = new Dictionary<int, bool>();
        }
        
        public override Java.Lang.Object InstantiateItem(ViewGroup container, int position)
        {
            var createdView = OnCreateView(container, position);

            // The first call for a position stores true and later calls store false. For example,
            // position 2 reports (2, true) and then (2, false).
            if (mInstantiateHistory.ContainsKey(position))
            {
                mInstantiateHistory[position] = false;
            }
            else
            {
                mInstantiateHistory.Add(position, true);
            }

            OnInstantiateItem?.Invoke(position, mInstantiateHistory[position]);

            return createdView;
        }

        protected virtual Java.Lang.Object OnCreateView(ViewGroup container, int position)
        {
            return container.GetChildAt(position);
        }

        public override bool IsViewFromObject(View view, Java.Lang.Object @object)
        {
            return (View)@object == view;
        }

        /// <summary>
        /// Views are left in the container, so OnCreateView can fetch them again by position.
        /// </summary>
        public override void DestroyItem(ViewGroup container, int position, Java.Lang.Object @object)
        {
        }

        private int GetCount()
        {
            var currentCount = mCountFunc();

            // A changed count triggers NotifyDataSetChanged. mCount is cleared first so a Count
            // read made during the notification does not notify again.
            if (mCount.HasValue == true && mCount.Value != currentCount)
            {
                mCount = null;
                NotifyDataSetChanged();
            }

            mCount = currentCount;

            return mCount.Value;
        }
    }
}
