/*
 * Builds the payment list's filter panel and reacts to choices made in it. The constructor creates
 * each filter item with its options and hands them to the base in display order. It keeps as
 * fields the items and options it must reach later. OnOptionSelected decides, per item, whether to
 * select the option, open a date range picker or refuse with a message. The picker's answer and a
 * range restored through SetUpMap or SetStartFinishDate all end in OnDateRangeSet, which turns it
 * into a selected option on the period item.
 */
using Android.App;
using Garmero.Core;
using Garmero.Core.Services;
using Garmero.Droid.Utils.Views;
using Com.Leavjenn.Smoothdaterangepicker.Date;
using System;

namespace Garmero.Droid
{
    class PaymentFilterAdapter : FilterAdapter, SmoothDateRangePickerFragment.IOnDateRangeSetListener
    {
        /// <summary>
        /// Kept as fields because OnOptionSelected, OnDateRangeSet and the group methods compare
        /// against them or add to them after construction.
        /// </summary>
        FilterItem filterDate;
        FilterItem filterStatus;
        FilterItem filterBillingType;
        FilterItem filterInvoiceViewed;
        FilterItem filterPostalServiceStatus;
        FilterItem filterGroup;
        FilterItem filterPaymentRemoved;
        FilterItem filterPeriod;
        FilterOption periodOption;
        FilterOption allDatesOption;

        public PaymentFilterAdapter(GarmeroFilter garmeroFilter) : base(garmeroFilter)
        {
            // Options created without a value, such as allDatesOption and the first option of each
            // later item, stand for no restriction on that item; the others carry the value sent
            // under the item's key.
            filterDate = FilterItem.Create(Context, Resource.String.CurrentDate, "filterDate", this);
            allDatesOption = FilterOption.Create(Resource.String.FilterPaymentPeriodAll, filterDate);
            FilterOption.Create(Resource.String.DateCreated, "dateCreated", filterDate);
            FilterOption.Create(Resource.String.DueDate, "dueDate", filterDate);
            FilterOption.Create(Resource.String.DatePaid, "paymentDate", filterDate);
            FilterOption.Create(Resource.String.ClientPaymentDate, "clientPaymentDate", filterDate);

            // The period item has a single Custom option and starts hidden; it is shown only once
            // a specific date field is picked.
            filterPeriod = FilterItem.Create(Context, Resource.String.Period, this);
            periodOption = FilterOption.Create(Resource.String.Custom, filterPeriod);
            filterPeriod.SetStartVisible(false);

            filterStatus = FilterItem.Create(Context, Resource.String.Status, "status", this);
            FilterOption.Create(Resource.String.FilterPaymentStatusAll, filterStatus);
            FilterOption.Create(Resource.String.RECEIVED, "RECEIVED", filterStatus);
            FilterOption.Create(Resource.String.CONFIRMED, "CONFIRMED", filterStatus);
            FilterOption.Create(Resource.String.RECEIVED_IN_CASH_STATUS, "RECEIVED_IN_CASH", filterStatus);
            FilterOption.Create(Resource.String.StatusPending, "PENDING", filterStatus);
            FilterOption.Create(Resource.String.OVERDUE, "OVERDUE", filterStatus);
            FilterOption.Create(Resource.String.REFUNDED, "REFUNDED", filterStatus);
            FilterOption.Create(Resource.String.REFUND_REQUESTED, "REFUND_REQUESTED", filterStatus);
            FilterOption.Create(Resource.String.STATUS_CHARGEBACK, "CHARGEBACK", filterStatus);

            filterBillingType = FilterItem.Create(Context, Resource.String.PaymentType, "billingType", this);
            FilterOption.Create(Resource.String.FilterPaymentStatusAll, filterBillingType);
            FilterOption.Create(Resource.String.Bankslip, "BOLETO", filterBillingType);
            FilterOption.Create(Resource.String.CreditCard, "CREDIT_CARD", filterBillingType);
            FilterOption.Create(Resource.String.Undefined, "UNDEFINED", filterBillingType);
            FilterOption.Create(Resource.String.BillingTypeTransferDeposit, "DEPOSIT", filterBillingType);
            FilterOption.Create(Resource.String.PIX, "TRANSFER", filterBillingType);

            filterPostalServiceStatus = FilterItem.Create(Context, Resource.String.PostalServiceSendStatus, "postalServiceStatus", this);
            FilterOption.Create(Resource.String.FilterPaymentStatusAll, filterPostalServiceStatus);
            FilterOption.Create(Resource.String.NotSent, "NOT_SENT", filterPostalServiceStatus);
            FilterOption.Create(Resource.String.PostalServiceSendStatusPending, "PENDING", filterPostalServiceStatus);
            FilterOption.Create(Resource.String.PostalServiceSendStatusToBeProcessed, "AWAITING_TO_BE_PROCESSED", filterPostalServiceStatus);
            FilterOption.Create(Resource.String.WasSend, "PROCESSED", filterPostalServiceStatus);
            FilterOption.Create(Resource.String.DeliveryFailed, "DELIVERY_FAILED", filterPostalServiceStatus);
            FilterOption.Create(Resource.String.PostalServiceSendStatusInconsistentData, "WITH_INCONSISTENCIES", filterPostalServiceStatus);

            // Groups start with only the all option; AddGroupItem appends the real groups later,
            // and FilterGroupItemsAlreadyAdded and OnOptionSelected detect that by the option
            // count.
            filterGroup = FilterItem.Create(Context, Resource.String.Group, "customerAccountGroup", this);
            FilterOption.Create(Resource.String.FilterPaymentGroupAll, filterGroup);

            filterInvoiceViewed = FilterItem.Create(Context, Resource.String.FilterInvoiceViewed, "invoiceViewed", this);
            FilterOption.Create(Resource.String.FilterPaymentGroupAll, filterInvoiceViewed);
            // The options of this item carry booleans rather than strings.
            FilterOption.Create(Resource.String.FilterInvoiceViewed, true, filterInvoiceViewed);
            FilterOption.Create(Resource.String.FilterInvoiceNotViewed, false, filterInvoiceViewed);

            var filterInvoice = FilterItem.Create(Context, Resource.String.FilterInvoice, "invoiceStatus", this);
            FilterOption.Create(Resource.String.FilterPaymentStatusAll, filterInvoice);
            FilterOption.Create("Sem nota fiscal", CustomerInvoiceStatusEnum.NONE, filterInvoice);
            FilterOption.Create(Resource.String.FilterPaymentInvoiceScheduled, CustomerInvoiceStatusEnum.SCHEDULED, filterInvoice);
            FilterOption.Create(Resource.String.FilterPaymentInvoiceAuthorized, CustomerInvoiceStatusEnum.AUTHORIZED, filterInvoice);
            FilterOption.Create(Resource.String.FilterPaymentInvoiceProcessingCancellation, CustomerInvoiceStatusEnum.PROCESSING_CANCELLATION, filterInvoice);
            FilterOption.Create(Resource.String.FilterPaymentInvoiceCanceled, CustomerInvoiceStatusEnum.CANCELED, filterInvoice);
            
            filterPaymentRemoved = FilterItem.Create(Context, Resource.String.FilterShowRemoved, "deleted");

            // The base receives the items in the order of these arguments.
            base.OnCreate(filterDate, filterPeriod, filterStatus, filterBillingType, filterPostalServiceStatus, filterGroup,
                filterInvoiceViewed, filterInvoice, filterPaymentRemoved);

            filterInvoice.SetStartVisible(InvoiceService.CanShowFiscalInfo());
        }

