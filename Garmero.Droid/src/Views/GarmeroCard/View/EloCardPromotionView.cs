/*
 * Rounded card that shows a promotion's holder name and fourth line. Either constructor inflates
 * the layout and sets the card styling. Init(GarmeroCardPromotionBoxInfo) must be called afterward
 * to fill the two texts.
 */
using Android.Content;
using Android.Graphics;
using Android.Util;
using Android.Widget;
using AndroidX.CardView.Widget;
using Garmero.Core;
using Garmero.Core.Models.GarmeroCard;
using Garmero.Droid.Utils;

namespace Garmero.Droid.Views.GarmeroCard.View
{
    public class EloCardPromotionView : CardView
    {
        public EloCardPromotionView(Context context) : base(context) => Init(context, null);

        public EloCardPromotionView(Context context, IAttributeSet attrs) : base(context, attrs) => Init(context, attrs);

        private void Init(Context context, IAttributeSet attrs)
        {
            // The layout is inflated directly into this card, so the FindViewById lookups below
            // search its children.
            Inflate(context, Resource.Layout.EloCardPromotionViewLayout, this);

            Radius = 12;
            Elevation = 5;

            var imageBackgroundLayout = FindViewById<LinearLayout>(Resource.Id.eloCardPromotionImageBackgroundLayout);
            imageBackgroundLayout.Background = DrawableUtils.GetDrawableCompat(Resource.Drawable.background_giro_feminino, null);
        }

        /// <summary>
        /// Copies HolderName and FourthLine into their text views. It can be called again to
        /// refresh the card with other data.
        /// </summary>
        public void Init(GarmeroCardPromotionBoxInfo promotionBoxInfo)
        {
            TextViewUtils.SetTextViewText(this, Resource.Id.eloCardPromotionHolderNameLayout, promotionBoxInfo.HolderName);
            TextViewUtils.SetTextViewText(this, Resource.Id.eloCardPromotionFourthLineLayout, promotionBoxInfo.FourthLine);
        }
    }
}
