/*
 * Builds the filter menu for customer invoices, with an effective-date item, a custom period item
 * and a status item, and turns a picked date range into filter values. The constructor creates
 * every item and option first and then hands the items to the base class. OnOptionSelected routes
 * each tap: date options show or hide the period option, the period option opens a date range
 * picker, and any other option is selected directly. The picker reports back through
 * OnDateRangeSet, which builds a new option carrying both range bounds and selects it on the
 * period item.
 */
using Com.Leavjenn.Smoothdaterangepicker.Date;

using System;
using System.Linq;
using Garmero.Core;

namespace Garmero.Droid
{
    public class CustomerInvoiceFilterAdapter : FilterAdapter, SmoothDateRangePickerFragment.IOnDateRangeSetListener
    {
        private readonly FilterItem mFilterStatus;
        private readonly FilterItem mFilterDate;
        private readonly FilterItem mDatePeriodFilter;
        private readonly FilterOption mAllDatesOption;
        private readonly FilterOption mDatePeriodFilterOption;

        public CustomerInvoiceFilterAdapter(GarmeroFilter garmeroFilter, Map searchMap) : base(garmeroFilter, searchMap)
        {
            // The all-dates option is kept in a field because OnOptionSelected compares against it
            // to decide whether the custom period option is shown.
            mFilterDate = FilterItem.Create(Context, Resource.String.filter_title_effective_date, this);
            mAllDatesOption = FilterOption.Create(Resource.String.filter_title_all_dates, mFilterDate);
            FilterOption.Create(Resource.String.filter_title_last_7_days, mFilterDate);

            // The period item holds a single option that opens the date picker instead of applying
            // a value, so the selected range is attached later as a separate option.
            mDatePeriodFilter = FilterItem.Create(Context, Resource.String.filter_title_period, this);
            mDatePeriodFilterOption = FilterOption.Create(Resource.String.filter_menu_title_choose_date, mDatePeriodFilter);
            mDatePeriodFilter.SetStartVisible(false);

            // Only this item is created with a filter key, and its options carry enum values, so a
            // status choice maps straight to one key and value.
            mFilterStatus = FilterItem.Create(Context, Resource.String.filter_title_status, CustomerInvoiceFilterKeys.STATUS, this);
            FilterOption.Create(Resource.String.filter_title_all_types, mFilterStatus);
            FilterOption.Create(Resource.String.CustomerInvoiceStatusEnum_Authorized, CustomerInvoiceStatusEnum.AUTHORIZED, mFilterStatus);
            FilterOption.Create(Resource.String.CustomerInvoiceStatusEnum_Cancelled, CustomerInvoiceStatusEnum.CANCELED, mFilterStatus);
            FilterOption.Create(Resource.String.CustomerInvoiceStatusEnum_Error, CustomerInvoiceStatusEnum.ERROR, mFilterStatus);
            FilterOption.Create(Resource.String.CustomerInvoiceStatusEnum_PendingApprovalByManager, CustomerInvoiceStatusEnum.SYNCHRONIZED, mFilterStatus);
            FilterOption.Create(Resource.String.CustomerInvoiceStatusEnum_ProcessingCancellation, CustomerInvoiceStatusEnum.PROCESSING_CANCELLATION, mFilterStatus);
            FilterOption.Create(Resource.String.CustomerInvoiceStatusEnum_Scheduled, CustomerInvoiceStatusEnum.SCHEDULED, mFilterStatus);
            FilterOption.Create(Resource.String.CustomerInvoiceStatusEnum_Processing, CustomerInvoiceStatusEnum.PROCESSING, mFilterStatus);

            // Runs after all options are attached, so the base class receives complete items, in
            // the order status, date, period.
            OnCreate(mFilterStatus, mFilterDate, mDatePeriodFilter);
        }

        /// <summary>
        /// The picker fires this callback after the user confirms a range. The start parts are p1
        /// to p3 and the end parts are p4 to p6.
        /// </summary>
        public void OnDateRangeSet(SmoothDateRangePickerFragment p0, int p1, int p2, int p3, int p4, int p5, int p6)
        {
            DateTime startDate = DateFormat.GetDateFormatted(p1, p2, p3);
            DateTime endDate = DateFormat.GetDateFormatted(p4, p5, p6);

            // When p1 equals p4 the shorter pattern without the two-digit year is used. Otherwise
            // both dates show the year.
            string dateFormat = p1 == p4 ? "dd/MMM" : "dd/MMM/yy";

            FilterOption option = new FilterOption();

            // A single-day range shows one date. A wider range shows both dates joined by " à ".
            if (startDate.Equals(endDate))
            {
                option.Name = DateFormat.GetDateStringFormatted(startDate, dateFormat);
            }
            else
            {
                option.Name = DateFormat.GetDateStringFormatted(startDate, dateFormat) + " à " + DateFormat.GetDateStringFormatted(endDate, dateFormat);
            }

            // Both bounds are stored on the one option, under the greater-or-equal and
            // less-or-equal keys and in API date format, so the range acts as a single selection.
            option.SetValue(CustomerInvoiceFilterKeys.EFFECTIVE_DATE_GE, DateFormat.GetDateStringFormattedToAPI(startDate));
            option.SetValue(CustomerInvoiceFilterKeys.EFFECTIVE_DATE_LE, DateFormat.GetDateStringFormattedToAPI(endDate));
            // mDatePeriodFilterOption.Item is the period item, so the new range option replaces
            // whatever that item had selected.
            mDatePeriodFilterOption.Item.SetOptionSelected(option);
        }

        public override void OnOptionSelected(FilterOption option)
        {
            // Choosing all dates hides the custom period option. Any other date option, such as
            // the last seven days, shows it again.
            if (option.Item == mFilterDate)
            {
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
                SmoothDateRangePickerFragment.NewInstance(this).Show(BaseCompatActivity.CurrentActivity.FragmentManager, "SmoothDateRangePickerFragment");
            }
            else
            {
                option.Select();
            }

            // The options screen is closed on every branch, including the one that just opened the
            // picker, before the base class handles the option.
            FilterOptionsActivity.CloseActivity();

            base.OnOptionSelected(option);
        }
    }
}
