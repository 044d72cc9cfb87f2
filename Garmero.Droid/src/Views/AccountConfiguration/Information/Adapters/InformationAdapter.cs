/*
 * Builds a fragment pager with two pages in a fixed order: commercial information first, then bank
 * account information. Each page is registered with its title string resource through the base
 * adapter's AddFragment.
 */
using Android.Content;
using AndroidX.Fragment.App;
using Garmero.Core;
using Garmero.Droid.Views.AccountConfiguration.Information.BankAccount.Fragments;
using Garmero.Droid.Views.AccountConfiguration.Information.Commercial.Fragments;

namespace Garmero.Droid.Views.AccountConfiguration.Information.Adapters
{
    public class InformationAdapter : BaseFragmentStatePagerAdapter
    {
        public InformationAdapter(FragmentManager p0) : base(p0)
        {
            AddFragment(new InformationCommercialFragment(), Resource.String.commercial_info_title);
            AddFragment(new InformationBankAccountFragment(), Resource.String.contaBancaria);
        }
    }
}
