/*
 * Shows a card's recharge history one page at a time, grouped into per-day blocks. Fetching starts
 * only after both Init has supplied a card with an Id and the posted setup has run, whichever
 * comes second. The posted setup also watches the enclosing scroll view and requests the next page
 * when two or fewer rows remain below the visible area. Each page advances an offset. A request
 * version number makes results from before a reset be ignored, and AddGroups merges a page's first
 * day into the previous page's last day block when they share a date.
 */
using Android.Content;
using Android.Util;
using Android.Widget;
using Garmero.Core;
using Garmero.Droid.Utils;
using Garmero.Droid.Utils.Views;
using System.Linq;
using System.Threading.Tasks;

namespace Garmero.Droid.Views.GarmeroCard.View.RechargeHistory
{
    public class GarmeroCardRechargeHistoryView : LinearLayout
    {
        private readonly LinearLayout mRechargesContainerLayout;

        private readonly TextView mEmptyStateText;

        private readonly LinearLayout mRetryLayout;

        private readonly ProgressBar mCenterProgressBar;
        private readonly ProgressBar mBottomProgressBar;

        /// <summary>
        /// Most recently created day block. AddGroups appends to it when the next page starts on
        /// the same date.
        /// </summary>
        private GarmeroCardRechargeHistoryGroupView mLastGroupView;

        /// <summary>
        /// Set from each successful page's HasMore; once false, Fetch returns immediately until
        /// ResetAndFetch sets it back to true.
        /// </summary>
        private bool mHasMore = true;

        /// <summary>
        /// True once the posted setup has run; Init fetches right away only in that case.
        /// </summary>
        private bool mPosted;

        /// <summary>
        /// Keeps scroll triggers and retry taps from starting a second request while one is
        /// running.
        /// </summary>
        private bool mIsLoading;

        /// <summary>
        /// Number of recharges loaded so far, sent as the offset of the next request. Zero means
        /// the first page.
        /// </summary>
        private int mOffset;

        /// <summary>
        /// Incremented by every reset. A response is applied only if the value is unchanged since
        /// its request started.
        /// </summary>
        private int mRequestVersion;

        private GarmeroCardModel mGarmeroCardModel;

        public GarmeroCardRechargeHistoryView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Inflate(context, Resource.Layout.GarmeroCardRechargeHistoryViewLayout, this);

            mRechargesContainerLayout = FindViewById<LinearLayout>(Resource.Id.garmeroCardRechargeHistoryRechargeLayoutContainer);
            mEmptyStateText = FindViewById<TextView>(Resource.Id.garmeroCardRechargeHistoryEmptyState);
            mRetryLayout = FindViewById<LinearLayout>(Resource.Id.garmeroCardRechargeHistoryRetryLayout);

            // A retry tap runs Fetch again with the same offset, which is still 0 because the
            // retry layout is only shown when the first page fails.
            mRetryLayout.SetOnClickListener(() => GarmeroMainThread.InvokeOnMainThreadAsync(Fetch));

            mCenterProgressBar = FindViewById<ProgressBar>(Resource.Id.garmeroCardRechargeHistoryLoadingCenterProgressBar);
            mCenterProgressBar.SetLoadingColor(ColorUtils.BLACK_54);

            mBottomProgressBar = FindViewById<ProgressBar>(Resource.Id.garmeroCardRechargeHistoryLoadingBottomProgressBar);
            mBottomProgressBar.SetLoadingColor(ColorUtils.BLACK_54);

            Post(() =>
            {
                this.GetScrollView().OnRemainingChildrenChanged(mRechargesContainerLayout, (remainingChildren) =>
                {
                    // Threshold for infinite scroll: the next page is requested when two or fewer
                    // children remain; the loading and HasMore checks in Fetch turn extra triggers
                    // into no-ops.
                    if (remainingChildren <= 2)
                    {
                        GarmeroMainThread.InvokeOnMainThreadAsync(Fetch);
                    }
                });

                mPosted = true;

                // Covers the case where Init ran before this posted block: the card is already
                // stored, so fetching starts here.
                if (!string.IsNullOrEmpty(mGarmeroCardModel?.Id))
                {
                    ResetAndFetch();
                }
            });
        }

