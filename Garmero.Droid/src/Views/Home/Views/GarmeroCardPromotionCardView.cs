using System;
using Android.Content;
using Android.Util;
using Android.Widget;
using Garmero.Core;
using Garmero.Core.Models.GarmeroCard;
using Garmero.Droid.Utils.Views;

namespace Garmero.Droid.Views.Home.Views
{
    /// <summary>
    /// Home card inviting the user to ask for a Garmero card. It shows only while the promotion
    /// box may be displayed (server flag and its repeat interval); tapping it calls
    /// OnChevronClicked.
    /// </summary>
    public class GarmeroCardPromotionCardView : LinearLayout
    {
        /// <summary>
        /// Optional; a null handler makes the tap do nothing.
        /// </summary>
        public Action OnChevronClicked { get; set; }

        public GarmeroCardPromotionCardView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Orientation = Orientation.Vertical;

            var titleText = new TextView(context);
            titleText.SetText(Resource.String.garmero_debit_card);
            AddView(titleText);

            var bodyText = new TextView(context);
            bodyText.Text = "Peça o seu cartão Garmero";
            AddView(bodyText);

            ViewUtils.SetOnClickListener(this, () => OnChevronClicked?.Invoke());

            ViewVisibilityUtils.SetVisible(this, false);
        }

        public void Set(GarmeroCardPromotionBoxInfo promotionBoxInfo)
        {
            var canDisplay = promotionBoxInfo != null && ProductPromotionService.CanDisplayGarmeroCardPromotionOnDashboard(promotionBoxInfo);

            ViewVisibilityUtils.SetVisible(this, canDisplay);
        }
    }
}
