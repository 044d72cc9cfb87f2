/*
 * A shimmering placeholder list shown while content loads, which switches to the real content or
 * to a network-problem panel. The constructor reads item count, icon, line count and sizes from
 * XML, then starts an asynchronous inflate. OnInflateFinished builds the skeleton rows, applies
 * any state set before inflation ended, moves existing children into the content frame and adds
 * the inflated tree. StartLoading, FinishLoading and NetworkProblem use null-conditional calls, so
 * they can run before inflation ends. LoadCompleted and HasNetworkProblem hold the state until
 * then.
 */
using System;
using System.Net;
using Android.Content;
using Android.Content.Res;
using Android.Util;
using Android.Views;
using Android.Widget;
using AndroidX.AsyncLayoutInflater.View;
using Garmero.Core;
using Garmero.Droid.Utils.Views;
using Garmero.Droid.Utils.Views.LayoutParams;
using Com.Facebook.Shimmer;

namespace Garmero.Droid {
    public class GarmeroSkeletonView : FrameLayout, AsyncLayoutInflater.IOnInflateFinishedListener {
        public Action OnTryAgainAction { get; set; }
        private bool icon;
        private int iconSize;
        private int lines;
        private int lineHeight;
        private int count;
        private bool autoPlay;
        private LinearLayout skeletonItems;
        public bool LoadCompleted { get; set; }
        public bool HasNetworkProblem { get; set; }
        private FrameLayout contentView;
        private ShimmerFrameLayout shimmerFrame;
        private GarmeroNetworkProblem garmeroNetworkProblem;

        public GarmeroSkeletonView(Context context, IAttributeSet attrs) : base(context, attrs) {
            TypedArray typedArray = context.ObtainStyledAttributes(attrs, Resource.Styleable.GarmeroSkeleton);
            // Defaults: 2 rows, icon shown, 20 dp icon, 3 lines per row, 12 dp line height, no
            // autoplay.
            count = typedArray.GetInteger(Resource.Styleable.GarmeroSkeleton_count, 2);
            icon = typedArray.GetBoolean(Resource.Styleable.GarmeroSkeleton_icon, true);
            iconSize = (int)typedArray.GetDimension(Resource.Styleable.GarmeroSkeleton_iconSize, PixelConvert.DpToPx(20));
            lines = typedArray.GetInteger(Resource.Styleable.GarmeroSkeleton_lines, 3);
            autoPlay = typedArray.GetBoolean(Resource.Styleable.GarmeroSkeleton_autoPlay, false);
            lineHeight = (int)typedArray.GetDimension(Resource.Styleable.GarmeroSkeleton_lineHeight, PixelConvert.DpToPx(12));

            AsyncLayoutInflater inflater = new AsyncLayoutInflater(context);
            // OnInflateFinished runs on the UI thread after the constructor returns, once the
            // layout is inflated.
            inflater.Inflate(Resource.Layout.skeleton_list, null, this);
        }

        public void OnInflateFinished(View view, int resid, ViewGroup parent) {
            shimmerFrame = view.FindViewById<ShimmerFrameLayout>(Resource.Id.shimmerRoot);
            skeletonItems = view.FindViewById<LinearLayout>(Resource.Id.skeletonItems);
            contentView = view.FindViewById<FrameLayout>(Resource.Id.loading_content);
            garmeroNetworkProblem = view.FindViewById<GarmeroNetworkProblem>(Resource.Id.network_problem);

            garmeroNetworkProblem.OnTryAgainClick = () => {
                if (!ConnectionUtils.IsNetworkAvailable()) return;

                garmeroNetworkProblem.SetVisible(false);
                StartLoading();
                OnTryAgainAction?.Invoke();
            };

            for (int i = 0; i < count; i++) {
                CreateSkeletonView();
            }

            // Replays state recorded before inflation: a network problem comes first, then
            // completion, and otherwise the shimmer starts only if autoPlay is set.
            if (HasNetworkProblem) {
                NetworkProblem();
            } else if (LoadCompleted) {
                FinishLoading();
            } else if (autoPlay) {
                shimmerFrame.StartShimmer();
            }

            // Children already attached to this view, such as those declared in XML, are moved
            // into the content frame; the inflated tree itself is skipped.
            foreach (View viewItem in this.GetChildren()) {
                if (viewItem != view) {
                    viewItem.DetachFromParent();
                    contentView.AddView(viewItem);
                }
            }

            // Added after the move so it is not treated as content.
            AddView(view);
            
        }

