/*
 * Builds the anticipation filter screen with three groups: a date choice, a date period and a
 * status list. Picking a date option other than "all dates" shows the period option. Picking the
 * period option opens a SmoothDateRangePickerFragment; its OnDateRangeSet callback builds a new
 * option with a readable label and dateCreated bounds, then selects it in the period group. Every
 * pick closes FilterOptionsActivity before the base class handles the option.
 */
using Android.Runtime;
using Com.Leavjenn.Smoothdaterangepicker.Date;
using Garmero.Core;
using System;

namespace Garmero.Droid
{
    public class AnticipationFilterAdapter : FilterAdapter, SmoothDateRangePickerFragment.IOnDateRangeSetListener
    {
        private readonly FilterItem mFilterDate;
        private readonly FilterItem mDatePeriodFilter;

        private readonly FilterOption mAllDatesOption;
        private readonly FilterOption mDatePeriodFilterOption;

        public AnticipationFilterAdapter(GarmeroFilter garmeroFilter) : base(garmeroFilter)
        {
            mFilterDate = FilterItem.Create(Context, Resource.String.anticipation_date, this);
            mAllDatesOption = FilterOption.Create(Resource.String.all_dates, mFilterDate);
            // This second date option is not stored in a field, so OnOptionSelected recognises it
            // only as "not mAllDatesOption".
            FilterOption.Create(Resource.String.executed_date, mFilterDate);

            mDatePeriodFilter = FilterItem.Create(Context, Resource.String.anticipation_date_period, this);
            mDatePeriodFilterOption = FilterOption.Create(Resource.String.date_period, mDatePeriodFilter);
            mDatePeriodFilter.SetStartVisible(false);

            var statusFilter = FilterItem.Create(Context, Resource.String.status, "status", this);
            // Creates one option per AnticipationStatus value. Its label is translated from a key
            // built from the enum name, and the enum name itself is the option value.
            foreach (AnticipationStatus anticipationStatus in EnumUtils.GetListEnum<AnticipationStatus>())
                FilterOption.Create(Locales.Translate("receivable_anticipation_" + anticipationStatus.ToString()), anticipationStatus.ToString(), statusFilter);

            OnCreate(mFilterDate, mDatePeriodFilter, statusFilter);
        }

        public void OnDateRangeSet(SmoothDateRangePickerFragment p0, int p1, int p2, int p3, int p4, int p5, int p6)
        {
            var startDate = DateFormat.GetDateFormatted(p1, p2, p3);
            var finishedDate = DateFormat.GetDateFormatted(p4, p5, p6);

            // The pattern without the yy part is used only when p1 equals p4. For example, p1 = p4
            // gives "dd/MMM", while different values give "dd/MMM/yy".
            string dateFormat = (p1 == p4) ? "dd/MMM" : "dd/MMM/yy";

            var filterOption = new FilterOption();

            // A range whose start and end dates are equal gets a single label; otherwise the label
            // is "start à end".
            if (startDate.Equals(finishedDate))
                filterOption.Name = DateFormat.GetDateStringFormatted(startDate, dateFormat);
            else
                filterOption.Name = DateFormat.GetDateStringFormatted(startDate, dateFormat) + " à " + DateFormat.GetDateStringFormatted(finishedDate, dateFormat);

            // The two bounds are stored under the dateCreated[ge] and dateCreated[le] keys, in the
            // format from DateFormat.GetDateFormatted.
            filterOption.SetValue("dateCreated[ge]", DateFormat.GetDateFormatted(startDate));
            filterOption.SetValue("dateCreated[le]", DateFormat.GetDateFormatted(finishedDate));

            // The new option is selected through the item that owns the period option, so the
            // range chosen in the picker becomes the active period filter.
            mDatePeriodFilterOption.Item.SetOptionSelected(filterOption);
        }

        public override void OnOptionSelected(FilterOption option)
        {
            if (option.Item == mFilterDate)
            {
                if (option == mAllDatesOption)
                    mDatePeriodFilterOption.SetVisible(false);
                else
                    mDatePeriodFilterOption.SetVisible(true);

                option.Select();
            }
            else if (option == mDatePeriodFilterOption)
            {
                // The period option itself is not selected here; selection happens later in
                // OnDateRangeSet, when the picker returns. BaseCompatActivity.CurrentActivity must
                // be set for the picker to be shown.
                SmoothDateRangePickerFragment.NewInstance(this).Show(BaseCompatActivity.CurrentActivity.FragmentManager, "SmoothDateRangePickerFragment");
            }
            else
            {
                option.Select();
            }

            // Runs for every branch, including the picker branch, before the base class handles
            // the option.
            FilterOptionsActivity.CloseActivity();
            base.OnOptionSelected(option);
        }
    }
}
