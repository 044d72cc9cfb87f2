/*
 * Builds the customer list's filter panel. Each FilterItem carries a query key and its
 * FilterOptions carry the values, and the whole set goes to the base adapter through OnCreate.
 * Selections arrive in OnOptionSelected, which gives the period options their own handling.
 * Choosing the specific-date option opens a date range picker with this adapter as its listener,
 * and OnDateRangeSet later builds a new option from the chosen range and selects it on the period
 * item. The group item starts with one option and is filled afterwards through AddGroupItem.
 */
using Android.App;
using Garmero.Core;
using Com.Leavjenn.Smoothdaterangepicker.Date;
using System;

namespace Garmero.Droid.Views.MyCustomers.Customer.Index.Adapter
{
    class CustomerFilterAdapter : FilterAdapter, SmoothDateRangePickerFragment.IOnDateRangeSetListener
    {
        /// <summary>
        /// These items and options are kept in fields because OnOptionSelected and OnDateRangeSet
        /// compare against them or change them later; every other option is created and then
        /// reachable only through its item.
        /// </summary>
        private FilterItem filterDate;
        private FilterItem filterPeriod;
        private FilterItem filterSubscription;
        private FilterItem filterOverdue;
        private FilterItem filterGroup;
        private FilterItem filterCpf;
        private FilterItem filterPhone;
        private FilterItem filterOrderBy;
        private FilterItem filterOrder;

        private FilterOption periodOption;
        private FilterOption periodCreatedOption;
        private FilterOption periodAllDates;

        public CustomerFilterAdapter(GarmeroFilter garmeroFilter)
            : base(garmeroFilter)
        {
            // The time-period item and its two options; which of them is chosen decides whether
            // the specific-date option on filterPeriod is shown.
            this.filterDate = FilterItem.Create(this.Context, Resource.String.title_time_period, "filterDate", this);
            this.periodAllDates = FilterOption.Create(Resource.String.all_periods, this.filterDate);
            this.periodCreatedOption = FilterOption.Create(Resource.String.dates_of_creation, "dateCreated", this.filterDate);

            // Created without a query key, unlike the other items; its values come from the option
            // OnDateRangeSet builds, which sets dateCreatedStart and dateCreatedFinish itself.
            this.filterPeriod = FilterItem.Create(this.Context, Resource.String.specific_date, this);
            this.periodOption = FilterOption.Create(Resource.String.filter_for_specific_date, this.filterPeriod);
            this.filterPeriod.SetStartVisible(false);

            this.filterSubscription = FilterItem.Create(this.Context, Resource.String.with_subscriptions, "hasSubscriptions", this);
            // The first option of each yes/no item is created without a value, followed by options
            // holding true and false for the item's key.
            FilterOption.Create(Resource.String.indifferent, this.filterSubscription);
            FilterOption.Create(Resource.String.only_with_subscriptions, true, this.filterSubscription);
            FilterOption.Create(Resource.String.without_subscriptions, false, this.filterSubscription);

            this.filterOverdue = FilterItem.Create(this.Context, Resource.String.with_overdue, "hasOverduePayments", this);
            FilterOption.Create(Resource.String.indifferent, this.filterOverdue);
            FilterOption.Create(Resource.String.only_with_overdue, true, this.filterOverdue);
            FilterOption.Create(Resource.String.only_without_overdue, false, this.filterOverdue);

            this.filterGroup = FilterItem.Create(this.Context, Resource.String.group, "customerAccountGroup", this);
            // Starts with this single option; AddGroupItem appends one option per group, which is
            // why FilterGroupItemsAlreadyAdded tests for more than one.
            FilterOption.Create(Resource.String.all, this.filterGroup);

            this.filterCpf = FilterItem.Create(this.Context, Resource.String.cpf_or_cnpj, "hasCpfCnpj", this);
            FilterOption.Create(Resource.String.indifferent, this.filterCpf);
            FilterOption.Create(Resource.String.with_cpf, true, this.filterCpf);
            FilterOption.Create(Resource.String.without_cpf, false, this.filterCpf);

            this.filterPhone = FilterItem.Create(this.Context, Resource.String.phone, "hasPhone", this);
            FilterOption.Create(Resource.String.indifferent, this.filterPhone);
            FilterOption.Create(Resource.String.with_phone_number, true, this.filterPhone);
            FilterOption.Create(Resource.String.without_phone_number, false, this.filterPhone);

            this.filterOrderBy = FilterItem.Create(this.Context, Resource.String.title_order_by, "sort", this);
            FilterOption.Create(Resource.String.default_string, this.filterOrderBy);
            FilterOption.Create(Resource.String.last_update, "lastUpdated", this.filterOrderBy);
            FilterOption.Create(Resource.String.name, "name", this.filterOrderBy);
            FilterOption.Create(Resource.String.email, "email", this.filterOrderBy);
            FilterOption.Create(Resource.String.mobile_phone, "mobilePhone", this.filterOrderBy);

            this.filterOrder = FilterItem.Create(this.Context, Resource.String.title_order_direction, "order", this);
            FilterOption.Create(Resource.String.sort_descending, "desc", this.filterOrder);
            FilterOption.Create(Resource.String.sort_ascending, "asc", this.filterOrder);

            // Created with the "deleted" key but without this adapter and without options, and
            // still passed to OnCreate with the rest.
            FilterItem filterDeleted = FilterItem.Create(this.Context, Resource.String.deleted, "deleted");

            this.OnCreate(new[] { this.filterDate, this.filterPeriod, this.filterSubscription, this.filterOverdue, this.filterGroup, this.filterCpf, this.filterPhone, this.filterOrderBy, this.filterOrder, filterDeleted });
        }

