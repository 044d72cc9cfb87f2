/*
 * Builds the home screen's carousel of promotion pages in a ViewPager2 with a dots indicator, and
 * opens the matching sidebar tab when a page is tapped. Set picks the promotions that apply:
 * anticipation always, and referral unless the account config forbids it. SetupPromotions then
 * refills the adapter and reorders the pages by whether any value is available for anticipation.
 * It binds the dots last. OnPromotionClicked navigates through the fragment stored by Set.
 */
using System.Collections.Generic;
using Android.Content;
using Android.Util;
using Android.Views;
using Android.Widget;
using Garmero.Droid.Components.CustomViews;
using Garmero.Droid.Utils.Views;
using Garmero.Droid.Views.Home.Adapters;
using Garmero.Droid.Views.Home.Enums;
using AndroidX.ViewPager2.Widget;
using Garmero.Core;

namespace Garmero.Droid.Views.Home.Views
{
    public class PromotionsView : FrameLayout
    {
        #region Private Fields

        private ViewPager2 mViewPager;

        private HorizontalDots mHorizontalDots;

        private PromotionsAdapter mAdapter;

        private BaseFragment mFragment;

        #endregion

        public PromotionsView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Init();
        }

        #region Private Methods

        private void Init()
        {
            LayoutInflater
                .FromContext(Context)
                .Inflate(Resource.Layout.home_promotions_view, this);

            mViewPager = FindViewById<ViewPager2>(Resource.Id.viewPager);
            // The adapter is created once here and refilled on every Set. Its item-click callback
            // routes taps to OnPromotionClicked.
            mViewPager.Adapter = mAdapter = new PromotionsAdapter()
            {
                OnItemClicked = OnPromotionClicked
            };
            mHorizontalDots = FindViewById<HorizontalDots>(Resource.Id.dotsLayout);
        }

        #endregion

        #region Public Methods

        public void Set(BaseFragment fragment, bool hasCards)
        {
            mFragment = fragment;

            ViewVisibilityUtils.SetVisible(this, true);

            // Jumps back to the first page without animation, so a rebuilt list does not open in
            // the middle of the carousel.
            mViewPager.SetCurrentItem(0, false);

            var promotions = new List<PromotionType> { PromotionType.ANTICIPATION };

            if (!UserSharedSettings.AccountConfig.CannotUseReferral)
            {
                promotions.Add(PromotionType.REFERRAL);
            }

            SetupPromotions(promotions);
        }

        #endregion

        #region Helper Methods

        private void SetupPromotions(List<PromotionType> promotions)
        {
            // Clearing first keeps repeated Set calls from stacking duplicate pages.
            mAdapter.Clear();

            mAdapter.AddRange(promotions);

            // Drives the ordering below: any amount above zero puts the anticipation page first.
            var hasAnticipation = SharedUserConfig.AnticipationPromotionInfo.TotalValueAvailableForAnticipation > 0;

            foreach (var promotion in promotions)
            {
                switch (promotion)
                {
                    case PromotionType.GARMERO_CARD:
                        {
                            // The card page takes the first slot when there is nothing to
                            // anticipate, and moves to the second slot when anticipation holds the
                            // first.
                            if (hasAnticipation == false)
                            {
                                mAdapter.SetIndex(promotion, 0);
                            }
                            else
                            {
                                mAdapter.SetIndex(promotion, 1);
                            }
                        }
                        break;
                    case PromotionType.ANTICIPATION:
                        {
                            if (hasAnticipation)
                            {
                                mAdapter.SetIndex(promotion, 0);
                            }
                            else
                            {
                                // With nothing to anticipate, the anticipation page goes to the
                                // adapter's last position. For example, with items ANTICIPATION
                                // and REFERRAL, ItemCount - 1 is 1, so referral is shown first.
                                mAdapter.SetIndex(promotion, mAdapter.ItemCount - 1);
                            }
                        }

                        break;
                }
            }

            // Bound after the reordering so that the dots match the final set of pages.
            mHorizontalDots.SetupViewPager(mViewPager);
        }
        #endregion

        #region Events

        private void OnPromotionClicked(PromotionType promotionType)
        {
            // Promotion types without a case here do nothing when tapped.
            switch (promotionType)
            {
                case PromotionType.REFERRAL:
                    mFragment.HostActivity.ChangeFragment(SideBarTabId.REFERRAL);
                    break;
                case PromotionType.GARMERO_CARD:
                    mFragment.HostActivity.ChangeFragment(SideBarTabId.CARD);
                    break;
                case PromotionType.ANTICIPATION:
                    mFragment.HostActivity.ChangeFragment(SideBarTabId.ANTICIPATION);
                    break;
            }
        }

        #endregion
    }
}
