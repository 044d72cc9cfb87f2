/*
 * Groups one day's card statement items under a header that shows the day's spending total, with a
 * timeline drawn by two connector lines. The constructor takes the date from the first item, sums
 * the list through GarmeroCardService and adds every item as a row. AddRemainingItems later
 * appends more items to the same day, adds their sum to the running total and rewrites the header.
 * Each row opens the detail callback when clicked and hides its bottom line only when it is last
 * in the batch it arrived with.
 */
using System;
using Android.Content;
using Android.Widget;
using Garmero.Core;
using Garmero.Droid.Components.TextViews;
using static Android.Views.View;
using ProviderView = Garmero.Droid.Components.TextViews.CustomTextView;
using Android.Views;
using Garmero.Droid.Utils.Views;
using System.Collections.Generic;
using Garmero.Droid.Views.LayoutParams;

namespace Garmero.Droid
{
    public partial class GarmeroCardStatementGroupView : FrameLayout
    {
        #region Variables
        /// <summary>
        /// Taken from the first item passed in, so the constructor needs a non-empty list.
        /// </summary>
        public readonly DateTime Date;
        private readonly LinearLayout mStatementItemsLayout;
        private readonly TextView mDaySpendingText;
        private readonly Action<GarmeroCardStatementItemModel> mOpenStatementDetailAction;
        /// <summary>
        /// The running total shown in the header; it grows with each AddRemainingItems call.
        /// </summary>
        private decimal mCurrentTotalSpending;
        #endregion

        #region Constructors
        public GarmeroCardStatementGroupView(Context context, Action<GarmeroCardStatementItemModel> openStatementDetailAction, List<GarmeroCardStatementItemModel> statementItemModels) : base(context)
        {
            Inflate(context, Resource.Layout.Item_GarmeroCard_StatementGroup, this);

            mOpenStatementDetailAction = openStatementDetailAction;
            Date = statementItemModels[0].DateWithoutTime;
            mCurrentTotalSpending = GarmeroCardService.CalculateTotalSpending(statementItemModels);
            mStatementItemsLayout = FindViewById<LinearLayout>(Resource.Id.statementGroup_statementItemsLayout);
            var horizontalLineView = FindViewById<View>(Resource.Id.statementGroup_horizontalLine);
            var verticalLineView = FindViewById<View>(Resource.Id.statementGroup_verticalLine);
            this.mDaySpendingText = FindViewById<TextView>(Resource.Id.statementGroup_daySpendingValueText);
            ViewUtils.SetRadius(this.mDaySpendingText, 14);

            SetDaySpendingValue();

            // Once the header text is laid out, the horizontal line is cut to end where the text
            // starts, and the vertical line's current height is fixed in pixels.
            ViewUtils.RunAfterLayoutChanged(mDaySpendingText, () =>
            {
                horizontalLineView.SetWidthInPx(mDaySpendingText.Left);
                verticalLineView.SetHeightInPx(verticalLineView.Height);
            });

            // Once the whole group is laid out, the vertical line is made to reach the bottom of
            // the horizontal line's parent, starting at that line's top offset inside the group.
            ViewUtils.RunAfterLayoutChanged(this, () =>
            {
                verticalLineView.SetLayoutParamsInPx(verticalLineView.Width, ViewUtils.GetParentView(horizontalLineView).Bottom);
                verticalLineView.SetMarginTopInPx(horizontalLineView.Top + ViewUtils.GetParentView(horizontalLineView).Top);
            });

            // IsLast decides isLastItem, which hides the bottom line of that row.
            statementItemModels.ForEach(statement =>
            {
                AddStatement(statement, statementItemModels.IsLast(statement));
            });
        }
        #endregion
        #region Public methods
        public void AddRemainingItems(List<GarmeroCardStatementItemModel> remainingGroup)
        {
            // For example, a group at 50.00 that receives items summing to 20.00 then shows 70.00.
            mCurrentTotalSpending += GarmeroCardService.CalculateTotalSpending(remainingGroup);
            SetDaySpendingValue();
            // The row that was last before this batch gets its bottom line shown again, because it
            // no longer ends the day.
            mStatementItemsLayout.GetChildAt(mStatementItemsLayout.ChildCount - 1).FindViewById<View>(Resource.Id.garmeroCardStatement_bottomLine).SetVisible(true);
            remainingGroup.ForEach(statement =>
            {
                AddStatement(statement, remainingGroup.IsLast(statement));
            });
        }
        #endregion

