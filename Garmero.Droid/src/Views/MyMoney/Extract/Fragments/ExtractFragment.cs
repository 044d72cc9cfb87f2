/*
 * Fetches the first page of financial transactions from the statement API and renders each one as
 * a vertical row of plain TextViews inside a LinearLayout. A fetch runs when the view is created
 * and again whenever the tab base signals an update, and a busy flag drops any fetch that starts
 * while one is still running. Other code reaches the live fragment through the static Instance and
 * pushes the card balance in with SetAccountBalanceValue. The balance label starts hidden and
 * appears only after that call.
 */
using System.Collections.Generic;
using Android.OS;
using Android.Views;
using Android.Widget;
using Garmero.Core;
using Garmero.Core.Models.FinancialTransaction;
using Garmero.Droid.Components.SnackBar;
using Garmero.Droid.Utils.Views;
using Garmero.Droid.Views.MyMoney.Extract.Adapters;

namespace Garmero.Droid.Views.MyMoney.Extract.Fragments
{
    /// <summary>
    /// Statement tab of "my money": the account's latest financial transactions (date,
    /// description and value coloured by type), and the card account balance when the card tab
    /// reports it. Instance is the statement tab currently alive, if any.
    /// </summary>
    public class ExtractFragment : BaseTabFragment
    {
        /// <summary>
        /// Set in OnCreate and cleared in OnDestroy only if it still points to this fragment, so a
        /// newer fragment created before an older one is destroyed keeps its reference.
        /// </summary>
        public static ExtractFragment Instance { get; private set; }

        private readonly ExtractItemTypeAdapter mItemTypeAdapter = new ExtractItemTypeAdapter();

        private LinearLayout mExtractList;
        private TextView mNotFoundText;
        private TextView mBalanceText;
        /// <summary>
        /// True from the start of Fetch until the API call returns. A Fetch in between returns at
        /// once and is not queued, so an update signalled during a load is not applied.
        /// </summary>
        private bool mIsBusy;

        protected override int LayoutResource => Resource.Layout.extract_fragment;

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            Instance = this;
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            mExtractList = FindViewById<LinearLayout>(Resource.Id.listExtract);
            mNotFoundText = FindViewById<TextView>(Resource.Id.notFoundExtractText);
            mBalanceText = FindViewById<TextView>(Resource.Id.cardBalanceText);

            // Stays hidden until SetAccountBalanceValue runs, so a recreated view hides a balance
            // it showed before.
            ViewVisibilityUtils.SetVisible(mBalanceText, false);

            Fetch();
        }

        public override void OnUpdateNecessary()
        {
            base.OnUpdateNecessary();
            Fetch();
        }

        public override void OnDestroy()
        {
            if (Instance == this)
            {
                Instance = null;
            }

            base.OnDestroy();
        }

        /// <summary>
        /// When the view does not exist yet, the balance is dropped rather than stored, so a call
        /// before OnViewCreated shows nothing.
        /// </summary>
        public void SetAccountBalanceValue(decimal balance)
        {
            if (mBalanceText == null)
            {
                return;
            }

            mBalanceText.Text = ValueFormat.FormatWithCurrencySymbol(balance);
            ViewVisibilityUtils.SetVisible(mBalanceText, true);
        }

        private void Fetch()
        {
            if (mIsBusy)
            {
                return;
            }

            mIsBusy = true;

            GarmeroMainThread.InvokeOnMainThread(async () =>
            {
                // Asks for the first page only: offset 0, Global.pageSize items,
                // ExtractPeriod.NONE, and both string arguments empty.
                var request = await ApiExtractActions.List(ExtractPeriod.NONE, 0, Global.pageSize, string.Empty, string.Empty);
                // Cleared before the IsAdded check, so a fragment that was detached during the
                // request can still fetch again later.
                mIsBusy = false;

                // The fragment may have been detached while the call was awaited. Its Context and
                // views must not be used then.
                if (!IsAdded)
                {
                    return;
                }

                if (request.GetResponse(out ObjectListModel<FinancialTransaction> listModel))
                {
                    // A null Data is treated as an empty list, which clears the rows and shows the
                    // not-found text.
                    FillList(listModel.Data ?? new List<FinancialTransaction>());
                }
                else
                {
                    // On failure only a snackbar is shown, and the rows from the previous load
                    // stay on screen.
                    GarmeroSnackbar.Show(this, request);
                }
            });
        }

        private void FillList(List<FinancialTransaction> transactions)
        {
            // Old rows are removed first so that repeated fetches replace the list instead of
            // appending to it.
            mExtractList.RemoveAllViews();
            ViewVisibilityUtils.SetVisible(mNotFoundText, transactions.Count == 0);

            foreach (var transaction in transactions)
            {
                var row = new LinearLayout(Context) { Orientation = Orientation.Vertical };

                row.AddView(new TextView(Context) { Text = DateFormat.GetDateStringFormatted(transaction.Date, null) });
                row.AddView(new TextView(Context) { Text = transaction.Description });

                var valueText = new TextView(Context) { Text = ValueFormat.FormatWithCurrencySymbol(transaction.Value) };
                // The colour depends only on the transaction type, as resolved by the type
                // adapter.
                valueText.SetTextColor(mItemTypeAdapter.GetColor(transaction.TypeEnum));
                row.AddView(valueText);

                mExtractList.AddView(row);
            }
        }
    }
}