        public void StartLoading() {
            // When offline, this goes straight to the problem panel and leaves LoadCompleted
            // unchanged.
            if (!ConnectionUtils.IsNetworkAvailable()) {
                NetworkProblem();
                return;
            }

            shimmerFrame?.SetVisible();
            shimmerFrame?.StartShimmer();
            contentView?.SetVisible(false);
            garmeroNetworkProblem?.SetVisible(false);
            LoadCompleted = false;
        }

        public void FinishLoading() {
            shimmerFrame?.StopShimmer();
            shimmerFrame?.SetVisible(false);
            contentView?.SetVisible();
            garmeroNetworkProblem?.SetVisible(false);
            LoadCompleted = true;
        }

        public void NetworkProblem() {
            // Changes only visibility; LoadCompleted and HasNetworkProblem keep their values.
            shimmerFrame?.StopShimmer();
            shimmerFrame?.SetVisible(false);
            contentView?.SetVisible(false);
            garmeroNetworkProblem?.SetVisible();
        }

        public void CreateSkeletonView() {
            View viewItem = Inflate(Context, Resource.Layout.skeleton_item, null);
            View skeletonIcon = viewItem.FindViewById<View>(Resource.Id.skeletonIcon);
            LinearLayout skeletonLine = viewItem.FindViewById<LinearLayout>(Resource.Id.skeletonLines);

            skeletonIcon.SetVisible(icon);
            skeletonIcon.SetLayoutParamsInPx(iconSize, iconSize);

            // Sizes and shows the first lines children of the row's line container, so lines must
            // not exceed the number of line views in skeleton_item.
            for (var i = 0; i < lines; i++) {
                View skeletonLineChildren = skeletonLine.GetChildAt(i);
                skeletonLineChildren.SetHeightInPx(lineHeight);
                skeletonLineChildren.SetVisible();
            }

            // Shows the divider on the previous row when a new row is added, so dividers appear
            // only between rows; with 3 rows, rows 1 and 2 get one.
            View lastSkeletonItem = skeletonItems.GetLastChild();
            View dividerLine = lastSkeletonItem?.FindViewById<View>(Resource.Id.divider_line);
            dividerLine?.SetVisible();

            // Only the first row gets 16 dp of top padding.
            if (skeletonItems.ChildCount == 0) {
                viewItem.SetPaddingTopInDp(16);
            }

            skeletonItems.AddView(viewItem);
        }

        public bool GetRequestResponse(ApiGenericRequest apiGenericRequest) {
            // After a completed load, any failure shows the network toast here, unlike
            // GarmeroLoadingLayout, which shows it only for connectivity problems.
            if (!apiGenericRequest.ResponseRequest) {                
                // Counts as a network problem only when offline or on HTTP 408; before completion,
                // any failure still shows the problem panel.
                HasNetworkProblem = !ConnectionUtils.IsNetworkAvailable() || apiGenericRequest.ResponseStatusCode == HttpStatusCode.RequestTimeout;
                
                if (!LoadCompleted) {
                    NetworkProblem();
                } else {
                    CustomToast.Create(Resource.String.NetworkUnavailable);
                }
            } else {
                // A success ends the loading state only if it is still pending.
                if (!LoadCompleted) {                    
                    FinishLoading();                    
                }
            }
            return apiGenericRequest.ResponseRequest;
        }
    }
}
