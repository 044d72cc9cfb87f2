/*
 * Shows one payment dunning: its values, status, documents and, for debt recovery assistance,
 * partial payments and a date-grouped history. OnCreate reads the model from the intent and calls
 * FillFields, which renders every view from mPaymentDunningModel. Swipe refresh,
 * OnNecessaryUpdate, the cancel menu action and the result from the documents screen each replace
 * that field and call FillFields again. The status adapters read the field through lambdas, so
 * they follow each replacement without being rebuilt. The documents screen opens from the card's
 * edit action or the information card and returns the updated model through OnActivityResult.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Garmero.Core;
using Garmero.Droid.Components;
using Garmero.Droid.Components.CustomViews;
using Garmero.Droid.Components.SnackBar;
using Garmero.Droid.Components.TextViews;
using Garmero.Droid.Utils.Views;
using Garmero.Droid.Views.MyCustomers.Customer.Detail.Activities;
using AndroidX.SwipeRefreshLayout.Widget;
using System.Linq;
using System.Threading.Tasks;

namespace Garmero.Droid
{
    [Activity(Theme = "@style/MyTheme.NoWindowTranslucentStatus")]
    public class PaymentDunningViewActivity : BaseCompatActivity, SwipeRefreshLayout.IOnRefreshListener
    {
        /// <summary>
        /// Used by both Start overloads when launching this activity for a result.
        /// </summary>
        public const int REQUEST_CODE = 413;
        protected override int LayoutResource => Resource.Layout.activity_payment_dunning_view;

        /// <summary>
        /// Current dunning; replaced whenever a fresh copy arrives, and read lazily by the status
        /// adapter lambdas.
        /// </summary>
        private PaymentDunningModel mPaymentDunningModel;
        private SwipeRefreshLayout mSwipeRefreshLayout;

        private Card mDocumentsCard;
        private StatusView mStatusView;
        private CardInformationView mCardInformationView;

        private PaymentDunningDocumentDomainStatusAdapter mDocumentStatusAdapter;
        private PaymentDunningDomainStatusAdapter mDunningStatusAdapter;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            SetToolbarTitle(Resource.String.dunning_view_title);

            OverridePendingTransition(Resource.Animation.slide_in_left, Resource.Animation.slide_in_left);

            mPaymentDunningModel = IntentUtils.GetModel<PaymentDunningModel>(Intent);

            mDocumentsCard = FindViewById<Card>(Resource.Id.card_documents_view);

            // Editing the documents card opens the documents screen for a result handled in
            // OnActivityResult.
            mDocumentsCard.SetEditEnabled(true);
            mDocumentsCard.SetEditAction(() =>
            {
                PaymentDunningDocumentsViewActivity.Start(this, mPaymentDunningModel);
            });

            // A lambda, not a value, so each UpdateStatus call sees the status of whichever model
            // is current at that moment.
            mDunningStatusAdapter = new PaymentDunningDomainStatusAdapter(() => mPaymentDunningModel.StatusEnum);

            // Reports the status of the first document only; FillDocuments calls it only after
            // checking Documents is not empty.
            mDocumentStatusAdapter = new PaymentDunningDocumentDomainStatusAdapter(()
                => mPaymentDunningModel.Documents.Select(document => document.StatusEnum).First());

            mStatusView = FindViewById<StatusView>(Resource.Id.payment_dunning_view_status);
            mStatusView.SetStatusAdapter(mDunningStatusAdapter);

            mSwipeRefreshLayout = FindViewById<SwipeRefreshLayout>(Resource.Id.swipe_refresh_layout);
            mSwipeRefreshLayout.SetOnRefreshListener(this);
            mSwipeRefreshLayout.SetColorSchemeColors(ColorUtils.PRIMARY);

            mCardInformationView = FindViewById<CardInformationView>(Resource.Id.card_information_message);
            mCardInformationView.SetTitle("Seus comprovantes foram recusados, reenvie para tentar novamente.");
            // Tapping the information card opens the same documents screen as the card's edit
            // action; FillFields shows this card only when the dunning is denied.
            ViewUtils.SetOnClickListener(mCardInformationView, () =>
            {
                PaymentDunningDocumentsViewActivity.Start(this, mPaymentDunningModel);
            });

            FillFields();
        }

        /// <summary>
        /// Re-renders the whole screen from mPaymentDunningModel and is called again after each
        /// model replacement. Containers it rebuilds are emptied first (partial payments, history
        /// and documents), so repeated calls replace rows rather than duplicating them.
        /// </summary>
        private void FillFields()
        {
            var progressDialog = GarmeroProgressDialog.Create(this);

            ViewVisibilityUtils.SetVisible(mCardInformationView, mPaymentDunningModel.StatusEnum.IsDenied());

            // Pulls the status through mDunningStatusAdapter's lambda, so it reflects the model
            // just assigned.
            mStatusView.UpdateStatus();

            GarmeroDisplayText.Set(View, Resource.Id.dunning_details_title, ValueFormat.FormatWithCurrencySymbol(mPaymentDunningModel.NetValue, false));

            GarmeroDisplayText.Set(View, Resource.Id.dunning_view_type_text, AndroidString.Translate(mPaymentDunningModel.TypeEnum));
            GarmeroDisplayText.Set(View, Resource.Id.dunning_view_requested_date_text, mPaymentDunningModel.RequestDateFormatted);
            GarmeroDisplayText.Set(View, Resource.Id.dunning_view_payment_value_text, ValueFormat.FormatWithCurrencySymbol(mPaymentDunningModel.Payment.Value, false));
            GarmeroDisplayText.Set(View, Resource.Id.dunning_view_payment_fee_value_text, ValueFormat.FormatWithCurrencySymbol(mPaymentDunningModel.FeeValue, false));
            GarmeroDisplayText.Set(View, Resource.Id.dunning_view_id, mPaymentDunningModel.DunningNumber);
            GarmeroDisplayText.SetOrHide(View, Resource.Id.dunning_view_description, mPaymentDunningModel.Description);

            // The invoice number and customer name are links that open their detail screens, each
            // with a progress dialog dismissed after a delay.
            GarmeroDisplayText.Find(View, Resource.Id.dunning_view_invoice_number_text).SetLinkText(mPaymentDunningModel.Payment.InvoiceNumber, false, () =>
            {
                var paymentProgressDialog = GarmeroProgressDialog.Create(this);

                PaymentViewActivity.Start(this, mPaymentDunningModel.Payment, true);

                DialogUtils.DelayedDismiss(paymentProgressDialog);
            });

            GarmeroDisplayText.Find(View, Resource.Id.dunning_view_customer_text).SetLinkText(mPaymentDunningModel.Payment.Customer.Name, false, () =>
            {
                var customerProgressDialog = GarmeroProgressDialog.Create(this);

                CustomerDetailViewActivity.Start(this, mPaymentDunningModel.Payment.Customer, true);

                DialogUtils.DelayedDismiss(customerProgressDialog);
            });

            // Partial payments and history exist only for debt recovery assistance; for every
            // other type both cards are hidden instead of being filled.
            if(mPaymentDunningModel.TypeEnum.IsDebtRecoveryAssistance())
            {
                FillPartialItems();

                GarmeroMainThread.InvokeOnMainThreadAsync(FillHistory);
            }
            else
            {
                ViewVisibilityUtils.SetVisible(FindViewById(Resource.Id.partial_payment_card_view), false);
                ViewVisibilityUtils.SetVisible(FindViewById(Resource.Id.action_card_view), false);
            }

            FillDocuments();

            // Forces OnCreateOptionsMenu to run again, so the dropdown matches the allowed actions
            // of the current model, for example after a cancel.
            InvalidateOptionsMenu();

            progressDialog.Dismiss();
        }

        private void FillPartialItems()
        {
            var partialPaymentLinearLayout = FindViewById<LinearLayout>(Resource.Id.partial_payments_container);
            var noPartialPaymentsText = FindViewById<TextView>(Resource.Id.no_partial_payments_text);

            // With no partial payments the list is hidden and the empty-state text shown, and the
            // method returns before clearing the container.
            if (!mPaymentDunningModel.PartialPayments.Any())
            {
                ViewVisibilityUtils.SetVisible(partialPaymentLinearLayout, false);
                ViewVisibilityUtils.SetVisible(noPartialPaymentsText, true);
                return;
            }

            partialPaymentLinearLayout.RemoveAllViews();

            ViewVisibilityUtils.SetVisible(partialPaymentLinearLayout);
            ViewVisibilityUtils.SetVisible(noPartialPaymentsText, false);

            foreach (var partialPayment in mPaymentDunningModel.PartialPayments)
            {
                var partialPaymentLayout = LayoutInflater.From(this).Inflate(Resource.Layout.card_view_partial_payment_list_item, null, false);

                TextViewUtils.SetTextViewText(partialPaymentLayout, Resource.Id.dunning_partial_payment_date_text, partialPayment.PaymentDateFormatted);
                TextViewUtils.SetTextViewText(partialPaymentLayout, Resource.Id.dunning_partial_payment_description_text, partialPayment.Description);
                TextViewUtils.SetTextViewText(partialPaymentLayout, Resource.Id.dunning_value, ValueFormat.FormatWithCurrencySymbol(partialPayment.Value, false));

                partialPaymentLinearLayout.AddView(partialPaymentLayout);
                // Puts a divider between rows but not after the last one; three partial payments
                // yield three rows and two dividers.
                if (partialPayment != mPaymentDunningModel.PartialPayments.Last())
                {
                    ViewUtils.AddLineDivisor(partialPaymentLinearLayout);
                }
            }
        }

        /// <summary>
        /// Groups history entries by the calendar date parsed from EventDate and orders groups
        /// newest date first. Each group becomes a vertical layout of item rows with dividers
        /// between them, added under the first entry's EventDate. Example: two events on the 10th
        /// and one on the 12th give the 12th's single row first, then the 10th's two rows with one
        /// divider. Each AddHistory is awaited, so groups are added in that order.
        /// </summary>
        private async Task FillHistory()
        {
            var historyView = ((Activity)this).FindViewById<HistoryView>(Resource.Id.payment_dunning_view_history);
            // Cleared first because FillFields, and so this method, runs again after every model
            // replacement.
            historyView.Clear();

            var listOfHistoryByDate = mPaymentDunningModel.History.GroupBy(u => u.EventDate.GetDateFromString().Date)
                .Select(grp => grp.ToList())
                .ToList()
                .OrderByDescending(x => x.First().EventDate.GetDateFromString().Date)
                .ToList();

            foreach (var listHistory in listOfHistoryByDate)
            {
                var linearLayout = new LinearLayout(this)
                {
                    LayoutParameters = new ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent),
                    Orientation = Orientation.Vertical
                };

                foreach (var history in listHistory)
                {
                    var historyChildView = LayoutInflater.From(this).Inflate(Resource.Layout.dunning_history_item_view, null, false);

                    // The icon depends on the entry status: awaiting reanalysis and denied get
                    // their own icons and colours, and every other status gets the arrow in the
                    // attention colour.
                    switch (history.StatusEnum)
                    {
                        case PaymentDunningHistoryStatusEnum.AWAITING_REANALYSIS:
                            ImageViewUtils.SetImageViewDrawable(historyChildView, Resource.Id.history_status_imagem_view, DrawableUtils.GetDrawable(Resource.Drawable.alert_circle, ColorUtils.SUCCESS));
                            break;
                        case PaymentDunningHistoryStatusEnum.DENIED:
                            ImageViewUtils.SetImageViewDrawable(historyChildView, Resource.Id.history_status_imagem_view, DrawableUtils.GetDrawable(Resource.Drawable.warning, ColorUtils.WARNING));
                            break;
                        default:
                            ImageViewUtils.SetImageViewDrawable(historyChildView, Resource.Id.history_status_imagem_view, DrawableUtils.GetDrawable(Resource.Drawable.baseline_arrow_forward_ios_white_16, ColorUtils.ATTENTION));
                            break;
                    }

                    TextViewUtils.SetTextViewText(historyChildView, Resource.Id.history_text_view, history.Description);

                    linearLayout.AddView(historyChildView);

                    if (!listHistory.IsLast(history))
                    {
                        ViewUtils.AddLineDivisor(linearLayout);
                    }
                }

                await historyView.AddHistory(listHistory.First().EventDate, linearLayout);
            }
        }

        private void FillDocuments()
        {
            var documentsContainer = FindViewById<LinearLayout>(Resource.Id.payment_dunning_view_document_container);

            documentsContainer.RemoveAllViews();

            // The section's parent is shown only when documents exist, and then holds a single row
            // whose text and colour come from the first document's status.
            if (mPaymentDunningModel.Documents.Any())
            {
                ViewVisibilityUtils.SetParentVisible(documentsContainer);

                var documetLayout = LayoutInflater.Inflate(Resource.Layout.payment_dunning_view_document_status, null);

                var statusTextView = documetLayout.FindViewById<TextView>(Resource.Id.payment_dunning_document_text_status);
                statusTextView.Text = mDocumentStatusAdapter.Translate();
                statusTextView.SetTextColor(mDocumentStatusAdapter.GetColor());

                documentsContainer.AddView(documetLayout);
            }
            else
            {
                ViewVisibilityUtils.SetParentVisible(documentsContainer, false);
            }
        }

        public override bool OnCreateOptionsMenu(IMenu menu)
        {
            // Adds one dropdown option per action that PaymentDunningService allows for the
            // current model; no options are added while the model is null.
            if (mPaymentDunningModel.IsNotNull())
            {
                PaymentDunningService.BuildAllowedActions(mPaymentDunningModel).ForEach(action =>
                {
                    ToolbarMenuUtils.AddDropdownOption(menu, action);
                });
            }

            return base.OnCreateOptionsMenu(menu);
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            // Only the cancel action is handled here. Its callback receives the cancelled dunning,
            // re-renders the screen with it and marks that an update is needed.
            if (item.ItemId.Cast<PaymentDunningActionEnum>() == PaymentDunningActionEnum.CANCEL)
            {
                PaymentDunningHelper.Cancel(this, mPaymentDunningModel, (cancelledDunning) =>
                {
                    mPaymentDunningModel = cancelledDunning;
                    FillFields();
                    SetNecessaryUpdate();
                });
            }

            return base.OnOptionsItemSelected(item);
        }

        public override void OnNecessaryUpdate()
        {
            base.OnNecessaryUpdate();

            // Both this and swipe refresh reload the dunning from its Id through UpdateModel.
            GarmeroMainThread.InvokeOnMainThreadAsync(UpdateModel);
        }

        public void OnRefresh()
        {
            GarmeroMainThread.InvokeOnMainThreadAsync(UpdateModel);
        }

        /// <summary>
        /// Stops the refresh spinner once the fetch completes, whatever its outcome. The screen is
        /// replaced and re-rendered only when a non-null model comes back; otherwise the current
        /// one stays shown.
        /// </summary>
        private async Task UpdateModel()
        {
            var paymentDunningModel = await PaymentDunningHelper.Get(this, mPaymentDunningModel.Id);

            mSwipeRefreshLayout.Refreshing = false;

            if (paymentDunningModel.IsNotNull())
            {
                mPaymentDunningModel = paymentDunningModel;

                FillFields();
            }
        }

        public override void OnHomeButtonClick()
        {
            OnBackPressed();
        }

        /// <summary>
        /// Does not call the base back handling; closing is left entirely to
        /// ActivityUtils.CloseActivityToRight.
        /// </summary>
        public override void OnBackPressed()
        {
            ActivityUtils.CloseActivityToRight(this);
        }

        protected override void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);
            // Only an Ok result from the documents screen is handled; its intent carries the
            // updated model stored there by SetResultModelOk.
            if (resultCode == Result.Ok && requestCode == PaymentDunningDocumentsViewActivity.REQUEST_CODE)
            {
                GarmeroSnackbar.Build(this)
                             .WithText("Documentos enviados com sucesso.")
                             .Show();

                mPaymentDunningModel = IntentUtils.GetModel<PaymentDunningModel>(data);
                // Marks that an update is needed and re-renders from the returned model right
                // away.
                SetNecessaryUpdate();

                FillFields();
            }
        }

        /// <summary>
        /// Loads the dunning by id first and opens the screen only when a model comes back; with a
        /// null result nothing is opened. Being async void, callers cannot await it or observe its
        /// failures.
        /// </summary>
        internal async static void Start(Activity activity, string paymentDunningId)
        {
            var paymentDunningModel = await PaymentDunningHelper.Get(activity, paymentDunningId);

            if(paymentDunningModel.IsNotNull())
            {
                Start(activity, paymentDunningModel);
            }
        }

        internal static void Start(Activity activity, PaymentDunningModel paymentDunning)
        {
            // Calls CloseActivity for this activity type before starting the new instance.
            CloseActivity<PaymentDunningViewActivity>();
            
            var intent = new Intent(activity, typeof(PaymentDunningViewActivity));

            IntentUtils.PutModel(intent, paymentDunning);

            activity.StartActivityForResult(intent, REQUEST_CODE);
        }
    }
}
