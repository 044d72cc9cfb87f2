/*
 * Builds the tabs of a fragment state pager for the money screen: extract and transfer are always
 * added, bill payment only when enabled in shared user config, and the card tab only when the card
 * config is not disabled.
 */
using Garmero.Core;
using Garmero.Droid.Views.MyMoney.Extract.Fragments;
using AndroidX.Fragment.App;
using System;

namespace Garmero.Droid
{
    public class MyMoneyAdapter : BaseFragmentStatePagerAdapter
    {
        public MyMoneyAdapter(FragmentManager p0) : base(p0)
        {
            AddFragment(new ExtractFragment(), Resource.String.my_money_tab_extract);
            AddFragment(new TransferFragment(), Resource.String.my_money_tab_transfer);

            if (SharedUserConfig.BillPaymentEnabled)
                AddFragment(new BillFragment(), Resource.String.my_money_tab_bill_payment);

            if (!UserSharedSettings.AccountConfig.GarmeroCardConfig.GarmeroCardDisabled)
                AddFragment(new GarmeroCardFragment(), Resource.String.garmero_card_title);
        }
    }
}
