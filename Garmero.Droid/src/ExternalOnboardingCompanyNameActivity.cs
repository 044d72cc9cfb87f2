/*
 * Picker listing the company names returned by the revenue service lookup. The adapter reads the
 * shared onboarding data when it is created, and the tapped name reaches the caller through
 * onItemClicked.
 */
using System;
using Android.App;
using Garmero.Core;
using Garmero.Droid.Components.Pagination.RecyclerViews;
using Garmero.Droid.Components.Pickers;

namespace Garmero.Droid
{
    [Activity(Theme = "@style/Theme.AppCompat.Translucent")]
    public class ExternalOnboardingCompanyNameActivity : CrossSelectActivity<String>
    {
        protected override GarmeroRecyclerViewAdapter<String> GetAdapter()
        {
            return new ExternalOnboardingCompanyNameSelectAdapter();
        }

        public static void Start(Action<string> onItemClicked)
        {
            Start<ExternalOnboardingCompanyNameActivity>(onItemClicked: onItemClicked);
        }
    }

    public class ExternalOnboardingCompanyNameSelectAdapter : GarmeroRecyclerViewAdapter<String>
    {
        public ExternalOnboardingCompanyNameSelectAdapter()
        {
            // Requires RevenueService to be non-null; the company step only opens this picker in
            // that case.
            SetData(SharedExternalOnboarding.Data.RevenueService.CompanyNames);
        }

        public override void Bind(global::Android.Views.View view, string companyName)
        {
            TextViewUtils.SetTextViewText(view, Resource.Id.title_text, companyName);
        }

        public override int GetLayoutResource(int viewType)
        {
            return Resource.Layout.filter_bottom_sheet_dialog_item;
        }
    }
}
