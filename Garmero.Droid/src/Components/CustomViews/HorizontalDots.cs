using System;
using System.Collections.Generic;
using Android.Content;
using Android.Util;
using Android.Views;
using Android.Widget;
using AndroidX.ViewPager2.Widget;
using Garmero.Droid.Utils.Views;

namespace Garmero.Droid.Components.CustomViews
{
    /// <summary>
    /// Row of page-indicator dots: the selected page's dot is in the primary colour. Tapping a dot
    /// reports its index through OnIndexSelected; SetupViewPager makes one dot per page and follows
    /// the pager.
    /// </summary>
    public class HorizontalDots : LinearLayout
    {
        private const int DOT_SIZE_DP = 8;
        private const int DOT_MARGIN_DP = 4;

        private readonly List<View> mDots = new List<View>();

        public Action<int> OnIndexSelected { get; set; }

        public int SelectedIndex { get; private set; }

        public HorizontalDots(Context context) : base(context)
        {
            Init();
        }

        public HorizontalDots(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Init();
        }

        private void Init()
        {
            Orientation = Orientation.Horizontal;
            SetGravity(GravityFlags.Center);
        }

        public void SetupViewPager(ViewPager2 viewPager)
        {
            SetDotCount(viewPager.Adapter?.ItemCount ?? 0);

            OnIndexSelected = index => viewPager.SetCurrentItem(index, true);
            viewPager.RegisterOnPageChangeCallback(new PageChangeCallback(this));

            SetDotSelected(viewPager.CurrentItem);
        }

        /// <summary>
        /// Selecting an index beyond the dots only remembers it; the dots are coloured when they
        /// exist.
        /// </summary>
        public void SetDotSelected(int index)
        {
            if (mDots.Count == 0 && ChildCount > 0)
            {
                CollectDots();
            }

            SelectedIndex = index;

            for (int i = 0; i < mDots.Count; i++)
            {
                mDots[i].SetBackgroundColor(i == index ? ColorUtils.PRIMARY : ColorUtils.BLACK_12);
            }
        }

        private void SetDotCount(int count)
        {
            RemoveAllViews();
            mDots.Clear();

            for (int i = 0; i < count; i++)
            {
                var dot = new View(Context);
                var layoutParams = new LinearLayout.LayoutParams(PixelConvert.DpToPx(DOT_SIZE_DP), PixelConvert.DpToPx(DOT_SIZE_DP));
                layoutParams.SetMargins(PixelConvert.DpToPx(DOT_MARGIN_DP), 0, PixelConvert.DpToPx(DOT_MARGIN_DP), 0);
                dot.LayoutParameters = layoutParams;

                AddView(dot);
                AddDot(dot, i);
            }
        }

        /// <summary>
        /// Dots declared in the layout (children of this view) are used as they are.
        /// </summary>
        private void CollectDots()
        {
            for (int i = 0; i < ChildCount; i++)
            {
                AddDot(GetChildAt(i), i);
            }
        }

        private void AddDot(View dot, int index)
        {
            mDots.Add(dot);
            dot.Click += (sender, e) => OnIndexSelected?.Invoke(index);
        }

        private class PageChangeCallback : ViewPager2.OnPageChangeCallback
        {
            private readonly HorizontalDots mDots;

            public PageChangeCallback(HorizontalDots dots)
            {
                mDots = dots;
            }

            public override void OnPageSelected(int position)
            {
                mDots.SetDotSelected(position);
            }
        }
    }
}
