/*
 * Builds the filter screen for the dunning list from three items: creation date, period and
 * status. Picking a date option other than "all dates" reveals the period option. Picking the
 * period option opens a date range picker, and the chosen range comes back through OnDateRangeSet
 * as a new option that carries start and end dates in API format. Status options are made from
 * every status except the enum default. Each selection closes the options screen and is then
 * passed on to the base adapter.
 */
using System;
using Android.App;
using Garmero.Core;
using Com.Leavjenn.Smoothdaterangepicker.Date;

namespace Garmero.Droid
{
    public class PaymentDunningFilterAdapter : FilterAdapter, SmoothDateRangePickerFragment.IOnDateRangeSetListener
    {
        private readonly FilterItem mFilterStatus;
        private readonly FilterItem mFilterDate;
        private readonly FilterItem mDatePeriodFilter;

        /// <summary>
        /// Kept so OnOptionSelected can recognise "all dates" and hide the period option.
        /// </summary>
        private readonly FilterOption mAllDatesOption;
        /// <summary>
        /// Kept so the picker can be opened when it is chosen and its item can receive the picked
        /// range.
        /// </summary>
        private readonly FilterOption mDatePeriodFilterOption;

        public PaymentDunningFilterAdapter(GarmeroFilter garmeroFilter) : base(garmeroFilter)
        {
            mFilterDate = FilterItem.Create(Context, Resource.String.filter_creation_date_option, this);
            mAllDatesOption = FilterOption.Create(Resource.String.filter_all_dates_option, mFilterDate);
            FilterOption.Create(Resource.String.filter_today, mFilterDate);
            mDatePeriodFilter = FilterItem.Create(Context, Resource.String.filter_period_title, this);
            mDatePeriodFilterOption = FilterOption.Create(Resource.String.filter_select_period, mDatePeriodFilter);
            mDatePeriodFilter.SetStartVisible(false);

            mFilterStatus = FilterItem.Create(Context, Resource.String.status, "status", this);
            FilterOption.Create(Resource.String.filter_all_status_option, mFilterStatus);

            EnumUtils.GetListEnum<PaymentDunningStatusEnum>().ForEach((status) =>
            {
                // The enum default is skipped, so the list holds "all statuses" plus one option
                // per real status.
                if (status == default(PaymentDunningStatusEnum))
                {
                    return;
                }

                FilterOption.Create(status.Translate(), status, mFilterStatus);
            });

            // The items are handed to the base adapter in this order.
            OnCreate(mFilterDate, mDatePeriodFilter, mFilterStatus);
        }

        public void OnDateRangeSet(SmoothDateRangePickerFragment p0, int p1, int p2, int p3, int p4, int p5, int p6)
        {
            DateTime startDate = DateFormat.GetDateFormatted(p1, p2, p3);
            DateTime endDate = DateFormat.GetDateFormatted(p4, p5, p6);
            // When p1 equals p4 the labels use the pattern without a year; otherwise they add a
            // two-digit year.
            string dateFormat = p1 == p4 ? "dd/MMM" : "dd/MMM/yy";

            // A fresh option is built for every picked range.
            FilterOption filterOption = new FilterOption();

            // If start and end fall on the same day the label shows one date; otherwise it reads
            // "start à end".
            if (startDate.Equals(endDate))
            {
                filterOption.Name = DateFormat.GetDateStringFormatted(startDate, dateFormat);
            }
            else
            {
                filterOption.Name = $"{DateFormat.GetDateStringFormatted(startDate, dateFormat)} à {DateFormat.GetDateStringFormatted(endDate, dateFormat)}";
            }

            // The label is only for display; the request values use the API date format.
            filterOption.SetValue("requestStartDate", DateFormat.GetDateStringFormattedToAPI(startDate));
            filterOption.SetValue("requestEndDate", DateFormat.GetDateStringFormattedToAPI(endDate));
            // Selects the new option on the item that owns the "select period" option.
            mDatePeriodFilterOption.Item.SetOptionSelected(filterOption);
        }

        public override void OnOptionSelected(FilterOption option)
        {
            if (option.Item == mFilterDate)
            {
                // "All dates" hides the period option; any other date option shows it.
                if (option == mAllDatesOption)
                {
                    mDatePeriodFilterOption.SetVisible(false);
                }
                else
                {
                    mDatePeriodFilterOption.SetVisible(true);
                }

                option.Select();
            }
            else if (option == mDatePeriodFilterOption)
            {
                // Nothing is selected at this point; the selection happens later in
                // OnDateRangeSet, once the picker shown on the current activity reports a range.
                SmoothDateRangePickerFragment.NewInstance(this).Show(BaseCompatActivity.CurrentActivity.FragmentManager, "SmoothDateRangePickerFragment");
            }
            else
            {
                option.Select();
            }

            // Runs for every branch, including the one that only opened the picker.
            FilterOptionsActivity.CloseActivity();
            base.OnOptionSelected(option);
        }
    }
}
