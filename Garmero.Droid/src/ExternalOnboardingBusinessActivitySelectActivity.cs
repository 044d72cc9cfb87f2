/*
 * Translucent picker screen for choosing a business activity. It plugs the business-activity
 * adapter into the generic CrossSelectActivity. Start launches it and passes the callback that
 * runs with the clicked item.
 */
using System;
using Android.App;
using Garmero.Core;
using Garmero.Droid.Components.Pickers;
using Garmero.Droid.Components.Pagination.RecyclerViews;

namespace Garmero.Droid
{
    [Activity( Theme = "@style/Theme.AppCompat.Translucent" )]
    public class ExternalOnboardingBusinessActivitySelectActivity : CrossSelectActivity<BusinessActivityModel>
    {
        protected override GarmeroRecyclerViewAdapter<BusinessActivityModel> GetAdapter()
        {
            return new ExternalOnboardingBusinessActivitySelectAdapter();
        }

        public static void Start( Action<BusinessActivityModel> onItemClicked )
        {
            CrossSelectActivity<BusinessActivityModel>.Start<ExternalOnboardingBusinessActivitySelectActivity>( onItemClicked: onItemClicked );
        }
    }
}