        public bool FilterGroupItemsAlreadyAdded()
        {
            // The constructor adds exactly one all option, so a count above one means groups were
            // appended; for example, all plus two groups gives 3 and returns true.
            return filterGroup.GetOptions().Count > 1;
        }

        public void AddGroupItem(string name, string value)
        {
            FilterOption.Create(name, value, filterGroup);
        }

        /// <summary>
        /// Every branch ends by closing the options screen and passing the option to the base, even
        /// when nothing was selected.
        /// </summary>
        public override void OnOptionSelected(FilterOption option)
        {
            if (option.Item == filterDate)
            {
                // All dates hides the period item because no range applies; any specific date
                // field shows it so a range can be chosen.
                if (option == allDatesOption)
                {
                    filterPeriod.SetVisible(false);
                }
                else
                {
                    filterPeriod.SetVisible(true);
                }

                option.Select();
            }
            else if (option == periodOption)
            {
                // The Custom option is not selected here; the chosen range arrives later in
                // OnDateRangeSet, with this adapter as the listener.
                SmoothDateRangePickerFragment.NewInstance(this).Show(BaseCompatActivity.CurrentActivity.FragmentManager, "SmoothDateRangePickerFragment");
            }
            else if (option.Item == filterGroup && filterGroup.GetOptions().Count == 1)
            {
                // With only the all option present there are no groups to choose from yet, so a
                // message is shown instead of selecting.
                CustomToast.Create(Resource.String.ErrorMessageSelectGroupFilter);
            }
            else
            {
                option.Select();
            }

            FilterOptionsActivity.CloseActivity();

            base.OnOptionSelected(option);
        }

        public void SetStartFinishDate(DateTime dateStart, DateTime dateEnd)
        {
            // OnDateRangeSet takes zero-based months, so DateTime's one-based Month is lowered by
            // one: a start in March (3) is passed as 2. Null is passed for the picker because
            // OnDateRangeSet never reads it.
            OnDateRangeSet(null, dateStart.Year, dateStart.Month - 1, dateStart.Day, dateEnd.Year, dateEnd.Month - 1, dateEnd.Day);
        }

        public void OnDateRangeSet(SmoothDateRangePickerFragment p0, int yearStart, int monthOfYearStart, int dayOfMonthStart, int yearEnd, int monthOfYearEnd, int dayOfMonthEnd)
        {
            DateTime start = DateFormat.GetDateFormatted(yearStart, monthOfYearStart, dayOfMonthStart);
            DateTime finish = DateFormat.GetDateFormatted(yearEnd, monthOfYearEnd, dayOfMonthEnd);

            // The year is shown only when the range crosses years: a range from December of one
            // year to January of the next gets the two-digit year, while a range inside one year
            // omits it.
            string dateFormat = yearStart == yearEnd ? "dd/MMM" : "dd/MMM/yy";

            // A fresh option is built here rather than one of the period item's own, carrying the
            // range in its name and its startDate and finishDate values.
            FilterOption option = new FilterOption();

            // A one-day range shows a single date instead of the same date twice joined by " à ".
            if (start.Equals(finish))
            {
                option.Name = DateFormat.GetDateStringFormatted(start, dateFormat);
            }
            else
            {
                option.Name = DateFormat.GetDateStringFormatted(start, dateFormat) + " à " + DateFormat.GetDateStringFormatted(finish, dateFormat);
            }

            option.SetValue("startDate", start);
            option.SetValue("finishDate", finish);

            // periodOption was created on the period item, so its Item is that item, and the range
            // becomes the period item's selection.
            periodOption.Item.SetOptionSelected(option);
        }

        public void SetUpMap(Map map)
        {
            // The callback receives a tuple whose first and second items are used as start and
            // end, so a restored range goes through the same path as a picked one.
            SetUpMap(map, (t) =>
            {
                SetStartFinishDate(t.Item1, t.Item2);
            });
        }
    }
}
