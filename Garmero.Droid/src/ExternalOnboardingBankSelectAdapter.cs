/*
 * Recycler adapter that lists the banks from BankService, loaded once when it is constructed. Each
 * row shows the bank's CodeWithName in text_name, and every view type uses the same item layout.
 */
using Android.App;
using Android.Views;
using Garmero.Core;
using Garmero.Droid.Components.Pagination.RecyclerViews;

namespace Garmero.Droid
{
    public class ExternalOnboardingBankSelectAdapter : GarmeroRecyclerViewAdapter<BankModel>
    {
        public ExternalOnboardingBankSelectAdapter()
        {
            SetData( BankService.GetBanks() );
        }

        public override void Bind( View view, BankModel bankModel )
        {
            TextViewUtils.SetTextViewText( view, Resource.Id.text_name, bankModel.CodeWithName );
        }

        public override int GetLayoutResource( int viewType )
        {
            return Resource.Layout.view_external_onboarding_bank_select_item;
        }
    }
}