        #region Private methods
        /// <summary>
        /// The year is left out for dates in the current year, as in the recharge history.
        /// </summary>
        private void SetDaySpendingValue()
        {
            var day = Date.IsThisYear() ? Date.ToString("dd/MM") : Date.ToString("dd/MM/yy");
            mDaySpendingText.Text = $"Gastos em {day}: {mCurrentTotalSpending.FormatWithCurrencySymbol()}";
        }

        private void AddStatement(GarmeroCardStatementItemModel statementItemModel, bool isLastItem)
        {
            View garmeroCardStatementItemView = Inflate(Context, Resource.Layout.Item_GarmeroCard_Statement, null);
            LinearLayout infoLayout = garmeroCardStatementItemView.FindViewById<LinearLayout>(Resource.Id.garmeroCardStatement_infoLayout);
            LinearLayout timelineLayout = garmeroCardStatementItemView.FindViewById<LinearLayout>(Resource.Id.garmeroCardStatement_timelineLayout);

            // The click handler captures this row's model, so each row opens the details of its
            // own item.
            garmeroCardStatementItemView.FindViewById<LinearLayout>(Resource.Id.garmeroCardStatement_itemLayout).SetOnClickListener(() => { mOpenStatementDetailAction(statementItemModel); });

            View bottomLine = garmeroCardStatementItemView.FindViewById<View>(Resource.Id.garmeroCardStatement_bottomLine);
            ProviderView transactionValueText = garmeroCardStatementItemView.FindViewById<ProviderView>(Resource.Id.garmeroCardStatement_transactionValueText);
            TextView transactionDateText = garmeroCardStatementItemView.FindViewById<TextView>(Resource.Id.garmeroCardStatement_transactionDateText);
            TextView statementNameText = garmeroCardStatementItemView.FindViewById<TextView>(Resource.Id.garmeroCardStatement_statementNameText);

            transactionValueText.Text = ValueFormat.FormatWithCurrencySymbol(statementItemModel.TotalAmount, false);
            transactionDateText.Text = DateFormat.TimeWithoutSeconds(statementItemModel.DateTime);

            statementNameText.Text = statementItemModel.Establishment.Name;

            // An in-progress chargeback request adds a second line under the establishment name.
            if (statementItemModel.ChargebackDispute != null && statementItemModel.ChargebackDispute.IsInProgressRequested)
                statementNameText.Text += "\n(Estorno em análise)";

            if (statementItemModel.Refunded)
            {
                // A refunded amount is wrapped in ~strike! and !strike~ markers, and the row's
                // texts and icon are faded to between 40% and 70% opacity.
                transactionValueText.Text = "~strike!" + transactionValueText.Text + "!strike~";
                transactionValueText.SetAlpha(.4f);
                transactionDateText.SetAlpha(.4f);
                statementNameText.SetAlpha(.7f);
                garmeroCardStatementItemView.FindViewById<ImageView>(Resource.Id.garmeroCardStatement_statusImageView).SetAlpha(.5f);
            }

            // After layout, the timeline column takes the info block's height so its line spans
            // the whole row, and the last item's bottom line is hidden.
            ViewUtils.RunAfterLayoutChanged(infoLayout, () =>
            {
                timelineLayout.SetHeightInPx(infoLayout.Height);
                bottomLine.SetInvisible(isLastItem);
            });

            mStatementItemsLayout.AddView(garmeroCardStatementItemView);
        }
        #endregion
    }
}
