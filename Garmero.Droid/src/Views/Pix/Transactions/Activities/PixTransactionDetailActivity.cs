/*
 * Shows one Pix transaction in detail. Start fetches it by id behind a full-screen loading
 * indicator and passes the result in the intent. OnCreate reads it back and fills the views,
 * hiding the refusal banner, the refunded value and the receipt buttons when the transaction has
 * nothing for them. A failed fetch shows a snackbar on the calling screen, and this activity is
 * not opened.
 */
using System;
using Android.App;
using Android.Content;
using Android.OS;
using Garmero.Core;
using Garmero.Core.Api.Actions.Pix;
using Garmero.Core.Models.Pix;
using Garmero.Core.Models.Pix.Transactions;
using Garmero.Core.Services;
using Garmero.Droid.Components.CustomViews;
using Garmero.Droid.Components.SnackBar;
using Garmero.Droid.Components.TextViews;
using Garmero.Droid.Utils.Views;
using Garmero.Droid.Views.Pix.QrCode.Activities.Pay;
using Garmero.Droid.Views.Pix.Transactions.Adapters;
using Xamarin.Essentials;
using static Garmero.Core.Models.Pix.Transactions.Enums.TransactionTypeExtensions;

namespace Garmero.Droid.Views.Pix.Transactions.Activities
{
    [Activity()]
    public class PixTransactionDetailActivity : BaseCompatActivity
    {
        public const int REQUEST_CODE = 448;

        protected override int LayoutResource => Resource.Layout.PixTransactionDetailActivity;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            ActivityUtils.OpenFromTheLeft(this);

            SetToolbarTitle(Resource.String.transacao_pix);

            // The model comes from the intent written by Start, which launches this screen only
            // after a successful fetch.
            PixTransactionDTO transaction = IntentUtils.GetModel<PixTransactionDTO>(Intent);

            var refusalBanner = FindViewById<BannerInformationWhiteView>(Resource.Id.refusalBanner);
            // The banner shows only when the server gave a refusal reason, and it appends that
            // reason to the fixed message.
            if (string.IsNullOrEmpty(transaction.RefusalReason))
            {
                ViewVisibilityUtils.SetVisible(refusalBanner, false);
            }
            else
            {
                ViewVisibilityUtils.SetVisible(refusalBanner, true);
                refusalBanner.SetBody($"Encontramos um problema ao efetuar esta transação Pix: {transaction.RefusalReason}");
            }

            // The adapter gets a getter rather than the value, so it reads the status from this
            // transaction each time the status view updates.
            var adapter = new PixTransactionStatusAdapter(() => transaction.StatusEnum);

            var statusView = FindViewById<StatusView>(Resource.Id.statusView);
            statusView.SetStatusAdapter(adapter);
            statusView.UpdateStatus();

            FindViewById<GarmeroDisplayText>(Resource.Id.endToEnd).SetTextOrHide(transaction.EndToEndIdentifier);
            FindViewById<GarmeroDisplayText>(Resource.Id.effectiveDate).Text = DateFormat.GetDateTimeFormatted(transaction.EffectiveDate);

            FindViewById<GarmeroDisplayText>(Resource.Id.transactionOriginDescription).Text = PixService.BuildTransactionOriginDescription(transaction);

            FindViewById<GarmeroDisplayText>(Resource.Id.transactionValue).Text = ValueFormat.FormatWithCurrencySymbol(transaction.Value);

            var refundedValue = FindViewById<GarmeroDisplayText>(Resource.Id.refundedValue);
            // A refunded value of zero or less hides the field. For example, 0 shows nothing,
            // while 12.50 is shown formatted with the currency symbol.
            if (transaction.RefundedValue > 0)
            {
                refundedValue.SetTextOrHide(ValueFormat.FormatWithCurrencySymbol(transaction.RefundedValue));
            }
            else
            {
                ViewVisibilityUtils.SetVisible(refundedValue, false);
            }

            FindViewById<GarmeroDisplayText>(Resource.Id.ispbName).Text = transaction.ExternalAccount.IspbName;

            var accountName = FindViewById<GarmeroDisplayText>(Resource.Id.accountName);
            accountName.Text = transaction.ExternalAccount.Name;

            // For a credit the external party paid this account, so it is labelled as the payer;
            // otherwise it is labelled as the recipient.
            accountName.Hint = transaction.TypeEnum.IsCredit() ? "Pagador" : "Recebedor";

            FindViewById<GarmeroDisplayText>(Resource.Id.cpfCnpj).Text = PixService.MaskExternalCpfCnpjKey(transaction.ExternalAccount.CpfCnpj);

            // A null, empty or blank description shows a fixed placeholder instead.
            FindViewById<GarmeroDisplayText>(Resource.Id.description).Text = string.IsNullOrWhiteSpace(transaction.Description) ? "Nenhuma descrição foi informada." : transaction.Description;

            var shareButton = FindViewById<GarmeroButton>(Resource.Id.shareButton);
            // Both receipt buttons appear only when a receipt URL exists. Sharing sends the URL
            // itself as text, while viewing opens the receipt through WebViewHelper.
            ViewVisibilityUtils.SetVisible(shareButton, !string.IsNullOrWhiteSpace(transaction.TransactionReceiptUrl));
            ViewUtils.SetOnClickListener(shareButton, () => { Xamarin.Essentials.Share.RequestAsync(transaction.TransactionReceiptUrl); });

            var viewSharedReceiptButton = FindViewById<GarmeroButton>(Resource.Id.viewSharedReceiptButton);
            ViewVisibilityUtils.SetVisible(viewSharedReceiptButton, !string.IsNullOrWhiteSpace(transaction.TransactionReceiptUrl));
            ViewUtils.SetOnClickListener(viewSharedReceiptButton, () => { WebViewHelper.OpenTransactionReceipt(this, transaction); });
        }

        public override void OnHomeButtonClick()
        {
            base.OnHomeButtonClick();
            OnBackPressed();
        }

        public override void OnBackPressed()
        {
            base.OnBackPressed();
            ActivityUtils.CloseActivityToRight(this);
        }

        public static void Start(Activity activity, string transactionId)
        {
            GarmeroMainThread.InvokeOnMainThreadAsync(async () =>
            {
                var loading = FullScreenCrossLoading.Create(activity, Resource.String.buscando_transacao_pix);
                var response = await ApiTransactionActions.Find(transactionId);
                // The loader is dismissed before the response is checked, so it closes on success
                // and on failure alike.
                loading.Dismiss();

                // GetResponse yields the transaction on success. Otherwise the response itself is
                // handed to the snackbar to show the error.
                if (response.GetResponse(out PixTransactionDTO transaction))
                {
                    var intent = new Intent(activity, typeof(PixTransactionDetailActivity));
                    IntentUtils.PutModel(intent, transaction);

                    activity.StartActivityForResult(intent, REQUEST_CODE);
                }
                else
                {
                    GarmeroSnackbar.Show(activity, response);
                }
            });
        }
    }
}