        public bool FilterGroupItemsAlreadyAdded()
        {
            // A count of 1 means only the "All" option exists; after two AddGroupItem calls the
            // count is 3 and this returns true.
            return this.filterGroup.GetOptions().Count > 1;
        }

        public void AddGroupItem(string name, string value)
        {
            // The option's value is the string the caller passes, which the list screen fills from
            // the group id.
            FilterOption.Create(name, value, this.filterGroup);
        }

        public override void OnOptionSelected(FilterOption option)
        {
            // All periods: selects the specific-date option and then this one, and hides the
            // specific-date option so no range can be picked.
            if (option == this.periodAllDates)
            {
                this.periodOption.Select();
                this.periodAllDates.Select();
                this.periodOption.SetVisible(false);
            }
            else if (option == this.periodCreatedOption)
            {
                // Creation dates: selects this option and shows the specific-date option so a
                // range can be picked next.
                this.periodCreatedOption.Select();
                this.periodOption.SetVisible(true);
            }
            else if (option == this.periodOption) { SmoothDateRangePickerFragment.NewInstance(this).Show(BaseCompatActivity.CurrentActivity.FragmentManager, "SmoothDateRangePickerFragment"); }
            else if (option.Item == this.filterGroup && this.filterGroup.GetOptions().Count == 1) { CustomToast.Create(Resource.String.no_groups_found); }
            else { option.Select(); }

            // Every branch ends here, including the picker branch and the branch where a group is
            // tapped while only "All" exists, which shows a toast and selects nothing. For the
            // picker, the real selection happens later in OnDateRangeSet.
            FilterOptionsActivity.CloseActivity();
            base.OnOptionSelected(option);
        }

        /// <summary>
        /// Picker callback with the start date in p1 to p3 and the end date in p4 to p6, each
        /// turned into a DateTime by DateFormat.GetDateFormatted.
        /// </summary>
        public void OnDateRangeSet(SmoothDateRangePickerFragment p0, int p1, int p2, int p3, int p4, int p5, int p6)
        {
            DateTime start = DateFormat.GetDateFormatted(p1, p2, p3);
            DateTime end = DateFormat.GetDateFormatted(p4, p5, p6);

            // When p1 equals p4 the shorter pattern without the year part is used; otherwise both
            // dates include it.
            string pattern = p1 == p4 ? "dd/MMM" : "dd/MMM/yy";

            // A fresh option, not one of those created in the constructor, becomes the selected
            // option of the period item.
            FilterOption option = new FilterOption();

            // Equal start and end give a one-date label; otherwise the label reads "start à end"
            // in the chosen pattern.
            if (start.Equals(end))
            {
                option.Name = DateFormat.GetDateStringFormatted(start, pattern);
            }
            else
            {
                option.Name = DateFormat.GetDateStringFormatted(start, pattern) + " à " + DateFormat.GetDateStringFormatted(end, pattern);
            }

            // Range values are attached only when the time-period item has the creation-dates
            // option selected; otherwise the option carries a label but no values.
            if (this.filterDate.SelectedOption?.GetValue()?.ToString() == "dateCreated")
            {
                option.SetValue("dateCreatedStart", start);
                option.SetValue("dateCreatedFinish", end);
            }

            // periodOption.Item is filterPeriod, the item periodOption was created on.
            this.periodOption.Item.SetOptionSelected(option);
        }
    }
}
