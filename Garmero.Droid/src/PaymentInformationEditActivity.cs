/*
 * Lets the user edit one payment passed in through the intent. OnCreate reads the model and keeps
 * a cloned snapshot. It fills the views from the model, and only then attaches the handlers that
 * write edits back into the working model. Every handler ends in EnableSave, which shows the save
 * item while HasChanges finds a difference from the snapshot or the postal spinner sits on
 * position 1. Saving runs validation and a confirmation dialog, then Save performs the postal
 * request and the payment post in that order. It closes with the resulting model only when both
 * succeed, and leaving with unsaved changes asks first.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Android.Content;
using Android.OS;
using Android.Text;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.Widget;
using Garmero.Core;
using Garmero.Core.Services;
using Garmero.Droid.Components.CustomViews;
using Garmero.Droid.Components.TextViews;
using Garmero.Droid.Utils;
using Garmero.Droid.Utils.Views;

namespace Garmero.Droid
{
    [Android.App.Activity(Theme = "@style/MyTheme.NoWindowTranslucentStatus")]
    public class PaymentInformationEditActivity : BaseCompatActivity
    {
        /// <summary>
        /// Working model: the change handlers write the user's edits into it, and SavePayment
        /// replaces it with the server's response.
        /// </summary>
        private PaymentModel mPaymentModel;
        /// <summary>
        /// Snapshot of the payment as received, used by ValidateFields,
        /// DueDateOrValueHasBeenChanged and HasPaymentChanges to detect what the user altered.
        /// </summary>
        private PaymentModel mOldPaymentModel;
        private EditText mValueText;
        private EditText mGrossValueText;
        private DateTextView mDueDateTextView;
        private CheckBoxIcon mCheckBoleto;
        private CheckBoxIcon mCheckCreditCard;
        private EditText mDescriptionText;
        private LinearLayout mPostalServiceLayout;
        private Spinner mPostalServiceSpinner;
        private SpinnerAdapter mPostalServiceAdapter;
        private InterestFineView mInterestFineView;

        protected override int LayoutResource => Resource.Layout.activity_payment_information_edit;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetToolbarTitle(Resource.String.statement_edit_title);
            OverridePendingTransition(Resource.Animation.fixed_animation, Resource.Animation.fixed_animation);

            mPaymentModel = IntentUtils.GetModel<PaymentModel>(Intent);
            mOldPaymentModel = new PaymentModel();
            // The clone must be taken before FillFields and before any handler runs; otherwise the
            // snapshot would already hold edits and no change would be detected.
            ObjectUtils.Clone(mPaymentModel, mOldPaymentModel);
            mValueText = FindViewById<EditText>(Resource.Id.paymentInformationEditValueEditText);
            mGrossValueText = FindViewById<EditText>(Resource.Id.paymentInformationEditGrossValueEditText);
            mDueDateTextView = FindViewById<DateTextView>(Resource.Id.paymentInformationEditDueDateTextView);
            mPostalServiceLayout = FindViewById<LinearLayout>(Resource.Id.paymentInformationEditPostalServiceLayout);
            mInterestFineView = FindViewById<InterestFineView>(Resource.Id.paymentInformationEditInterestFineView);
            mPostalServiceSpinner = FindViewById<Spinner>(Resource.Id.paymentInformationEditPostalServiceSpinner);
            mDescriptionText = FindViewById<EditText>(Resource.Id.paymentInformationEditDescriptionEditText);
            mCheckBoleto = FindViewById<CheckBoxIcon>(Resource.Id.paymentInformationEditCheckBoleto);
            mCheckCreditCard = FindViewById<CheckBoxIcon>(Resource.Id.paymentInformationEditCheckCreditCard);

            // Fields are filled before the listeners below are attached, so setting their text
            // neither writes back into the model nor toggles the save item.
            FillFields();

            mCheckBoleto.SetOnCheckedChangedEventListener(OnCheckedChange);
            mCheckCreditCard.SetOnCheckedChangedEventListener(OnCheckedChange);

            // Any spinner selection re-evaluates save visibility, because choosing position 1
            // alone counts as a change in HasChanges.
            mPostalServiceSpinner.ItemSelected += delegate
            {
                EnableSave();
            };

            mDescriptionText.TextChanged += TextChanged;
            mValueText.TextChanged += TextChanged;
            mGrossValueText.TextChanged += TextChanged;
            mDueDateTextView.SetPreviousView(mValueText);
            mDueDateTextView.SetNextView(mDescriptionText);
            mDueDateTextView.OnDateSelected += OnDateSelected;
        }

        private void FillFields()
        {
            FindViewById<StatusView>(Resource.Id.activityCompletePaymentDescriptionStatus).SetStatus("payment_" + mPaymentModel.Status, mPaymentModel.@object + "." + mPaymentModel.Status);

            GarmeroDisplayText paymentManualReviewTextView = GarmeroDisplayText.Find(View, Resource.Id.paymentManualReviewTextView);
            // The manual review line appears only when a dunning id exists, and it shows the
            // dunning number.
            if (mPaymentModel.PaymentDunningInfo.PaymentDunningId != null)
            {
                paymentManualReviewTextView.SetVisible(true);
                paymentManualReviewTextView.SetText(mPaymentModel.PaymentDunningInfo.DunningNumber);
            }
            else
            {
                paymentManualReviewTextView.SetVisible(false);
            }

            SetOrHide(Resource.Id.paymentInformationEditDescription, mPaymentModel.Customer.Name);
            SetOrHide(Resource.Id.paymentInformationEditNfseNumber, mPaymentModel.InvoiceNumber);

            mValueText.Text = ValueFormat.FormatWithCurrencySymbol(mPaymentModel.Value, false);

            mInterestFineView.SetInterestModel(mPaymentModel.Interest);
            mInterestFineView.SetFineModel(mPaymentModel.Fine);
            mInterestFineView.SetDiscountModel(mPaymentModel.Discount);

            // When gross value is not enabled, the gross field is left untouched and keeps no
            // value from the model.
            if (mPaymentModel.GrossValueEnabled)
            {
                mGrossValueText.SetParentVisible(true);
                mGrossValueText.Text = ValueFormat.FormatWithCurrencySymbol(mPaymentModel.GrossValue, false);
            }

            // Credit card installments lock value and due date; ValidateFields then skips the due
            // date check because it tests Enabled.
            if (mPaymentModel.IsCreditCardInstallment())
            {
                mValueText.Enabled = false;
                mDueDateTextView.Enabled = false;
            }

            // The cursor is placed after the formatted amount so that typing continues at its end.
            mValueText.SetSelection(mValueText.Text.Length);
            mGrossValueText.SetSelection(mGrossValueText.Text.Length);
            mDueDateTextView.Text = DateFormat.GetDateStringFormatted(mPaymentModel.DueDate);

            SetOrHide(Resource.Id.paymentInformationEditCreationDate, DateFormat.GetDateStringFormatted(mPaymentModel.DateCreated));

            SetCreditDatesInfo();
            SetInvoiceVisualizationInfo();

            mCheckBoleto.Checked = mPaymentModel.BillingTypeEnum.IsBoleto();
            mCheckCreditCard.Checked = mPaymentModel.BillingTypeEnum.IsCreditCard();
            // Any installment payment has its billing type locked, whatever type it carries.
            if (mPaymentModel.Installment.IsNotNull())
            {
                mCheckBoleto.Enabled = false;
                mCheckCreditCard.Enabled = false;
            }

            SetSubscriptionDataIfNecessary();

            SetPostalServiceFields();

            // An empty description is shown as placeholder text; since TextChanged is not attached
            // yet, the model keeps its empty description until the user edits the field.
            mDescriptionText.Text = string.IsNullOrEmpty(mPaymentModel.Description) ? AndroidString.Get(Resource.String.without_description) : mPaymentModel.Description;

            SetInvoiceFields();

            GarmeroDisplayText anticipationInfoStatus = GarmeroDisplayText.Find(View, Resource.Id.paymentAnticipationInfoStatus);
            // The anticipation line needs both the financial module and anticipation info; its
            // status is translated with the receivable_anticipation_ prefix.
            if (SharedModules.HasFinancial() && mPaymentModel.AnticipationInfo.IsNotNull())
            {
                anticipationInfoStatus.SetVisible(true);
                anticipationInfoStatus.SetText(Locales.Translate(mPaymentModel.AnticipationInfo.Status, "receivable_anticipation_"));
            }
            else
            {
                anticipationInfoStatus.SetVisible(false);
            }
        }

        private void SetOrHide(int resId, string value)
        {
            GarmeroDisplayText.Find(View, resId).SetTextOrHide(value);
        }

        private void SetInvoiceFields()
        {
            GarmeroDisplayText invoiceValue = GarmeroDisplayText.Find(View, Resource.Id.invoiceValue);
            GarmeroDisplayText invoiceStatus = GarmeroDisplayText.Find(View, Resource.Id.invoiceStatus);

            // Invoice value and status show only when fiscal info may be shown and the payment
            // carries invoice info; otherwise both lines are hidden.
            if (InvoiceService.CanShowFiscalInfo() && mPaymentModel.InvoiceInfo.IsNotNull())
            {
                invoiceValue.SetVisible(true);
                invoiceStatus.SetVisible(true);
                invoiceValue.SetText(ValueFormat.FormatWithCurrencySymbol(mPaymentModel.InvoiceInfo.Value, false));
                invoiceStatus.SetText(Locales.Translate($"customer_invoice_status_{mPaymentModel.InvoiceInfo.Status}"));
            }
            else
            {
                invoiceValue.SetVisible(false);
                invoiceStatus.SetVisible(false);
            }
        }

        /// <summary>
        /// Hidden for cash receipts and card billing; otherwise shows the postal status text and
        /// rebuilds the spinner from options derived from the model.
        /// </summary>
        public void SetPostalServiceFields()
        {
            if (mPaymentModel.StatusEnum.IsReceivedInCash() || mPaymentModel.BillingTypeEnum.IsCard())
            {
                mPostalServiceLayout.SetVisible(false);
                return;
            }
            mPostalServiceLayout.SetVisible(true);
            GarmeroDisplayText postalServiceStatus = GarmeroDisplayText.Find(View, Resource.Id.paymentInformationEditPostalServiceStatus);

            // Without a status description, a fixed text is shown instead.
            if (mPaymentModel.PostalServiceStatusDescription.IsNotNull())
                postalServiceStatus.SetTextOrHide(mPaymentModel.PostalServiceStatusDescription);
            else
                postalServiceStatus.SetTextOrHide("Envio não agendado");

            // When a postal status exists, the estimated delivery date replaces the description
            // text; otherwise that text stays.
            if (mPaymentModel.PostalServiceStatus.IsNotNull())
            {
                if (mPaymentModel.PostalServiceEstimateDeliveryDate.IsNotNull())
                {
                    postalServiceStatus.SetVisible(true);
                    postalServiceStatus.SetTextOrHide(mPaymentModel.PostalServiceEstimateDeliveryDate);
                }
            }

            // Save and HasChanges treat spinner position 1 as the request to act, so the option
            // order built here matters.
            string[] postalSpinnerItems = PaymentHelper.BuildPostalServiceOptionsSpinner(mPaymentModel);

            mPostalServiceAdapter = new SpinnerAdapter(this, mPostalServiceSpinner, Resource.Layout.support_simple_spinner_dropdown_item, Resource.Id.spinner_dropdown_item_text_view, postalSpinnerItems);
            mPostalServiceSpinner.Adapter = mPostalServiceAdapter;
        }

        private void SetSubscriptionDataIfNecessary()
        {
            GarmeroDisplayText description = GarmeroDisplayText.Find(View, Resource.Id.paymentInformationEditPaymentDescription);
            // The subscription description line appears only for payments linked to a
            // subscription.
            if (mPaymentModel.Subscription == null)
            {
                description.SetVisible(false);
                return;
            }
            description.SetVisible(true);
            description.SetTextOrHide(mPaymentModel.SubscriptionDescription);
        }

        private void SetInvoiceVisualizationInfo()
        {
            GarmeroDisplayText boletoOrInvoiceViewedDateText = GarmeroDisplayText.Find(View, Resource.Id.paymentInformationEditBoletoOrInvoiceViewedDate);

            // Example: with both viewed the text is the boleto line, a newline, then the invoice
            // line; with only the invoice viewed it is the invoice line alone, with no leading
            // newline.
            if (mPaymentModel.InvoiceViewed || mPaymentModel.BoletoViewed)
            {
                boletoOrInvoiceViewedDateText.SetVisible(true);

                string viewedDateText = string.Empty;
                if (mPaymentModel.BoletoViewed)
                    viewedDateText = AndroidString.Get(Resource.String.statement_view_boleto_viewed, DateFormat.GetDateStringFormatted(mPaymentModel.PaymentViewingInfo.BoletoViewedDate, "dd/MM/yyyy - HH:mm"));

                if (mPaymentModel.InvoiceViewed)
                {
                    if (mPaymentModel.BoletoViewed)
                        viewedDateText += "\n";

                    viewedDateText += AndroidString.Get(Resource.String.statement_view_invoice_viewed, DateFormat.GetDateStringFormatted(mPaymentModel.PaymentViewingInfo.InvoiceViewedDate, "dd/MM/yyyy - HH:mm"));
                }

                boletoOrInvoiceViewedDateText.SetTextOrHide(viewedDateText);
                return;
            }

            boletoOrInvoiceViewedDateText.SetVisible(false);
        }

        /// <summary>
        /// Picks which credit-related dates to show, trying CreditDate first, then PaymentDate,
        /// then ConfirmedDate; with none of them set, both lines stay hidden.
        /// </summary>
        private void SetCreditDatesInfo()
        {
            var creditDateInfoValue = GarmeroDisplayText.Find(View, Resource.Id.paymentInformationEditCreditDate);
            var creditDateInfoExpectedDate = GarmeroDisplayText.Find(View, Resource.Id.paymentInformationEditCreditExpectedDate);

            // Both lines are reset first, so each branch only reveals the lines it fills.
            creditDateInfoValue.SetParentVisible(false);
            creditDateInfoValue.SetVisible(false);
            creditDateInfoExpectedDate.SetVisible(false);

            if (mPaymentModel.CreditDate != null)
            {
                // Example: CreditDate equals PaymentDate and the item is not DEBITED, so one line
                // shows the credit date under the received-in-cash title; the dates are compared
                // as strings.
                if (mPaymentModel.PaymentDate == mPaymentModel.CreditDate && mPaymentModel.ReceivingItemStatusEnum != PaymentReceivingItemStatus.DEBITED)
                {
                    SetCreditDateInfo(creditDateInfoValue, Resource.String.reminder_confirm_received_in_cash_title, mPaymentModel.CreditDate);
                    return;
                }

                // Otherwise the payment date is shown as the credit date, plus the expected credit
                // date unless the item was debited.
                SetCreditDateInfo(creditDateInfoValue, Resource.String.reminder_credit_date_title, mPaymentModel.PaymentDate);
                if (mPaymentModel.ReceivingItemStatusEnum != PaymentReceivingItemStatus.DEBITED)
                {
                    SetCreditDateInfo(creditDateInfoExpectedDate, Resource.String.confirm_expected_credit_date_title, mPaymentModel.CreditDate);
                    return;
                }

                return;
            }

            if (mPaymentModel.PaymentDate != null)
            {
                // A confirmed date is shown only when it differs from the payment date, which
                // itself always goes under the prepaid card title.
                if (mPaymentModel.ConfirmedDate != null && mPaymentModel.ConfirmedDate != mPaymentModel.PaymentDate)
                    SetCreditDateInfo(creditDateInfoValue, Resource.String.reminder_credit_date_title, mPaymentModel.ConfirmedDate);

                SetCreditDateInfo(creditDateInfoExpectedDate, Resource.String.prepaid_card_credit_date_title, mPaymentModel.PaymentDate);
                return;
            }

            if (mPaymentModel.ConfirmedDate != null)
            {
                SetCreditDateInfo(creditDateInfoValue, Resource.String.reminder_credit_date_title, mPaymentModel.ConfirmedDate);

                // The estimated credit date is added only while the receiving item is not DEBITED.
                if (mPaymentModel.ReceivingItemStatusEnum != PaymentReceivingItemStatus.DEBITED)
                    SetCreditDateInfo(creditDateInfoExpectedDate, Resource.String.confirm_expected_credit_date_title, mPaymentModel.EstimatedCreditDate);

                return;
            }
        }

        /// <summary>
        /// Reveals both the line and its parent, uses the title resource as the hint and the
        /// formatted date as the text.
        /// </summary>
        private void SetCreditDateInfo(GarmeroDisplayText garmeroDisplayText, int textResId, string date)
        {
            garmeroDisplayText.SetParentVisible(true);
            garmeroDisplayText.SetVisible(true);
            garmeroDisplayText.SetHint(AndroidString.Get(textResId));
            garmeroDisplayText.SetTextOrHide(DateFormat.GetDateStringFormatted(date));
        }

        /// <summary>
        /// Runs after the confirmation dialog; a skipped step counts as success, so a postal-only
        /// change closes after just the postal request.
        /// </summary>
        public async Task Save()
        {
            GarmeroProgressDialog garmeroProgress = GarmeroProgressDialog.Create(this);
            bool postalServiceSaved = true;
            bool paymentSaved = true;

            // The postal request runs before the payment post, so a postal failure still lets the
            // payment be posted but keeps the screen open.
            if (mPostalServiceSpinner.SelectedItemPosition == 1)
                postalServiceSaved = await SavePostalServiceOption();

            if (HasPaymentChanges())
                paymentSaved = await SavePayment();

            // The close passes mPaymentModel, which SavePayment has replaced with the server
            // response when it ran; the progress dialog is dismissed after this, on success or
            // failure.
            if (postalServiceSaved && paymentSaved)
                CloseActivity(mPaymentModel);

            DialogUtils.TryDismiss(garmeroProgress);
        }

        private async Task<bool> SavePayment()
        {
            // Posts the whole model with a null map; on success the returned model replaces the
            // working one and the success toast is scheduled through RunAfter.
            ApiGenericRequest paymentRequest = await ApiPaymentActions.Post(mPaymentModel, (Map)null);
            if (paymentRequest.ResponseRequest)
            {
                mPaymentModel = (PaymentModel)paymentRequest.ResponsePost;
                ActionUtils.RunAfter(() => CustomToast.Create(GetString(Resource.String.statement_updated), ToastLength.Long), 1000);
                return true;
            }

            CustomToast.Create(paymentRequest.ErrorMessage, ToastLength.Long);

            return false;
        }

        /// <summary>
        /// The flags are checked in order: send, else cancel, else resend. When none is set it
        /// returns true without any request.
        /// </summary>
        private async Task<bool> SavePostalServiceOption()
        {
            PaymentHelper paymentHelper = new PaymentHelper(this);
            if (mPaymentModel.CanBeSentByPostalService)
                return await paymentHelper.SendByPostalService(mPaymentModel, false);

            if (mPaymentModel.CanCancelSendByPostalService)
                return await paymentHelper.CancelSendByPostalService(mPaymentModel);

            return !mPaymentModel.CanBeResentByPostalService || await paymentHelper.SendByPostalService(mPaymentModel, true);
        }

        /// <summary>
        /// Shared by the three text fields; the source is identified by reference. The amount
        /// fields get the money mask first, and the masked text is then parsed with ToDecimal into
        /// the model.
        /// </summary>
        public void TextChanged(object sender, TextChangedEventArgs e)
        {
            if (sender == mValueText)
            {
                EditTextUtils.ApplyMoneyMask(mValueText, TextChanged);
                mPaymentModel.Value = mValueText.Text.ToDecimal();
            }

            if (sender == mGrossValueText)
            {
                EditTextUtils.ApplyMoneyMask(mGrossValueText, TextChanged);
                mPaymentModel.GrossValue = mGrossValueText.Text.ToDecimal();
            }

            if (sender == mDescriptionText)
            {
                mPaymentModel.Description = mDescriptionText.Text;
            }

            EnableSave();
        }

        private void OnDateSelected(object sender, DateTime date)
        {
            if (sender == mDueDateTextView)
            {
                // Only the due date view updates DueDate, which is stored as a formatted string
                // rather than the DateTime.
                mPaymentModel.DueDate = DateFormat.GetDateFormatted(date);
            }

            EnableSave();
        }

        private void OnCheckedChange(CheckBoxIcon sender, CompoundButton.CheckedChangeEventArgs e)
        {
            // Example: both boxes checked gives UNDEFINED, only boleto gives BOLETO, only credit
            // card gives CREDIT_CARD, and neither gives NONE.
            if (mCheckBoleto.Checked && mCheckCreditCard.Checked)
                mPaymentModel.BillingTypeEnum = BillingTypeEnum.UNDEFINED;
            else if (mCheckBoleto.Checked)
                mPaymentModel.BillingTypeEnum = BillingTypeEnum.BOLETO;
            else if (mCheckCreditCard.Checked)
                mPaymentModel.BillingTypeEnum = BillingTypeEnum.CREDIT_CARD;
            else
                mPaymentModel.BillingTypeEnum = BillingTypeEnum.NONE;

            // The postal section hides for credit card billing or a received-in-cash status and
            // reappears otherwise.
            if (mPaymentModel.BillingTypeEnum == BillingTypeEnum.CREDIT_CARD || mPaymentModel.StatusEnum == StatusEnum.RECEIVED_IN_CASH)
            {
                mPostalServiceLayout.SetVisible(false);
            }
            else
            {
                mPostalServiceLayout.SetVisible(true);
            }

            EnableSave();
        }

        /// <summary>
        /// Used by back and home; with pending changes it asks before leaving, otherwise it closes
        /// without a result model.
        /// </summary>
        public void AlertCaseExitWithoutSave()
        {
            Keyboard.Hide(null);

            if (HasChanges())
            {
                MaterialDialog dialog = MaterialDialogManager.Create(this, GetString(Resource.String.attention), GetString(Resource.String.no_save_changes));
                dialog.SetPositiveButton(GetString(Resource.String.leave), delegate { CloseActivity(null); });
                dialog.SetNegativeButton(GetString(Resource.String.no));
                return;
            }

            CloseActivity(null);
        }

        /// <summary>
        /// Handles the save item. Validation and the confirmation dialog run only when something
        /// changed, and the actual save waits for the dialog's positive button.
        /// </summary>
        public override bool OnMenuItemSelected(IMenuItem item)
        {
            if (item == SaveItem)
            {
                // A failed validation has already shown its own toast, so the click is just
                // consumed.
                if (HasChanges() && ValidateFields() == false)
                    return true;

                if (HasChanges())
                {
                    Keyboard.Hide(null);
                    var message = string.Empty;

                    // For invoices that originate from the payment, an edit warning built with the
                    // translated invoice status comes first, separated by a blank line.
                    if (mPaymentModel.InvoiceInfo?.OriginTypeEnum == CustomerInvoiceOriginTypeEnum.PAYMENT)
                    {
                        message += Core.CustomerInvoiceHelper.BuildEditWarningText(mPaymentModel, Locales.Translate($"customer_invoice_status_{mPaymentModel.InvoiceInfo.Status}"));
                        message += "\n\n";
                    }

                    // The wording differs when the due date or value differs from the snapshot.
                    message += DueDateOrValueHasBeenChanged() ? GetString(Resource.String.statement_edit_confirmation_message_due_date_and_value) : GetString(Resource.String.statement_edit_confirmation_message);

                    MaterialDialog dialog = MaterialDialogManager.Create(this, GetString(Resource.String.statement_edit_confirmation_title), message);
                    dialog.SetPositiveButton(GetString(Resource.String.save), async delegate { await Save(); });
                    dialog.SetNegativeButton(GetString(Resource.String.no));
                }
                // The click is consumed even when nothing changed, in which case nothing happens.
                return true;
            }

            return base.OnMenuItemSelected(item);
        }

        public void EnableSave()
        {
            // The null-conditional covers calls made before the save item exists.
            SaveItem?.SetVisible(HasChanges());
        }

        /// <summary>
        /// Checks run in order: due date, then interest and fine against the current value and
        /// billing type, then the billing type being present. The first failure shows its toast and
        /// returns false.
        /// </summary>
        public bool ValidateFields()
        {
            // The due date is checked only when editable and changed, and must be on or after the
            // current date returned by DateFormat.GetDateTime.
            if (mDueDateTextView.Enabled && mPaymentModel.DueDate != mOldPaymentModel.DueDate && !DateFormat.IsGreaterOrEqualThan(mDueDateTextView.Date, DateFormat.GetDateTime()))
            {
                CustomToast.Create(Resource.String.error_payment_date_before, ToastLength.Long);
                return false;
            }

            // Interest and fine are validated only when a billing type is selected, since that
            // type is passed to the view.
            if (mCheckBoleto.Checked || mCheckCreditCard.Checked)
            {
                if (!mInterestFineView.ValidateFields(mPaymentModel.Value, mPaymentModel.BillingTypeEnum))
                    return false;
            }

            if (!mCheckBoleto.Checked && !mCheckCreditCard.Checked)
            {
                CustomToast.Create(Resource.String.statement_edit_billing_type_should_not_empty, ToastLength.Long);
                return false;
            }

            return true;
        }

        public override void OnHomeButtonClick()
        {
            OnBackPressed();
        }

        public override void OnBackPressed()
        {
            AlertCaseExitWithoutSave();
        }

        /// <summary>
        /// A null model closes without setting an update bundle; a non-null one is handed back
        /// through SetNecessaryUpdate.
        /// </summary>
        public void CloseActivity(PaymentModel paymentModel)
        {
            Keyboard.Hide(null);

            if (paymentModel.IsNotNull())
                SetNecessaryUpdate(BundleUtils.CreateModel(paymentModel));
            ActivityUtils.CloseActivityToRight(this);
        }

        private bool DueDateOrValueHasBeenChanged()
        {
            // True when DueDate or Value differs from the snapshot; used only to pick the
            // confirmation message.
            return mPaymentModel.DueDate != mOldPaymentModel.DueDate || mPaymentModel.Value != mOldPaymentModel.Value;
        }

        private bool HasChanges()
        {
            // The spinner on position 1 counts as a change even if the model is identical to the
            // snapshot.
            return HasPaymentChanges() || mPostalServiceSpinner.SelectedItemPosition == 1;
        }

        private bool HasPaymentChanges()
        {
            // Compares the working model to the snapshot, passing the six postal-service property
            // names; Save relies on this to decide whether to post the payment.
            return ObjectUtils.Compare(mPaymentModel, mOldPaymentModel, new List<string> { "PostalServiceStatus", "PostalServiceStatusDescription", "PostalServiceEstimateDeliveryDate", "CanBeSentByPostalService", "CanBeResentByPostalService", "CanCancelSendByPostalService" });
        }

        public static void Start(Android.App.Activity activity, PaymentModel paymentModel)
        {
            // Opened for a result under PaymentViewActivity's request code, with the model carried
            // in the intent.
            Intent intent = new Intent(activity, typeof(PaymentInformationEditActivity));
            IntentUtils.PutModel(intent, paymentModel);
            activity.StartActivityForResult(intent, PaymentViewActivity.REQUEST_CODE);
        }
    }
}
