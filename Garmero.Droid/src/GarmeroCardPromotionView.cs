/*
 * Shows a promotion box whose content is supplied through Init. Init inflates the layout into this
 * view and passes the info to the nested promotion view. It then wires a request button and a
 * close button, and reports show, request and close events to the promotion box tracker.
 */
using System;
using Android.Content;
using Android.Util;
using Android.Widget;
using Garmero.Core.Managers.Segment.Trackers;
using Garmero.Core.Models.GarmeroCard;
using Garmero.Droid.Utils.Views;

namespace Garmero.Droid
{
    public class GarmeroCardPromotionView : LinearLayout
    {
        /// <summary>
        /// Invoked with no null check when the request button is clicked, so it must be assigned
        /// before the user can tap it.
        /// </summary>
        public Action OnRequestGarmeroCardButtonClicked;

        public GarmeroCardPromotionView(Context context) : base(context) { }

        public GarmeroCardPromotionView(Context context, IAttributeSet attrs) : base(context, attrs) { }

        public void Init(GarmeroCardPromotionBoxInfo promotionBoxInfo)
        {
            Background = DrawableUtils.GetDrawableCompat(Resource.Drawable.bg_profile);
            // Inflating into this view is what lets the FindViewById calls below find the child
            // views, so this step has to come first.
            Inflate(Context, Resource.Layout.layout_garmero_card_promotion, this);

            FindViewById<Garmero.Droid.Views.GarmeroCard.View.EloCardPromotionView>(Resource.Id.eloCardPromotionView).Init(promotionBoxInfo);
            FindViewById<GarmeroButton>(Resource.Id.btnShowGarmeroCardDialog).OnClick = () =>
            {
                OnRequestGarmeroCardButtonClicked();
                GarmeroCardPromotionBoxTracker.OnRequestClicked(GarmeroCardPromotionBoxTrackerOrigin.DEBT);
            };

            ViewUtils.SetOnClickListener(FindViewById(Resource.Id.btnCloseGarmeroCardPromotionOnDashboard), () =>
            {
                ViewVisibilityUtils.SetVisible(this, false);
                Core.UserSharedSettings.SetExecuteDateToNow("showGarmeroCardPromotionOnDashboard");
                GarmeroCardPromotionBoxTracker.OnCloseClicked();
            });

            // Fires once per Init call, using the same DEBT origin as the request click.
            GarmeroCardPromotionBoxTracker.OnShow(GarmeroCardPromotionBoxTrackerOrigin.DEBT);
        }
    }
}