        /// <summary>
        /// Stores the card and reloads from the first page, but only if the posted setup has
        /// already run; otherwise the posted block starts the load.
        /// </summary>
        public void Init(GarmeroCardModel garmeroCardModel)
        {
            mGarmeroCardModel = garmeroCardModel;

            if (mPosted)
            {
                ResetAndFetch();
            }
        }

        private void ResetAndFetch()
        {
            mRechargesContainerLayout?.RemoveAllViews();
            mHasMore = true;
            mLastGroupView = null;
            mOffset = 0;
            // Bumping the version makes any page still loading for the previous card be dropped
            // when it returns. mIsLoading is cleared so the new Fetch is not blocked by that old
            // request.
            mRequestVersion++;
            mIsLoading = false;

            GarmeroMainThread.InvokeOnMainThreadAsync(async () => await Fetch());
        }

        private async Task Fetch()
        {
            if (!mHasMore || mIsLoading)
            {
                return;
            }

            mIsLoading = true;
            mEmptyStateText.SetVisible(false);
            mRetryLayout.SetVisible(false);

            // The offset decides which spinner shows: the centered one for the first page, the
            // bottom one while paging.
            var isPagination = mOffset > 0;
            if (isPagination)
            {
                mBottomProgressBar.SetVisible(true);
            }
            else
            {
                mCenterProgressBar.SetVisible(true);
            }

            var requestVersion = mRequestVersion;
            // Requests Global.pageSize items starting at mOffset for the current card.
            var result = await ApiGarmeroCardRechargeActions.List(mGarmeroCardModel.Id, mOffset, Global.pageSize);

            // A reset happened while this page was loading; its result belongs to the old list.
            if (requestVersion != mRequestVersion)
            {
                return;
            }

            var success = result.GetResponse(out ObjectListModel<GarmeroCardRechargeModel> listModel);
            if (success)
            {
                mHasMore = listModel.HasMore;
                // The offset advances by the number of items actually returned. For example, a
                // first page of 20 makes the next request start at 20.
                mOffset += listModel.Data.Count;

                if (listModel.Data.Count == 0)
                {
                    mEmptyStateText.SetVisible(true);
                }
                else
                {
                    AddGroups(listModel.Data);
                }
            }
            else
            {
                // A failed later page shows nothing and leaves mHasMore and mOffset unchanged, so
                // the next scroll trigger asks for the same page again.
                if (!isPagination)
                {
                    mRetryLayout.SetVisible(true);
                }
            }

            mCenterProgressBar.SetVisible(false);
            mBottomProgressBar.SetVisible(false);
            mIsLoading = false;
        }

        private void AddGroups(System.Collections.Generic.List<GarmeroCardRechargeModel> itemModels)
        {
            // Recharges are grouped by calendar day, each day's items are sorted newest first by
            // full timestamp, and the days are sorted newest first.
            var rechargeGroups = itemModels.GroupBy(u => u.RequestDate.GetDateWithoutTimeFromString())
                .Select(grp => grp.ToList().OrderByDescending(x => x.RequestDate.GetDateWithTimeFromString()).ToList())
                .OrderByDescending(x => x[0].RequestDate.GetDateWithoutTimeFromString())
                .ToList();

            mRechargesContainerLayout.SetVisible(true);

            rechargeGroups.ForEach(group =>
            {
                // Only the first day of a page is compared with the last block already shown. When
                // the dates match, its items go into that block instead of creating a second
                // header for the same day.
                if (mLastGroupView != null && rechargeGroups.IsFirst(group) && mLastGroupView.Date.Equals(group[0].RequestDateWithoutTime))
                {
                    mLastGroupView.AddRemainingItems(group);
                    return;
                }

                var view = new GarmeroCardRechargeHistoryGroupView(Context, group);

                mRechargesContainerLayout.AddView(view);

                // Only the page's final new block is remembered, as it is the only one the next
                // page can continue. If the page's single day was merged above, the remembered
                // block stays the same.
                if (rechargeGroups.IsLast(group))
                {
                    mLastGroupView = view;
                }
            });
        }
    }
}
