/*
 * Builds the "my cards" box in code: a clickable title above a vertical list that is filled with
 * card rows fetched from the server. Set shows or hides the box from hasCards. When the box is
 * shown and no fetch is running, Set loads the ELO_PREPAID card list on the main thread. It then
 * keeps only the cards that IsAcesso accepts and rebuilds the rows.
 */
using System;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Util;
using Android.Widget;
using Garmero.Core;
using Garmero.Droid.Utils.Views;

namespace Garmero.Droid.Views.Home.Views
{
    /// <summary>
    /// Home "my cards" box: with cards it lists the account's card rows the way the dashboard
    /// does; without cards it stays hidden. Tapping the title calls OnChevronClicked.
    /// </summary>
    public class GarmeroCardsView : LinearLayout
    {
        /// <summary>
        /// Optional; a null handler makes the title tap do nothing.
        /// </summary>
        public Action OnChevronClicked { get; set; }

        private readonly LinearLayout mCardList;
        /// <summary>
        /// Blocks overlapping fetches. A Set call that arrives while a fetch is running only
        /// updates visibility.
        /// </summary>
        private bool mIsBusy;

        public GarmeroCardsView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Orientation = Orientation.Vertical;

            var titleText = new TextView(context);
            titleText.SetText(Resource.String.dashboard_mycards);
            ViewUtils.SetOnClickListener(titleText, () => OnChevronClicked?.Invoke());
            AddView(titleText);

            mCardList = new LinearLayout(context) { Orientation = Orientation.Vertical };
            AddView(mCardList);

            // Hidden until Set reports that there are cards.
            ViewVisibilityUtils.SetVisible(this, false);
        }

        public void Set(Activity activity, bool hasCards)
        {
            ViewVisibilityUtils.SetVisible(this, hasCards);

            if (!hasCards || mIsBusy)
            {
                return;
            }

            mIsBusy = true;

            GarmeroMainThread.InvokeOnMainThread(async () =>
            {
                var response = await ApiGarmeroCardActions.List(GarmeroCardType.ELO_PREPAID);
                // Cleared before the result is checked, so a failed call does not block later Set
                // calls.
                mIsBusy = false;

                // Old rows are removed even when the call fails, which leaves the list empty
                // rather than stale.
                mCardList.RemoveAllViews();

                if (!response.GetResponse(out ObjectListModel<GarmeroCardModel> objListModel))
                {
                    return;
                }

                // The extra data is built from the whole response, including cards that the filter
                // below drops.
                var extraData = GarmeroCardExtraDataModel.Build(objListModel);
                var cards = objListModel.Data.Where(card => GarmeroCardTypeMethods.IsAcesso(card.TypeEnum)).ToList();

                foreach (var card in cards)
                {
                    var cardView = new DashboardGarmeroCardView(activity, card, extraData);

                    // The last row hides its separator line. With three cards, only the one at
                    // index 2 equals Count - 1.
                    if (cards.IndexOf(card) == cards.Count - 1)
                    {
                        cardView.HideLineView();
                    }

                    mCardList.AddView(cardView);
                }
            });
        }
    }
}
