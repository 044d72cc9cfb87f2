/*
 * Hosts the card rows in a FrameLayout holding two vertical LinearLayouts. New items are first
 * attached to a hidden staging layout; once each one reports IsPosted, it is moved into the
 * visible content layout. Count is the number of cards added since the last Clear, and the
 * fragment uses it as the paging offset. Init must run before Add, because each item is built with
 * the stored activity and service flag.
 */
using System;
using Android.Content;
using Android.OS;
using Android.Util;
using Android.Views;
using Android.Widget;
using Garmero.Core;
using Garmero.Droid.Utils;
using Garmero.Droid.Utils.Views;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Garmero.Droid
{
    public class GarmeroCardListView : FrameLayout
    {
        public Action<GarmeroCardModel, GarmeroCardListItemAction> OnOptionClicked;
        public Action<GarmeroCardModel> OnBlockedInfoClicked;
        public Action<GarmeroCardModel> OnCardClicked;

        public int Count { get; private set; }

        private BaseCompatActivity mBaseActivity;

        private bool mIsServiceAvailable;
        private readonly LinearLayout mCardContentLayout;
        private readonly LinearLayout mCardLayoutLoader;

        public GarmeroCardListView(Context context, IAttributeSet attrs) : base(context, attrs) {
            LayoutParametersUtils.SetLayoutParams(this, LayoutParamsType.MATCH_PARENT, LayoutParamsType.WRAP_CONTENT);
            mCardContentLayout = BuildDefaultLayout();
            mCardLayoutLoader = BuildDefaultLayout();

            AddView(mCardLayoutLoader);
            AddView(mCardContentLayout);

            // The staging layout is added first and hidden. Items sit there only until they are
            // posted.
            ViewVisibilityUtils.SetInvisible(mCardLayoutLoader, true);
        }

        public void Init(BaseCompatActivity baseActivity, bool isServiceAvailable)
        {
            mBaseActivity = baseActivity;
            mIsServiceAvailable = isServiceAvailable;
        }

        public async Task Add(List<GarmeroCardModel> cards, bool hasMore)
        {
            // Count is raised by the whole batch before any item is placed, so it already includes
            // cards still waiting to post.
            Count += cards.Count;

            foreach (var cardModel in cards)
            {
                GarmeroCardListItemView cardListItem = AddCard(cardModel);
                // Polls every 100 ms until the item reports it has been posted, then moves it to
                // the visible layout.
                while (!cardListItem.IsPosted)
                {
                    await Task.Delay(100);
                }

                ViewUtils.DetachFromParent(cardListItem);
                mCardContentLayout.AddView(cardListItem);

                // A divider follows every card except the last, and follows the last too when more
                // pages exist, e.g. 3 cards with hasMore false get 2 dividers and with hasMore
                // true get 3.
                if (!cards.IsLast(cardModel) || (cards.IsLast(cardModel) && hasMore))
                    ViewUtils.AddLineDivisor(mCardContentLayout);
            }
        }

        private GarmeroCardListItemView AddCard(GarmeroCardModel garmeroCardModel)
        {
            var garmeroCardListItemView = new GarmeroCardListItemView(Context, new GarmeroCardUtils(mBaseActivity, garmeroCardModel), mIsServiceAvailable);

            garmeroCardListItemView.OnBlockedInfoClicked += OnBlockedInfoClicked;
            garmeroCardListItemView.OnCardClicked += OnCardClicked;
            // OnOptionClicked is read when the click happens. The two subscriptions above copy the
            // delegates' values at the time the item is added.
            garmeroCardListItemView.OnOptionClicked += (item, action) => OnOptionClicked.Invoke(item, action);
            mCardLayoutLoader.AddView(garmeroCardListItemView);

            return garmeroCardListItemView;
        }

        private LinearLayout BuildDefaultLayout()
        {
            LinearLayout viewGrup = new LinearLayout(Context);
            LayoutParametersUtils.SetLayoutParams(viewGrup, LayoutParamsType.MATCH_PARENT, LayoutParamsType.WRAP_CONTENT);
            viewGrup.Orientation = Orientation.Vertical;

            return viewGrup;
        }

        /// <summary>
        /// Resets only the count and the visible rows. The staging layout is left untouched.
        /// </summary>
        public void Clear()
        {
            Count = 0;
            mCardContentLayout.RemoveAllViews();
        }
    }
}
