/*
 * Builds one day's block in the recharge timeline: a header with the date and the summed recharge
 * value, followed by one row per recharge. The constructor takes the first slice of that day's
 * recharges. AddRemainingItems appends later slices when another page continues the same day,
 * keeping the total and the connecting lines consistent. Layout-change handlers size the
 * decorative lines from the measured positions of the header text and rows, so they depend on
 * Android's layout passes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Views;
using Android.Widget;
using Garmero.Core;
using Garmero.Droid.Utils;
using Garmero.Droid.Utils.Views;
using Garmero.Droid.Views.LayoutParams;

namespace Garmero.Droid.Views.GarmeroCard.View.RechargeHistory
{
    public class GarmeroCardRechargeHistoryGroupView : LinearLayout
    {
        /// <summary>
        /// Day this group represents, taken from the first recharge passed to the constructor; the
        /// history view compares it to decide whether to merge a new page.
        /// </summary>
        public DateTime Date { get; }

        private readonly LinearLayout mRechargeItemsLayout;
        private readonly TextView mDayTotalRechagedText;

        /// <summary>
        /// Running sum of Value over every recharge added so far. It grows with each
        /// AddRemainingItems call and feeds the header text.
        /// </summary>
        private decimal mCurrentTotalSpending;

        public GarmeroCardRechargeHistoryGroupView(Context context, List<GarmeroCardRechargeModel> recharges) : base(context)
        {
            Inflate(context, Resource.Layout.GarmeroCardRechargeHistoryGroupViewLayout, this);

            // Reading index 0 means the list must contain at least one recharge.
            Date = recharges[0].RequestDateWithoutTime;
            mCurrentTotalSpending = recharges.Sum(_ => _.Value);

            mRechargeItemsLayout = FindViewById<LinearLayout>(Resource.Id.garmeroCardRechargeHistoryRechargeItemsLayout);
            var horizontalLineView = FindViewById<Android.Views.View>(Resource.Id.garmeroCardRechargeHistoryHorizontalLineView);
            var verticalLineView = FindViewById<Android.Views.View>(Resource.Id.garmeroCardRechargeHistoryVerticalLineView);

            mDayTotalRechagedText = FindViewById<TextView>(Resource.Id.garmeroCardRechargeHistoryDateTotalText);

            mDayTotalRechagedText.SetRadius(14);
            
            SetDayRechargeValue();

            mDayTotalRechagedText.LayoutChange += (sender, args) =>
            {
                // The horizontal line spans from the group's left edge to where the date text
                // begins, so it is resized whenever that text is laid out again.
                horizontalLineView.SetWidthInPx(mDayTotalRechagedText.Left);
                verticalLineView.SetHeightInPx(verticalLineView.Height);
            };

            LayoutChange += (sender, args) =>
            {
                // After the whole group is laid out, the vertical line is stretched to the bottom
                // of the horizontal line's parent. Its top margin is set to the horizontal line's
                // position inside that parent plus the parent's own top.
                verticalLineView.SetLayoutParamsInPx(verticalLineView.Width, horizontalLineView.GetParentView().Bottom);
                verticalLineView.SetMarginTopInPx(horizontalLineView.Top + horizontalLineView.GetParentView().Top);
            };

            recharges.ForEach(recharge =>
            {
                // Each row is told whether it is the last one in this slice, which decides whether
                // its bottom connector line is hidden.
                AddRecharge(recharge, recharges.IsLast(recharge));
            });
        }

        /// <summary>
        /// Continues this day with recharges from a later page. Example: a day total of 50 plus a
        /// new slice of 20 and 30 shows 100.
        /// </summary>
        public void AddRemainingItems(List<GarmeroCardRechargeModel> recharges)
        {
            mCurrentTotalSpending += recharges.Sum(_ => _.Value);
            SetDayRechargeValue();

            // The row that was last until now had its bottom line hidden. It is made visible again
            // so the timeline continues into the new rows, which is why at least one row must
            // already exist.
            mRechargeItemsLayout.GetChildAt(mRechargeItemsLayout.ChildCount - 1).FindViewById<Android.Views.View>(Resource.Id.garmeroCardRechargeHistoryRechargesBottomLineView).SetVisible(true);

            recharges.ForEach(recharge =>
            {
                AddRecharge(recharge, recharges.IsLast(recharge));
            });
        }

        private void SetDayRechargeValue()
        {
            // Shows day/month for dates in the current year and appends a two-digit year
            // otherwise.
            var day = Date.IsThisYear() ? Date.ToString("dd/MM") : Date.ToString("dd/MM/yy");
            mDayTotalRechagedText.Text = $"Recargas em {day}: {mCurrentTotalSpending.FormatWithCurrencySymbol()}";
        }

        private void AddRecharge(GarmeroCardRechargeModel rechargeModel, bool isLastItem)
        {
            // Inflated with no parent, so the row has no layout parameters until AddView attaches
            // it below.
            var itemView = Inflate(Context, Resource.Layout.GarmeroCardRechargeHistoryRechargesViewLayout, null);

            var infoLayout = itemView.FindViewById<LinearLayout>(Resource.Id.garmeroCardRechargeHistoryRechargeInfoLayout);
            var timelineLayout = itemView.FindViewById<LinearLayout>(Resource.Id.garmeroCardRechargeHistoryRechargeTimelineLayout);
            var bottomLine = itemView.FindViewById<Android.Views.View>(Resource.Id.garmeroCardRechargeHistoryRechargesBottomLineView);

            itemView.FindViewById<Android.Views.View>(Resource.Id.garmeroCardRechargeHistoryRetroactiveLabel).SetVisible(false);

            var rechargeValue = itemView.FindViewById<Droid.Components.TextViews.CustomTextView>(Resource.Id.garmeroCardRechargeHistoryRechargeValueText);
            var rechargeHour = itemView.FindViewById<TextView>(Resource.Id.garmeroCardRechargeHistoryRechargeHourText);
            var rechargeStatus = itemView.FindViewById<TextView>(Resource.Id.garmeroCardRechargeHistoryRechargeStatusText);

            itemView.FindViewById<ImageView>(Resource.Id.garmeroCardRechargeHistoryRechargeCircle).SetImageDrawable(DrawableUtils.GetDrawable(Resource.Drawable.circle_ok, ColorUtils.BLACK_54));

            rechargeValue.Text = rechargeModel.Value.FormatWithCurrencySymbol();
            rechargeHour.Text = rechargeModel.RequestDate.GetDateFromString().TimeWithoutSeconds();

            // CANCELLED, CREDITED, BLOCKED and WAITING_CARD_ACTIVATION each get their own label.
            // PENDING, WAITING_CONFIRMATION and any other status all read "Pendente".
            rechargeStatus.Text = rechargeModel.StatusEnum switch
            {
                StatusEnum.CANCELLED => "Cancelada",
                StatusEnum.PENDING or StatusEnum.WAITING_CONFIRMATION => "Pendente",
                StatusEnum.CREDITED => "Creditada no cartão",
                StatusEnum.BLOCKED => "Bloqueada",
                StatusEnum.WAITING_CARD_ACTIVATION => "Aguardando ativação do cartão",
                _ => "Pendente"
            };

            // Declared as null first so the lambda can refer to itself and unsubscribe.
            EventHandler<Android.Views.View.LayoutChangeEventArgs> onInfoLayoutChange = null;
            onInfoLayoutChange = (sender, e) =>
            {
                // Layout passes where the info block has no height yet are skipped, and the
                // handler stays subscribed until a real height arrives.
                if (infoLayout.Height == 0)
                {
                    return;
                }

                // The timeline column takes the info block's height so the circle and lines line
                // up with the row's text.
                timelineLayout.SetHeightInPx(infoLayout.Height);

                bottomLine.SetInvisible(isLastItem);

                // Removes itself after the first measured pass, so later layout changes don't
                // resize the row again.
                infoLayout.LayoutChange -= onInfoLayoutChange;
            };

            infoLayout.LayoutChange += onInfoLayoutChange;

            mRechargeItemsLayout.AddView(itemView);
        }
    }
}
