/*
 * Picker for the company type. When the CNPJ lookup supplied an option list, only those types are
 * offered; otherwise every CompanyType value is listed.
 */
using System;
using Android.App;
using Garmero.Core;
using Garmero.Core.Models.AccountConfiguration.Information.Commercial;
using Garmero.Droid.Components.Pagination.RecyclerViews;
using Garmero.Droid.Components.Pickers;

namespace Garmero.Droid
{
    [Activity(Theme = "@style/Theme.AppCompat.Translucent")]
    public class ExternalOnboardingCompanyTypeSelectActivity : CrossSelectActivity<CompanyType>
    {
        protected override GarmeroRecyclerViewAdapter<CompanyType> GetAdapter()
        {
            return new ExternalOnboardingCompanyTypeSelectAdapter();
        }

        public static void Start(Action<CompanyType> onItemClicked)
        {
            Start<ExternalOnboardingCompanyTypeSelectActivity>(onItemClicked: onItemClicked);
        }
    }

    public class ExternalOnboardingCompanyTypeSelectAdapter : GarmeroRecyclerViewAdapter<CompanyType>
    {
        public ExternalOnboardingCompanyTypeSelectAdapter()
        {
            var serverResult = SharedExternalOnboarding.Data.RevenueService;

	        // A null RevenueService or null option list falls back to the full enum. An empty but
	        // non-null list still takes the first branch.
	        if (serverResult?.CompanyTypeOptions is { } companyTypeOptions)
	        {
		        SetData(EnumUtils.GetEnumFromList<CompanyType>(companyTypeOptions));
		        return;
	        }

	        SetData(EnumUtils.GetListEnum<CompanyType>());
        }

        public override void Bind(global::Android.Views.View view, CompanyType companyType)
        {
            TextViewUtils.SetTextViewText(view, Resource.Id.title_text, companyType.Translate());
        }

        public override int GetLayoutResource(int viewType)
        {
            return Resource.Layout.filter_bottom_sheet_dialog_item;
        }
    }
}
