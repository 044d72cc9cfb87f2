/*
 * Shows a searchable bank list in the shared cross-select screen and passes the tapped bank to the
 * caller's callback. Each search change reloads the adapter from BankService. An empty query
 * restores the full list.
 */
using Android.App;
using Garmero.Core;
using Garmero.Droid.Components.Pagination.RecyclerViews;
using Garmero.Droid.Components.Pickers;
using System;
using System.Linq;

namespace Garmero.Droid
{
    [Activity(Theme = "@style/Theme.AppCompat.Translucent")]
    public class ExternalOnboardingBankSelectActivity : CrossSelectActivity<BankModel>
    {
        protected override string NotFoundText => "Nenhum banco encontrado.";


        protected override void OnInitialize()
        {
            base.OnInitialize();

            mOnSearchChanged = (searchText) =>
            {
                if (searchText.IsNullOrEmpty())
                    mAdapter.SetData(BankService.GetBanks());
                else
                    mAdapter.SetData(BankService.GetBanks().FindAll(bank => bank.CodeWithName.Contains(searchText)));
            };
        }

        protected override GarmeroRecyclerViewAdapter<BankModel> GetAdapter()
        {
            return new ExternalOnboardingBankSelectAdapter();
        }

        public static void Start(Action<BankModel> onItemClicked)
        {
            // The trailing true goes to the base Start unchanged.
            Start<ExternalOnboardingBankSelectActivity>("Selecione um Banco", onItemClicked, true);
        }
    }
}
