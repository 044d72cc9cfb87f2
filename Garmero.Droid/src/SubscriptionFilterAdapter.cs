/*
 * Builds the filter list for subscriptions and reacts to option picks. The constructor creates
 * each FilterItem with its options, where an option with no value is the "any"/"all" choice, then
 * hands the array to the base OnCreate. Choosing the period option opens a date range picker
 * instead of selecting anything. The picker reports back through OnDateRangeSet, which puts a new
 * option holding start and end dates on the period item. The group item begins with only its "all"
 * option; group entries are added later with AddGroupItem.
 */
using System;
using Android.App;
using Garmero.Core;
using Com.Leavjenn.Smoothdaterangepicker.Date;
using Garmero.Droid.Utils.Views;

namespace Garmero.Droid
{
    class SubscriptionFilterAdapter : FilterAdapter, SmoothDateRangePickerFragment.IOnDateRangeSetListener
    {
        private FilterItem filterDate;
        private FilterItem filterPeriod;
        private FilterItem filterCycle;
        private FilterItem filterBillingType;
        private FilterItem filterPaymentStatus;
        private FilterItem filterGroup;
        private FilterItem filterPostalServiceStatus;
        /// <summary>
        /// Kept so that OnOptionSelected can hide the period item when any date is chosen.
        /// </summary>
        private FilterOption allDatesOption;
        /// <summary>
        /// Never selected directly; choosing it opens the date range picker.
        /// </summary>
        private FilterOption periodOption;

        public SubscriptionFilterAdapter(GarmeroFilter garmeroFilter): base(garmeroFilter)
        {
            filterDate = FilterItem.Create(this.Context, Resource.String.filter_option_federal_tax_register_date, "filterDate", this);
            allDatesOption = FilterOption.Create(Resource.String.filter_any, filterDate);
            FilterOption.Create(Resource.String.filter_option_date_created, "dateCreated", filterDate);

            filterPeriod = FilterItem.Create(Context, Resource.String.filter_period, this);
            periodOption = FilterOption.Create(Resource.String.choose_period, filterPeriod);
            filterPeriod.SetStartVisible(false);

            filterCycle = FilterItem.Create(Context, Resource.String.filter_option_next_due_date, "cycle", this);
            FilterOption.Create(Resource.String.filter_all, filterCycle);
            FilterOption.Create(Resource.String.cycle_weekly, CycleEnum.WEEKLY, filterCycle);
            FilterOption.Create(Resource.String.cycle_biweekly, CycleEnum.BIWEEKLY, filterCycle);
            FilterOption.Create(Resource.String.cycle_monthly, CycleEnum.MONTHLY, filterCycle);
            FilterOption.Create(Resource.String.cycle_every_2_months, CycleEnum.BIMONTHLY, filterCycle);
            FilterOption.Create(Resource.String.cycle_every_3_months, CycleEnum.QUARTERLY, filterCycle);
            FilterOption.Create(Resource.String.cycle_every_6_months, CycleEnum.SEMIANNUALLY, filterCycle);
            FilterOption.Create(Resource.String.cycle_yearly, CycleEnum.YEARLY, filterCycle);

            filterBillingType = FilterItem.Create(Context, Resource.String.filter_option_chargeType, "billingType", this);
            FilterOption.Create(Resource.String.filter_any, filterBillingType);
            FilterOption.Create(Resource.String.billingType_1, BillingTypeEnum.UNDEFINED, filterBillingType);
            FilterOption.Create(Resource.String.billingType_2, BillingTypeEnum.BOLETO, filterBillingType);
            FilterOption.Create(Resource.String.billingType_3, BillingTypeEnum.CREDIT_CARD, filterBillingType);

            filterPaymentStatus = FilterItem.Create(Context, Resource.String.filter_option_payment_status, "hasOverduePayments", this);
            FilterOption.Create(Resource.String.filter_any, filterPaymentStatus);
            FilterOption.Create(Resource.String.filter_option_payment_with_overdue, true, filterPaymentStatus);
            FilterOption.Create(Resource.String.filter_option_payment_without_overdue, false, filterPaymentStatus);

            filterGroup = FilterItem.Create(Context, Resource.String.filter_option_group, "customerAccountGroup", this);
            FilterOption.Create(Resource.String.filter_all, filterGroup);

            filterPostalServiceStatus = FilterItem.Create(Context, Resource.String.filter_option_payment_postal_service, "sendPaymentByPostalService", this);
            FilterOption.Create(Resource.String.filter_any, filterPostalServiceStatus);
            FilterOption.Create(Resource.String.filter_option_payment_postal_service_yes, true, filterPostalServiceStatus);
            FilterOption.Create(Resource.String.filter_option_payment_postal_service_no, false, filterPostalServiceStatus);

            OnCreate(new FilterItem[] { filterDate, filterPeriod, filterCycle, filterBillingType, filterPaymentStatus, filterGroup, filterPostalServiceStatus });
        }

        public bool FilterGroupItemsAlreadyAdded()
        {
            // The "all" option is always present, so a count above one means at least one group
            // was added.
            return this.filterGroup.GetOptions().Count > 1;
        }

        public void AddGroupItem(string name, string value)
        {
            FilterOption.Create(name, value, filterGroup);
        }

        public override void OnOptionSelected(FilterOption option)
        {
            // A date option is selected, and the period item is shown or hidden to match it.
            if (option.Item == filterDate)
            {
                if (option == allDatesOption)
                {
                    filterPeriod.SetVisible(false);
                } 
                else
                {
                    filterPeriod.SetVisible();
                }

                option.Select();
            }
            else if (option == periodOption)
            {
                SmoothDateRangePickerFragment.NewInstance(this).Show(BaseCompatActivity.CurrentActivity.FragmentManager, nameof(SmoothDateRangePickerFragment));
            }
            else if (option.Item == filterGroup && filterGroup.GetOptions().Count == 1)
            {
                CustomToast.Create(Resource.String.there_are_no_account_groups);
            }
            else
            {
                option.Select();
            }

            // Every path closes the options screen and then passes the option to the base class,
            // even when nothing was selected here.
            FilterOptionsActivity.CloseActivity();

            base.OnOptionSelected(option);
        }

        public void OnDateRangeSet(SmoothDateRangePickerFragment view, int startYear, int startMonth, int startDay, int endYear, int endMonth, int endDay)
        {
            DateTime startDate = startYear.GetDateFormatted(startMonth, startDay);
            DateTime finishDate = endYear.GetDateFormatted(endMonth, endDay);    
            // The year is shown only when the range spans years: dates within one year use dd/MMM,
            // and a range crossing years uses dd/MMM/yy for both ends.
            string dateFormat = startYear == endYear ? "dd/MMM" : "dd/MMM/yy";

            FilterOption filterOption = new FilterOption();
            // Equal start and end dates give a name with one date instead of a "start à end"
            // range.
            if (startDate.Equals(finishDate))
            {
                filterOption.Name = startDate.GetDateStringFormatted(dateFormat);
            } 
            else
            {
                filterOption.Name = startDate.GetDateStringFormatted(dateFormat) + " à " + finishDate.GetDateStringFormatted(dateFormat);
            }

            // Both range ends are stored under these keys on one new option.
            filterOption.SetValue("dateCreatedStart", startDate);
            filterOption.SetValue("dateCreatedFinish", finishDate);

            // The built option becomes the selected option of the item that holds periodOption.
            periodOption.Item.SetOptionSelected(filterOption);
        }
    }
}
