/*
 * Renders one group of statement entries as a timeline block: a balance title, connector lines and
 * one row per entry. The constructor reverses the list, builds the title from its first element,
 * then adds a row for each entry. Line lengths are set in layout callbacks, because they depend on
 * measured positions. The block marked as the last group shortens the line on its final row.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Views;
using Android.Widget;
using Garmero.Core;
using Garmero.Droid;
using Garmero.Droid.Utils.Views;
using Garmero.Droid.Views.LayoutParams;
using DateFormat = Garmero.Core.DateFormat;

namespace Garmero.Droid
    {

    public class GarmeroCardAcessoExtractGroup : FrameLayout
        {

        LinearLayout listItems;
        View horizontalView,
             verticalView;
        /// <summary>
        /// Marks the final group, whose last row's line stops partway down the status icon instead
        /// of running the full row height.
        /// </summary>
        bool isLastGroup;

        public static GarmeroCardAcessoExtractGroup Create(Context context, List<GarmeroCardAcessoExtractModel> extractGroup, bool isLastItem)
            {
            return new GarmeroCardAcessoExtractGroup(context, extractGroup, isLastItem);
            }

        public GarmeroCardAcessoExtractGroup(Context context, List<GarmeroCardAcessoExtractModel> extractGroup, bool isLastGroup) : base(context)
            {
            View view = Inflate(context, Resource.Layout.GarmeroCardAcessoExtractGroup, this);
            this.isLastGroup = isLastGroup;
            // Reverse works in place, so the caller's list order changes too. After this, GetTitle
            // reads what was the original last entry.
            extractGroup.Reverse();
            listItems = FindViewById<LinearLayout>(Resource.Id.list_items);
            horizontalView = FindViewById<View>(Resource.Id.horizontal_view);
            verticalView = FindViewById<View>(Resource.Id.vertical_view);
            TextView balanceText = FindViewById<TextView>(Resource.Id.balance_text_view);
            balanceText.Text = GetTitle(extractGroup);
            balanceText.SetRadius(10);
            balanceText.RunAfterLayoutChanged(() =>
            {
                // The horizontal connector spans from the left edge to where the balance label
                // starts.
                horizontalView.SetWidthInPx(balanceText.Left);
                verticalView.SetHeightInPx(verticalView.Height);
            });
            view.RunAfterLayoutChanged(() =>
            {
                // Only the first child of its parent stretches the vertical line down to the
                // bottom of the connector's container, offset by the connector's top within that
                // container.
                if(view.GetIndex() == 0)
                    {
                    verticalView.SetLayoutParamsInPx(verticalView.Width, horizontalView.GetParentView().Bottom);
                    verticalView.SetMarginTopInPx(horizontalView.Top + horizontalView.GetParentView().Top);
                    }
            });
            extractGroup.ForEach(extractModel => AddGroupItem(extractModel));
            }

        public void AddGroupItem(GarmeroCardAcessoExtractModel acessoExtractModel)
            {
            View view = Inflate(Context, Resource.Layout.GarmeroCardAcessoExtractGroupItem, null);
            View line = view.FindViewById(Resource.Id.line);
            ImageView statusIcon = view.FindViewById<ImageView>(Resource.Id.item_status);
            // Entries with a value above zero get the primary color. Zero and negative values get
            // the warning color.
            Color color = acessoExtractModel.Value > 0 ? ColorUtils.PRIMARY : ColorUtils.WARNING;
            view.SetImageViewDrawable(Resource.Id.item_status, Resource.Drawable.circle_32, color);
            view.SetTextViewText(Resource.Id.item_value_text_view, ValueFormat.FormatWithCurrencySymbol(acessoExtractModel.Value, false));
            view.SetTextViewText(Resource.Id.item_time_text_view, "- " + DateFormat.TimeWithoutSeconds(DateFormat.GetDateFromString(acessoExtractModel.Date)));
            view.SetTextViewText(Resource.Id.item_description_text_view, acessoExtractModel.Description.Trim());
            view.RunAfterLayoutChanged(() =>
            {
                // The index is read at layout time, so a row stops being treated as last once
                // another row is added after it.
                if(isLastGroup && view.GetIndex() == listItems.ChildCount - 1)
                    {
                    // Bottom minus Top equals the icon height, so this is three quarters of it. A
                    // 32px icon gives 32 - 8 = 24px.
                    line.SetHeightInPx(statusIcon.Bottom - statusIcon.Top - statusIcon.Height / 4);
                    return;
                    }
                line.SetHeightInPx(view.Height);
            });
            listItems.AddView(view);
            }

        /// <summary>
        /// Uses the first entry's balance and date, so an empty list makes First throw.
        /// </summary>
        public string GetTitle(List<GarmeroCardAcessoExtractModel> extractGroup)
            {
            var formattedValue = ValueFormat.FormatWithCurrencySymbol(extractGroup.First().Balance, false);
            DateTime firstDateTime = DateFormat.GetDateFromString(extractGroup.First().Date);
            // True only when the date is exactly one day before today. For example, an entry dated
            // yesterday at 23:59 has Date at midnight, so the difference is one day.
            var isYesterday = (DateTime.Today - firstDateTime.Date) == TimeSpan.FromDays(1);
            if(firstDateTime.Date == DateTime.Today)
                return AndroidString.Format(Resource.String.acesso_card_group_balance_today, formattedValue);
            if(isYesterday)
                return AndroidString.Format(Resource.String.acesso_card_group_balance_yesterday, formattedValue);
            return AndroidString.Format(Resource.String.acesso_card_group_balance, DateFormat.GetDateFormatted(firstDateTime), formattedValue);
            }
        }
    }
