/*
 * Builds a card that lists prices as rows, each inflated from one item layout with a title, a
 * description and a value text. The decimal overload turns a positive amount into a currency
 * string and passes anything else on as an empty string. The string overload then shows its fixed
 * literal in place of an empty value, and before appending the new row it makes the secondary
 * description of the row that was last visible.
 */
using Android.Content;
using Android.Content.Res;
using Android.Util;
using Android.Views;
using Android.Widget;
using Garmero.Core;
using Garmero.Droid.Utils.Views;
using static Android.Views.View;

namespace Garmero.Droid
{
    public abstract class BaseGarmeroCardPricesCard : Card
    {
        protected BaseGarmeroCardPricesCard(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            RemoveBottomPadding();
        }

        protected void AddPriceItem(int title, int description, decimal? value)
        {
            // Null, zero and negative amounts all take the empty-string branch; for example null
            // or 0m both end up showing the fixed literal in the string overload.
            if (value.HasValue && value.Value > 0)
            {
                AddPriceItem(title, description, ValueFormat.FormatWithCurrencySymbol(value.Value, false));
            }
            else
            {
                AddPriceItem(title, description, string.Empty);
            }
        }

        protected void AddPriceItem(int title, int description, string value)
        {
            View pricesListView = Inflate(Context, Resource.Layout.Item_GarmeroCard_PricesListItem, null);
            TextView titleText = pricesListView.FindViewById<TextView>(Resource.Id.walletFee_feeNameText);
            TextView DescriptionText = pricesListView.FindViewById<TextView>(Resource.Id.walletFee_feeFreeText);
            TextView feeText = pricesListView.FindViewById<TextView>(Resource.Id.walletFee_feeText);
            // A null, empty or whitespace-only value shows the fixed literal in place of a price.
            feeText.Text = string.IsNullOrWhiteSpace(value) ? "Grátis" : value;

            // This lookup runs before AddContentItem, so GetLastChild still returns the previous
            // row and not the one being built; with no rows yet, the null-conditionals skip it.
            View lastDescription = ViewUtils.GetLastChild(ContentView)?.FindViewById<View>(Resource.Id.walletFee_feeSecondaryFreeText);
            lastDescription?.SetVisible(true);
            AddContentItem(pricesListView);
            titleText.SetText(title);
            DescriptionText.SetText(description);
        }
    }
}
