/*
 * Builds the campaign list filter from two items, a status item keyed "active" and an
 * include-deleted item keyed "includeDeleted", and registers both through OnCreate. Choosing an
 * option runs the base handling, then marks the option selected and closes the filter options
 * screen.
 */
using Garmero.Core.Extensions;
using System.Collections.Generic;
using System.Linq;

namespace Garmero.Droid.Views.PaymentCampaign.List.Adapters
{
	public class PaymentCampaignListFilterAdapter : FilterAdapter
	{
		public PaymentCampaignListFilterAdapter(GarmeroFilter garmeroFilter) : base(garmeroFilter)
		{
			var statusItem = FilterItem.Create(
				Context,
				Resource.String.title_activity_payment_campaign_list_filter_status,
				"active",
				this);

			// The clear option is created with no value, ahead of the true and false status
			// options.
			FilterOption.Create(Resource.String.clear_filters, statusItem);

			FilterOption.Create(Resource.String.associate_filter_status_active, true, statusItem);
			FilterOption.Create(Resource.String.paymentCampaign_filterStatus_deactivated, false, statusItem);

			var typeItem = FilterItem.Create(
				Context,
				Resource.String.include_deleted,
				"includeDeleted");

			OnCreate(new FilterItem[] { statusItem, typeItem });
		}

		public override void OnOptionSelected(FilterOption option)
		{
			base.OnOptionSelected(option);

			// Selection is applied after the base handling, and the options screen closes as soon
			// as a choice is made.
			option.Select();
			FilterOptionsActivity.CloseActivity();
		}
	}
}
