/*
 * Shows a vertical list built by inflating one view per data item into a LinearLayout, with a
 * one-dp divider line between items. SetAdapter takes the item layout and initial data from a
 * GarmeroManualListViewAdapter and installs a DataSetChanged callback that appends later batches
 * or clears the list. Item clicks go to the handlers registered through SetOnItemClickedAction. A
 * footer holding a divider and a spinner can be added below the items and removed again. Once the
 * view is attached, a remaining-children callback from ListUtils raises OnFetchRequired whenever
 * the reported count is five or fewer.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Gms.Common.Apis;
using Android.Graphics;
using Android.Util;
using Android.Views;
using Android.Widget;
using Garmero.Core;
using Garmero.Droid.Views.LayoutParams;
using static Android.Widget.Switch;

namespace Garmero.Droid.Components.Lists
{
    public class GarmeroManualListView : GarmeroSkeletonView
    {
        /// <summary>
        /// Raised when the remaining-children count reported through ListUtils is five or fewer, so
        /// the owner can load the next batch.
        /// </summary>
        public Action OnFetchRequired;
        /// <summary>
        /// A multicast delegate, so each call to SetOnItemClickedAction adds a handler instead of
        /// replacing the previous one.
        /// </summary>
        private Action<object> mOnItemClicked;

        private LinearLayout mContentLayout;
        /// <summary>
        /// Set by SetAdapter and read by AddItems whenever it inflates an item, so SetAdapter must
        /// run before any items are added.
        /// </summary>
        private int mLayoutResource;

        /// <summary>
        /// Built once in Initialize and reused, which lets ShowBottomProgress and
        /// HideBottomProgress test whether this exact instance is a child.
        /// </summary>
        private LinearLayout mProgressBarView;

        public GarmeroManualListView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Initialize();
        }

        private void Initialize()
        {
            //Progress Bar
            var progressBar = new ProgressBar(Context);
            progressBar.SetLoadingColor(ColorUtils.PRIMARY);
            progressBar.LayoutParameters = new ViewGroup.LayoutParams(PixelConvert.DpToPx(24), PixelConvert.DpToPx(24));
            // Post defers the margins until after Initialize returns, by which time the bar has
            // been added to mProgressBarView below.
            progressBar.Post(() =>
            {
                progressBar.SetMarginBottomInDp(6);
                progressBar.SetMarginTopInDp(6);
            });

            mProgressBarView = new LinearLayout(Context) { LayoutParameters = new FrameLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent), Orientation = Orientation.Vertical };
            mProgressBarView.SetGravity(GravityFlags.Center);
            mProgressBarView.AddView(BuildDivisorLine());
            mProgressBarView.AddView(progressBar);

            //Content Layout
            mContentLayout = new LinearLayout(Context) { LayoutParameters = new FrameLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent), Orientation = Orientation.Vertical };
            AddView(mContentLayout);

            // Posting delays the scroll-view lookup until the view is in a hierarchy, because
            // Android queues posts from an unattached view until it is attached.
            Post(() =>
            {
                ListUtils.OnRemainingChildrenChanged(ViewUtils.GetScrollView(this), mContentLayout, (childrenCount) =>
                {
                    // A null count is ignored, so only a real count of five or fewer triggers a
                    // fetch.
                    if (childrenCount is not null)
                        if (childrenCount <= 5)
                            OnFetchRequired?.Invoke();
                });
            });
        }

        public void SetAdapter<T>(GarmeroManualListViewAdapter<T> adapter)
        {
            // Replacing the adapter discards every view the previous adapter produced, including
            // the progress footer if it was shown.
            mContentLayout.RemoveAllViews();
            mLayoutResource = adapter.LayoutResource;

            // Each later batch is appended to the list, a null batch clears it, and a divider
            // joins the new batch to any existing children.
            adapter.DataSetChanged = (List<T> newData) =>
            {
                if (newData is null)
                {
                    mContentLayout.RemoveAllViews();
                    return;
                }

                if (mContentLayout.HasChild())
                    AddDivisorLine();

                AddItems(adapter, newData);
            };

            // When the initial data is empty, only the callback is installed and no views are
            // created.
            if (adapter.Data.IsEmpty()) return;

            AddItems(adapter, adapter.Data);
        }

        public void ShowBottomProgress()
        {
            if (mContentLayout.HasChild(mProgressBarView)) return;

            mContentLayout.AddView(mProgressBarView);
        }

        public void HideBottomProgress()
        {
            if (mContentLayout.HasChild(mProgressBarView))
                mContentLayout.RemoveView(mProgressBarView);
        }

        public void SetOnItemClickedAction<T>(Action<T> onItemClicked)
        {
            mOnItemClicked += (obj) =>
            {
                // The object for the clicked item is cast back to T for the typed handler.
                onItemClicked.Invoke(obj.Cast<T>());
            };
        }

        private void AddItems<T>(GarmeroManualListViewAdapter<T> adapter, List<T> data)
        {
            data.ForEach((item) =>
            {
                // Inflating with a null root gives each item fresh, unparented layout params
                // before it is added to mContentLayout.
                var view = Android.Views.LayoutInflater.From(Context).Inflate(mLayoutResource, null);
                view.SetOnClickListener(new SafeOnClickListener(() =>
                {
                    mOnItemClicked?.Invoke(item);
                }));

                adapter.BindView(view, item);
                view.SetClickableEffect();

                mContentLayout.AddView(view);

                // The divider check uses Equals against the last element of adapter.Data, not of
                // the batch being added, so any item equal to that element gets no divider after
                // it.
                if (!adapter.Data.Last().Equals(item))
                    AddDivisorLine();
            });
        }

        private void AddDivisorLine()
        {
            mContentLayout.AddView(BuildDivisorLine());
        }

        private View BuildDivisorLine()
        {
            var divisor = new View(Context);
            divisor.SetBackgroundColor(ColorUtils.BLACK_12);
            divisor.LayoutParameters = new ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent, PixelConvert.DpToPx(1));

            return divisor;
        }
    }
}
