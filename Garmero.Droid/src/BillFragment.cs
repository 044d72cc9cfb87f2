/*
 * Lists the user's bills page by page and starts the three ways of adding a bill: camera scan,
 * typed code or uploaded file. RetrieveFields appends the next page, using the current child count
 * as the offset. It also reads the balance, disabling errors and invoice info from the response's
 * extra data, and OnItemClick later uses these to gate the add buttons. Scanning starts with
 * GoogleBarCodeReaderActivity and can fall back to a ZXing scanner; each path ends in
 * BillScannerActivity.Start. A deletion or an update notification clears the list and reloads it
 * from offset zero.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using Garmero.Core;
using Garmero.Core.Managers;
using Garmero.Core.Models;
using Garmero.Droid.Managers;
using Garmero.Droid.Managers.Medias;
using Google.Android.Material.TextField;
using static Android.Views.View;
using Garmero.Droid.Utils.Views;

namespace Garmero.Droid
{
    public class BillFragment : BaseTabFragment, IOnItemClickListener<MyMoneyButton>, IOnItemClickListener<BillPopupObject>
    {
        private LinearLayout billListView;
        private BarcodeReaderView barcodeView;
        private ZXing.Mobile.MobileBarcodeScanner scanner;
        private MyMoneyButton scanButton;
        private MyMoneyButton writeButton;
        private MyMoneyButton uploadButton;
        private TextView warningMessageText;
        private Card billCard;
        private ZXing.Result result;
        private BillItem currentItem;
        private ScrollView scrollView;
        private GarmeroLoadingLayout loadingLayout;
        private GarmeroSkeletonView skeletonView;
        /// <summary>
        /// Set while a scroll-triggered load is being posted. RetrieveFields itself checks loading
        /// instead.
        /// </summary>
        private bool loadingScroll;
        private decimal balance;
        /// <summary>
        /// True while a page request is running and until the delayed reset fires, so overlapping
        /// triggers return early from RetrieveFields.
        /// </summary>
        private bool loading;
        /// <summary>
        /// Disabling errors from the last page. Any non-null value blocks the add buttons in
        /// OnItemClick, even one without a message.
        /// </summary>
        private ErrorsModel disableReasons;
        /// <summary>
        /// Set from each page's HasMore. Once it is false, RetrieveFields does nothing until
        /// ResetAndRetriveFields sets it back to true.
        /// </summary>
        private bool hasMore = true;

        protected override int LayoutResource => Resource.Layout.Fragment_Bill;

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            billListView = view.FindViewById<LinearLayout>(Resource.Id.billListView);
            billCard = view.FindViewById<Card>(Resource.Id.billCard);

            writeButton = view.FindViewById<MyMoneyButton>(Resource.Id.writeButton);
            scanButton = view.FindViewById<MyMoneyButton>(Resource.Id.scanButton);
            uploadButton = view.FindViewById<MyMoneyButton>(Resource.Id.uploadButton);
            warningMessageText = view.FindViewById<TextView>(Resource.Id.warningMessageText);

            scrollView = view.FindViewById<ScrollView>(Resource.Id.scrollView);
            skeletonView = view.FindViewById<GarmeroSkeletonView>(Resource.Id.skeletonView);

            loadingLayout = view.FindViewById<GarmeroLoadingLayout>(Resource.Id.loadingLayout);
            // A retry after a failed load requests the same page again, because a failure appends
            // no items.
            loadingLayout.OnTryAgainAction += async () => await RetrieveFields();

            scanButton.SetOnClick(this);
            writeButton.SetOnClick(this);
            uploadButton.SetOnClick(this);

            // Loads the next page when the reported remaining count is five or fewer. The request
            // is posted to the main thread without waiting, and the loading flag in RetrieveFields
            // stops repeats.
            scrollView.OnRemainingChildrenChanged(billListView, (remainingChildren) =>
            {
                if (remainingChildren <= 5 && !loadingScroll)
                {
                    loadingScroll = true;

                    _ = Xamarin.Essentials.MainThread.InvokeOnMainThreadAsync(async () => await RetrieveFields());

                    loadingScroll = false;
                }
            });

            // Loads the first page on the UI thread once the views are bound.
            BaseActivity.RunOnUiThread(async () => await RetrieveFields());

            return view;
        }

        /// <summary>
        /// Appends one page of bills. It returns early when no more pages exist, when the fragment
        /// is not added, or when a load is already running.
        /// </summary>
        public async Task RetrieveFields()
        {
            if (!hasMore || !IsAdded || loading)
                return;

            loading = true;

            // The offset is the number of items already shown. For example, after 20 items the
            // next request starts at 20, with Global.pageSize as the page length.
            var index = billListView.ChildCount;

            billCard.SetNotFoundVisible(false);
            var billListResponse = await ApiBillActions.List(index, Global.pageSize);
            var billListModel = (ObjectListModel<BillModel>)billListResponse.ResponseList;

            if (loadingLayout.GetRequestResponse(billListResponse))
            {
                if (IsAdded)
                {
                    // count is the total after this page. For example, 10 shown plus 5 received
                    // gives 15, so the item whose GetIndex() is 14 is marked as the last item.
                    var count = billListView.ChildCount + billListModel.Data.Count;

                    foreach (var data in billListModel.Data)
                    {
                        var item = new BillItem(Context, data, this, (selectedItem) => currentItem = selectedItem);
                        billListView.AddView(item);

                        // When a new item's GetIndex() exceeds 1, the child at GetIndex() - 1 is
                        // marked as a middle item. This also covers the last item of the previous
                        // page.
                        if (item.GetIndex() > 1) 
                            ((BillItem)billListView.GetChildAt(item.GetIndex() - 1)).SetMiddleItem();

                        if (item.GetIndex() == count - 1)
                            item.SetLastItem();
                    }

                    // The not-found state appears only when the list is still empty after this
                    // page.
                    billCard.SetNotFoundVisible(count == 0);

                    var extraData = billListModel.ExtraData;

                    disableReasons = extraData.ExtractObject<ErrorsModel>();
                    var invoiceInfo = extraData.ExtractObject<CustomerInvoiceInfoModel>();
                    balance = extraData.ExtractAttribute<decimal>("balance");

                    // Invoice info takes priority: it shows the fee warning and enables adding
                    // even when disabling errors came too. Without it, an error message disables
                    // the buttons. With neither, the warning is hidden.
                    if (invoiceInfo.IsNotNull())
                    {
                        // More than one upcoming fee-free invoice picks the several-weeks text, so
                        // 3 selects it while 1 selects the this-week text.
                        var extraInvoiceString = invoiceInfo.NextInvoiceWithFeeNotCharged > 1
                            ? Resource.String.next_invoice_will_charged_on_billing_for_several_weeks
                            : Resource.String.next_invoice_will_charged_on_billing_this_week;

                        warningMessageText.SetParentVisible(true);
                        warningMessageText.Text = AndroidString.Format(extraInvoiceString, invoiceInfo.NextInvoiceWithFeeNotCharged, ValueFormat.FormatWithCurrencySymbol(invoiceInfo.InvoiceFeeForecastForNextWeeks));

                        SetBillEnabled(true);
                    }
                    else if (disableReasons?.ErrorMessage != null)
                    {
                        warningMessageText.SetParentVisible(true);
                        warningMessageText.Text = disableReasons.ErrorMessage;

                        SetBillEnabled(false);
                    }
                    else
                    {
                        warningMessageText.SetParentVisible(false);

                        SetBillEnabled(true);
                    }

                    hasMore = billListModel.HasMore;
                }
            }
            else if (!loadingLayout.HasNetworkProblem)
            {
                CustomToast.Create(billListResponse.ErrorMessage);
            }

            skeletonView.FinishLoading();

            // loading is cleared through ActionUtils.RunAfter with 500 rather than at once.
            // Triggers that arrive before that callback runs still return early.
            ActionUtils.RunAfter(() => loading = false, 500);
        }

        /// <summary>
        /// Opens the Google barcode reader, whose result comes back to OnActivityResult. Any
        /// exception is reported with the activity and application as context.
        /// </summary>
        private void ScanBoleto()
        {
            try
            {
                GoogleBarCodeReaderActivity.Start(BaseActivity);
            }
            catch (System.Exception exception)
            {
                MobileAlertManager.Alert(exception, nameof(BillFragment) + "." + nameof(ScanBoleto), MobileAlertManager.ValidateParameters(new object[]
                {
                    BaseActivity,
                    BaseActivity?.Application
                }));
            }
        }

        /// <summary>
        /// Every add path ends here. It passes a scanned or picked code, or null for manual entry,
        /// and hands over ScanBoleto as the scan action.
        /// </summary>
        private async Task StartBillScannerActivity(string result = null)
        {
            await BillScannerActivity.Start(result, ScanBoleto);
        }

        public override void OnDestroyView()
        {
            // Releases the ZXing scanner that OpenZXingScanner may have initialized with the same
            // application.
            ZXing.Mobile.MobileBarcodeScanner.Uninitialize(BaseActivity.Application);

            base.OnDestroyView();
        }

        public override bool OnBackPressed()
        {
            // Returns false only when an open popup was hidden. With no current item, or when
            // nothing was hidden, it returns true.
            return currentItem?.HidePopup() != true;
        }

        public override async void OnUpdateNecessary(Intent data)
        {
            await ResetAndRetriveFields();

            base.OnUpdateNecessary(data);
        }

        /// <summary>
        /// Clears the list and restores hasMore, so RetrieveFields starts again at offset zero
        /// behind the skeleton view.
        /// </summary>
        private async Task ResetAndRetriveFields()
        {
            skeletonView.StartLoading();
            billListView.RemoveAllViews();

            hasMore = true;

            await RetrieveFields();
        }

        public async void OnItemClick(View view, MyMoneyButton item)
        {
            // Convert.ToInt32 rounds a decimal to the nearest integer, with ties going to the even
            // number. A balance of 0.40 or 0.50 therefore counts as zero and blocks adding, while
            // 0.60 does not.
            if (System.Convert.ToInt32(balance) == 0)
            {
                CustomToast.Create(Resource.String.necessary_balance, ToastLength.Long);

                return;
            }

            // Checked after the balance, so the balance toast is shown when both conditions apply.
            if (disableReasons.IsNotNull())
            {
                CustomToast.Create(disableReasons.ErrorMessage);

                return;
            }

            if (item == scanButton)
                ScanBoleto();

            if (item == writeButton)
                await StartBillScannerActivity();

            if (item == uploadButton)
            {
                // A null result means no code came from the file, and nothing is started.
                var (result, hasFilePicked) = await MediaPickerManager.PickFile(Context, ActionPermission.UPLOAD_BOLETO);

                if (result != null)
                    await StartBillScannerActivity(result);
            }
        }

        public void SetBillEnabled(bool enabled)
        {
            scanButton.SetEnabled(enabled);
            writeButton.SetEnabled(enabled);
            uploadButton.SetEnabled(enabled);
        }

        public override async void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);

            if (requestCode == GoogleBarCodeReaderActivity.REQUEST_CODE && resultCode == Result.Ok)
            {
                var progressDialog = GarmeroProgressDialog.Create(this);
                // The reader sets this extra to ask for the ZXing scanner instead of itself.
                var cameraUnavailable = data.GetBooleanExtra(GoogleBarCodeReaderActivity.USE_ZXING, false);

                if (cameraUnavailable)
                {
                    OpenZXingScanner();
                    progressDialog.Dismiss();
                }
                else
                {
                    var barcodeValue = data.GetStringExtra(GoogleBarCodeReaderActivity.BARCODE_VALUE);
                    // The progress dialog created above is dismissed whether or not a value was read.
                    if (!string.IsNullOrEmpty(barcodeValue))
                    {
                        await StartBillScannerActivity(barcodeValue);
                    }
                    progressDialog.Dismiss();
                }
            }
        }

        private void OpenZXingScanner()
        {
            // All of the work runs in the permission callback. ZXing is initialized, a custom
            // overlay offers close, manual entry and file pick, and the scan is awaited until it
            // returns.
            PermissionActivity.Create(ActionPermission.SCAN_BOLETO, AppPermission.CAMERA, async (hasPermission) =>
            {
                ZXing.Mobile.MobileBarcodeScanner.Initialize(BaseActivity.Application);

                scanner = new ZXing.Mobile.MobileBarcodeScanner();
                {
                    scanner.UseCustomOverlay = true;
                };
                barcodeView = new BarcodeReaderView(BaseActivity, scanner);
                barcodeView.OnCloseAction = () => scanner.Cancel();
                barcodeView.OnWriteCodeClick = async () =>
                {
                    scanner.Cancel();
                    await StartBillScannerActivity();
                };
                // Picking a file cancels the scan. A code read from the file goes to the scanner
                // activity, while a picked file without a code goes back to the Google reader.
                // When nothing is picked, the scan keeps running.
                barcodeView.OnPickFile = async () =>
                {
                    var (result, hasFilePicked) = await MediaPickerManager.PickFile(Context, ActionPermission.UPLOAD_BOLETO);

                    if (hasFilePicked)
                    {
                        scanner.Cancel();
                        if (result != null)
                            await StartBillScannerActivity(result);
                        else
                            ScanBoleto();
                    }
                };
                scanner.CustomOverlay = barcodeView;

                // The overlay's thread runs while the scan is awaited and is stopped after any
                // result has been handled.
                barcodeView.StartThread();

                result = await scanner.Scan();

                if (result != null)
                    await StartBillScannerActivity(result.Text);

                barcodeView.StopThread();
            });
        }

        public void OnItemClick(View view, BillPopupObject billObject)
        {
            var billItem = billObject.BillItem;
            var bill = billObject.Bill;
            // ItemName is parsed into a BillActionsEnum and compared with each action in turn. The
            // popup is hidden after whichever action ran.
            var billActionEnum = billObject.ItemName.GetEnum<BillActionsEnum>();

            // Viewing passes the whole model, so BillDetailActivity shows it without a request.
            if (billActionEnum == BillActionsEnum.VIEW)
                ActivityUtils.StartActivityForResult(typeof(BillDetailActivity), BundleUtils.CreateModel(billObject.Bill));
            if (billActionEnum == BillActionsEnum.VIEW_RECEIPT)
            {
                var bundle = new Bundle();
                bundle.PutString("url", billObject.Bill.TransactionReceiptUrl);

                ActivityUtils.StartActivityForResult(typeof(WebViewActivity), bundle);
            }
            if (billActionEnum == BillActionsEnum.SHARE_RECEIPT)
            {
                // The description is wrapped for the message, so Rent becomes " (Rent)", while an
                // empty description adds nothing.
                var description = string.IsNullOrEmpty(bill.Description) ? "" : " (" + bill.Description + ")";
                var body = AndroidString.Format(Resource.String.notification_share_bill, description, ValueFormat.FormatWithCurrencySymbol(bill.Value), bill.TransactionReceiptUrl);

                ActivityUtils.StartActivity(ShareIntent.Create(AndroidString.Get(Resource.String.body_confirmation), body));
            }
            if (billActionEnum == BillActionsEnum.DELETE)
            {
                var dialog = MaterialDialogManager.Create(Context, Resource.String.message_cancel_user_invoice, Resource.String.body_cancel_user_invoice);

                // After removal the list is reloaded whatever the outcome, so the list reflects
                // the server's state either way.
                dialog.SetPositiveButton(AndroidString.Get(Resource.String.delete), async (sender, e) => await BillHelper.Remove(BaseActivity, bill, async (isDeleted) => await ResetAndRetriveFields()));
                dialog.SetNegativeButton(AndroidString.Get(Resource.String.atention_cancel));
            }

            billItem.HidePopup();
        }
    }
}
