/*
 * Recycler adapter that lists the shared onboarding business activities whose type matches the
 * product or service type chosen earlier, binding each activity's name into the item's title text
 * view.
 */
using Android.Views;
using Garmero.Core;
using Garmero.Droid;
using Garmero.Droid.Components.Pagination.RecyclerViews;

namespace Garmero.Droid
{
    public class ExternalOnboardingBusinessActivitySelectAdapter : GarmeroRecyclerViewAdapter<BusinessActivityModel>
    {
        public ExternalOnboardingBusinessActivitySelectAdapter()
        {
            // The filter runs once, when the adapter is constructed, so the list reflects the type
            // that was set at that moment.
            SetData(SharedExternalOnboarding.Data.BusinessActivities.FindAll(businesActivity => businesActivity.TypeEnum == SharedExternalOnboarding.Data.BusinessActivityType));
        }

        public override void Bind(View view, BusinessActivityModel businessActivityModel)
        {
            view.SetTextViewText(Resource.Id.itemTitleTextView, businessActivityModel.Name);
        }

        public override int GetLayoutResource(int viewType) => Resource.Layout.item_external_onboarding_business_activity_type;
    }
}
