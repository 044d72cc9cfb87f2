/*
 * Builds the installment list's filter rows: status, billing type, postal service, customer group,
 * and start and end expiration day. It registers itself as each row's selection callback, then
 * hands all six rows to the base OnCreate. The first option of every row has no value, which makes
 * it the unfiltered default. Group options are added later through AddGroupItem.
 */
using Android.Content;
using Garmero.Core;
using Garmero.Droid;

namespace Garmero.Droid
{
    class InstallmentFilterAdapter : FilterAdapter
    {
        private FilterItem filterStatus;
        private FilterItem filterBillingType;
        private FilterItem filterPostalServiceStatus;
        private FilterItem filterPeriodStart;
        private FilterItem filterPeriodEnd;
        private FilterItem filterGroup;

        public InstallmentFilterAdapter(GarmeroFilter garmeroFilter) : base(garmeroFilter)
        {
            filterStatus = FilterItem.Create(Context, Resource.String.title_filter_with_pending_overdue, "withPendingOrOverduePayments", this);
            // A value-less first option: it becomes the row's default and original value, so a
            // null parameter value means no filtering on it.
            FilterOption.Create(Resource.String.all, filterStatus);
            FilterOption.Create(Resource.String.title_filter_only_overdue, StatusEnum.OVERDUE, filterStatus);
            FilterOption.Create(Resource.String.title_filter_only_pending, StatusEnum.PENDING, filterStatus);

            filterBillingType = FilterItem.Create(Context, Resource.String.title_installments_icon, "billingType", this);
            FilterOption.Create(Resource.String.all, filterBillingType);
            FilterOption.Create(Resource.String.credit_card, BillingTypeEnum.CREDIT_CARD, filterBillingType);
            FilterOption.Create(Resource.String.ticket, BillingTypeEnum.BOLETO, filterBillingType);
            FilterOption.Create(Resource.String.pix, BillingTypeEnum.PIX, filterBillingType);

            filterPostalServiceStatus = FilterItem.Create(Context, Resource.String.title_filter_postal_service, "postalService", this);
            FilterOption.Create(Resource.String.all, filterPostalServiceStatus);
            FilterOption.Create(Resource.String.title_send, true, filterPostalServiceStatus);
            FilterOption.Create(Resource.String.title_not_send, false, filterPostalServiceStatus);

            filterGroup = FilterItem.Create(Context, Resource.String.title_filter_group, "customerAccountGroup", this);
            // Only the placeholder exists here; real groups are appended later by AddGroupItem.
            FilterOption.Create(Resource.String.all_groups, filterGroup);

            filterPeriodStart = FilterItem.Create(Context, Resource.String.title_filter_date_start, "startExpirationDay", this);
            FilterOption.Create(Resource.String.title_filter_add_date, filterPeriodStart);

            filterPeriodEnd = FilterItem.Create(Context, Resource.String.title_filter_date_end, "endExpirationDay", this);
            FilterOption.Create(Resource.String.title_filter_add_date, filterPeriodEnd);

            // Days 1 to 31 are added to both period rows, each showing its number and holding it
            // as an int value.
            for (int i = 1; i <= 31; i++)
            {
                FilterOption.Create(i.ToString(), i, filterPeriodStart);
                FilterOption.Create(i.ToString(), i, filterPeriodEnd);
            }

            OnCreate(filterStatus, filterBillingType, filterPostalServiceStatus, filterGroup, filterPeriodStart, filterPeriodEnd);
        }

        public bool FilterGroupItemsAlreadyAdded()
        {
            // More than one option means real groups have been added after the placeholder.
            return filterGroup.GetOptions().Count > 1;
        }

        public void AddGroupItem(string name, string value)
        {
            FilterOption.Create(name, value, filterGroup);
        }

        public override void OnOptionSelected(FilterOption option)
        {
            // When the group row holds only its placeholder, a toast is shown and the sheet is
            // neither updated nor closed. base.OnOptionSelected still runs in both branches.
            if (option.Item == filterGroup && filterGroup.GetOptions().Count == 1)
            {
                CustomToast.Create(Resource.String.title_not_has_any_group);
            }
            else
            {
                option.Select();
                FilterOptionsActivity.CloseActivity();
            }

            base.OnOptionSelected(option);
        }
    }
}
