/*
 * A paged list of the user's transfers plus two buttons that start a transfer. RetrieveFields
 * requests the next page starting after the rows already shown and appends an item per transfer.
 * It reads a warning and the balance from the response's extra data and enables or disables the
 * buttons. The inLoading and hasMore flags stop overlapping or needless requests.
 * OnUpdateNecessary clears the list and paging state to reload from the start. Button taps are
 * blocked while the stored balance converts to zero.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using Garmero.Core;
using Garmero.Droid.Components.SnackBar;
using Garmero.Droid.Utils.Views;
using Xamarin.Essentials;

namespace Garmero.Droid
{
    public class TransferFragment : BaseTabFragment, IOnItemClickListener<MyMoneyButton>
    {
        private LinearLayout listView;
        private TextView warningMessageText;
        private Card cardTransfers;
        private ScrollView scrollView;
        private MyMoneyButton newAccountButton;
        private MyMoneyButton existsAccountButton;
        private GarmeroLoadingLayout loadingLayout;
        private GarmeroSkeletonView skeletonView;
        /// <summary>
        /// True while a page request is in flight; it guards against overlapping loads.
        /// </summary>
        private bool inLoading;
        private decimal balance;
        /// <summary>
        /// Taken from the last response's HasMore. Once false, no further pages are requested until
        /// OnUpdateNecessary resets it.
        /// </summary>
        private bool hasMore = true;

        protected override int LayoutResource => Resource.Layout.fragment_transfers;

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            listView = view.FindViewById<LinearLayout>(Resource.Id.listView);
            warningMessageText = view.FindViewById<TextView>(Resource.Id.warningMessageText);
            cardTransfers = view.FindViewById<Card>(Resource.Id.cardTransfers);
            scrollView = view.FindViewById<ScrollView>(Resource.Id.scrollView);
            skeletonView = view.FindViewById<GarmeroSkeletonView>(Resource.Id.skeletonView);
            existsAccountButton = view.FindViewById<MyMoneyButton>(Resource.Id.existsAccountButton);
            newAccountButton = view.FindViewById<MyMoneyButton>(Resource.Id.newAccountButton);
            existsAccountButton.SetOnClick(this);
            newAccountButton.SetOnClick(this);

            // Asks for the next page when the helper reports five or fewer remaining children and
            // no load is running.
            ListUtils.OnRemainingChildrenChanged(scrollView, listView, remainingChildren =>
            {
                if (remainingChildren <= 5 && !inLoading)
                {
                    MainThread.InvokeOnMainThreadAsync(RetrieveFields);
                }
            });

            newAccountButton.SetVisible(SharedUserConfig.MultipleBankAccountsEnabled);

            loadingLayout = view.FindViewById<GarmeroLoadingLayout>(Resource.Id.loadingLayout);
            loadingLayout.OnTryAgainAction = async () => await RetrieveFields();

            // Starts the first page load on the UI thread.
            Activity.RunOnUiThread(async () => await RetrieveFields());

            return view;
        }

        public async Task RetrieveFields()
        {
            // Skips when every page is loaded, a load is running, or the fragment is not attached.
            if (!hasMore || inLoading || !IsAdded)
            {
                return;
            }

            // The offset is the number of rows already shown. For example, with 20 rows the
            // request starts at 20 and asks for Global.pageSize more.
            int listId = listView?.ChildCount ?? 0;
            inLoading = true;
            ApiGenericRequest apiGenericResult = await ApiTransferActions.List(listId, Global.pageSize);

            if (loadingLayout.GetRequestResponse(apiGenericResult))
            {
                // Checked again after the await, because the fragment may have been detached while
                // the request ran.
                if (IsAdded)
                {
                    ObjectListModel<TransferModel> transferModels = (ObjectListModel<TransferModel>)apiGenericResult.ResponseList;
                    hasMore = transferModels.HasMore;

                    List<dynamic> extraData = transferModels.ExtraData;
                    ErrorsModel errorsModel = ObjectUtils.ExtractObject<ErrorsModel>(extraData);
                    bool isAwaitingAuthorization = ObjectUtils.ExtractAttribute<bool>(extraData, "awaitingCriticalActionAuthorization");
                    CustomerInvoiceInfoModel customerInvoiceInfo = ObjectUtils.ExtractObject<CustomerInvoiceInfoModel>(extraData);
                    balance = ObjectUtils.ExtractAttribute<decimal>(extraData, "balance");

                    // Total rows after this page. For example, 20 shown plus 10 received gives 30,
                    // so the item at index 29 is marked last.
                    int newListId = listView.ChildCount + transferModels.Data.Count;

                    // Invoice info takes priority over an error message. It shows the
                    // fee-not-charged notice, with plural wording when the count exceeds 1, and
                    // keeps transfers enabled. An error message instead disables them.
                    if (customerInvoiceInfo.IsNotNull())
                    {
                        int stringId = customerInvoiceInfo.NextInvoiceWithFeeNotCharged > 1 ?
                            Resource.String.transfer_not_charged_with_details_plural :
                            Resource.String.transfer_not_charged_with_details;

                        warningMessageText.SetParentVisible(true);
                        warningMessageText.Text = AndroidString.Format(stringId, customerInvoiceInfo.NextInvoiceWithFeeNotCharged, ValueFormat.FormatWithCurrencySymbol(customerInvoiceInfo.InvoiceFeeForecastForNextWeeks, false));
                        SetTransferEnabled(true);
                    }
                    else if (errorsModel?.ErrorMessage != null)
                    {
                        warningMessageText.SetParentVisible(true);
                        warningMessageText.Text = errorsModel.ErrorMessage;
                        SetTransferEnabled(false);
                    }
                    else
                    {
                        warningMessageText.SetParentVisible(false);
                        SetTransferEnabled(true);
                    }

                    foreach (TransferModel transferModel in transferModels.Data)
                    {
                        TransferItem transferItem = new TransferItem(Context, transferModel);
                        listView.AddView(transferItem);

                        // From index 2 up, each new item turns its predecessor into a middle item.
                        // This includes the previous page's last row when a new page is appended.
                        if (transferItem.GetIndex() > 1)
                        {
                            ((TransferItem)listView.GetChildAt(transferItem.GetIndex() - 1)).SetMiddleItem();
                        }

                        if (transferItem.GetIndex() == newListId - 1)
                        {
                            transferItem.SetLastItem();
                        }
                    }

                    // The not-found state shows only when there are no rows at all.
                    cardTransfers.SetNotFoundVisible(newListId == 0);
                }
            }
            else if (!loadingLayout.HasNetworkProblem)
            {
                // Network problems are left to the loading layout; other failures show the API
                // message.
                CustomToast.Create(apiGenericResult.ErrorMessage, ToastLength.Long);
            }

            // Runs after both outcomes so a later scroll can trigger the next load.
            skeletonView.FinishLoading();
            inLoading = false;
        }

        /// <summary>
        /// Resets the paging flags, clears the rows and shows the skeleton, so RetrieveFields
        /// starts again from offset 0.
        /// </summary>
        public override async void OnUpdateNecessary()
        {
            hasMore = true;
            inLoading = false;
            listView.RemoveAllViews();
            skeletonView.StartLoading();
            await RetrieveFields();

            base.OnUpdateNecessary();
        }

        public async void OnItemClick(View view, MyMoneyButton item)
        {
            view.Clickable = false;

            // Convert.ToInt32 rounds half to even. So a balance of 0.4 or 0.5 counts as zero and
            // blocks the tap, while 0.75 becomes 1 and is allowed.
            if (Convert.ToInt32(balance) == 0)
            {
                CustomToast.Create(Resource.String.no_balance_for_transfer, ToastLength.Long);
                view.Clickable = true;
                return;
            }

            // The new-account button switches the host to page 1 of the transfer section. The
            // existing-account button opens TransferRequestActivity.
            if (item == newAccountButton)
            {
                HostActivity.ChangeFragment(SideBarTabId.TRANSFER, 1);
            }
            else if (item == existsAccountButton)
            {
                TransferRequestActivity.Start(Activity);
            }

            // Clicks are re-enabled after a delay of 500, which limits repeated taps.
            view.EnableClickableAfter(500);
        }

        /// <summary>
        /// Applies the same enabled state to both transfer buttons.
        /// </summary>
        public void SetTransferEnabled(bool enabled)
        {
            existsAccountButton.SetEnabled(enabled);
            newAccountButton.SetEnabled(enabled);
        }
    }
}
