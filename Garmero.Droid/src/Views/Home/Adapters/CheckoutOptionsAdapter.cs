/*
 * Binds each checkout option to a card laid out from item_checkout_options. The card is sized from
 * the screen width, bordered and rounded, and given margins based on its position in the list. The
 * icon and label are then chosen per option type.
 */
using System;
using Android.Views;
using Android.Widget;
using Garmero.Droid.Components.ImageViews;
using Garmero.Droid.Components.Pagination.RecyclerViews;
using Garmero.Droid.Utils.Phone;
using Garmero.Droid.Views.Home.Enums;
using Garmero.Droid.Views.LayoutParams;

namespace Garmero.Droid.Views.Home.Adapters
{
    public class CheckoutOptionsAdapter : GarmeroRecyclerViewAdapter<CheckoutOptionType>
    {
        #region Constructors

        public CheckoutOptionsAdapter()
        {
            // This turns off the base adapter's click effect for view type 0; GetLayoutResource
            // uses the same layout for every view type.
            DisableClickEffectForViewType(0);
        }
        #endregion

        #region GarmeroRecyclerViewAdapter
        public override void Bind(View view, CheckoutOptionType type)
        {
            // The card is 35% of the screen width, and its height is 88% of that width. For
            // example, a 1080 px wide screen gives 378 px width and a height of (int)332.64 = 332
            // px.
            int width = (int)(0.35 * ScreenUtils.GetScreenWidth());
            int height = (int)(0.88 * width);
            LayoutParametersUtils.SetLayoutParamsInPx(view, width, height);

            ViewUtils.SetRadius(view, 4);
            ViewUtils.SetStroke(view, 1, ColorUtils.PRIMARY);

            // The first card gets a 16 dp left margin, the last a 16 dp right margin, and inner
            // cards 8 dp on each side, so neighbours sit 16 dp apart. With a single item the first
            // branch wins, so its right margin is 8 dp.
            if (GetIndex(type) == 0)
            {
                ViewMarginUtils.SetMarginsInDp(view, 16, 0, 8, 24);
            }
            else if (GetIndex(type) == ItemCount - 1)
            {
                ViewMarginUtils.SetMarginsInDp(view, 8, 0, 16, 24);
            }
            else
            {
                ViewMarginUtils.SetMarginsInDp(view, 8, 0, 8, 24);
            }

            CustomImageView ivIcon = view.FindViewById<CustomImageView>(Resource.Id.ivIcon);
            TextView textView = view.FindViewById<TextView>(Resource.Id.text);

            switch (type)
            {
                case CheckoutOptionType.PIX:
                    ivIcon.SetImageResource(Resource.Drawable.pix_icon);
                    textView.SetText(Resource.String.pix);
                    break;

                case CheckoutOptionType.TRANSFER:
                    ivIcon.SetImageResource(Resource.Drawable.transfer_menu_icon);
                    textView.SetText(Resource.String.transfer);
                    break;

                case CheckoutOptionType.BILL:
                    ivIcon.SetImageResource(Resource.Drawable.bills_menu_icon_og);
                    textView.SetText(Resource.String.bill_payment);
                    break;

                case CheckoutOptionType.GARMERO_CARD:
                    ivIcon.SetImageResource(Resource.Drawable.card_menu_icon_og);
                    textView.SetText(Resource.String.garmero_debit_card);
                    break;

                // Other option types return with size, border and margins applied, but the icon
                // and text are left as the view already had them.
                default:
                    return;
            }
        }

        public override int GetLayoutResource(int viewType)
        {
            return Resource.Layout.item_checkout_options;
        }
        #endregion
    }
}
