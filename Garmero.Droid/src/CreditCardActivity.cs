/*
 * Collects credit card details for a charge handed over as JSON intent extras (a payment, an
 * installment plan and an optional subscription), shows a summary of that charge, and after a
 * server check passes the card on to a holder or summary screen. The static Start overloads write
 * the extras, OnCreate binds the views and calls LoadFields to turn the extras into summary
 * strings, and each OnResume attaches the input masks and calls RetrieveFields to copy those
 * strings into the views. The continue button runs Procced, which validates the charge with the
 * server, builds a CreditCardModel from the inputs and starts the next activity for a result. If
 * that activity returns OK with "restoreInfos", the next resume refills the card inputs from the
 * model instead of clearing them.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Text;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using Garmero.Core;
using Garmero.Droid.Utils.Views;
using Newtonsoft.Json;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace Garmero.Droid
{
    [Activity(Label = "", Icon = "@drawable/icon_garmero", ScreenOrientation = ScreenOrientation.Unspecified, Theme = "@style/MyTheme.NoWindowTranslucentStatus", WindowSoftInputMode = SoftInput.AdjustResize | SoftInput.StateHidden)]
    public class CreditCardActivity : BaseCompatActivity
    {
        #region Local Variables

        /// <summary>
        /// Guards the continue button against repeated taps: cleared while Procced runs and set
        /// again 1000 ms after it returns, so a tap inside that window is ignored.
        /// </summary>
        private bool buttonEnabled = true;

        #endregion

        #region Views

        private EditText creditCardNumberText;
        private EditText creditCardNameText;
        private EditText creditCardDueDateText;
        private EditText creditCardSecurityCodeText;

        private LinearLayout acceptedFlagTitleAndFlags;
        private LinearLayout paymentInformationLayout;

        private TextView customerNameText;
        private TextView valueText;
        private TextView dueDateText;
        private TextView descriptionText;
        private TextView totalValueTitle;
        private TextView dueDateTitle;
        private TextView paymentTypeText;
        private TextView recurrentInformationText;

        private LinearLayout creditCardBrands;
        private ImageView creditCardFlag;

        private Button continueButton;

        private ScrollView scroll;

        #endregion

        #region Properties

        /// <summary>
        /// Rebuilt by every Procced call from the inputs; RetrieveFields reads it back when
        /// restoreInformation is set.
        /// </summary>
        private CreditCardModel objCreditCard;
        /// <summary>
        /// Set by LoadFields from the extras; Procced may also fill installment and subscription
        /// from server responses.
        /// </summary>
        private PaymentModel payment;
        private InstallmentModel installment;
        private SubscriptionModel subscription;

        /// <summary>
        /// Summary strings computed once by LoadFields in OnCreate and copied into the views by
        /// RetrieveFields on every resume; they stay null if neither a payment nor an installment
        /// extra was given.
        /// </summary>
        private string customerName;
        private string value;
        private string dueDate;
        private string description;
        private string paymentType;

        /// <summary>
        /// Set by OnActivityResult and reset by the next RetrieveFields, so a restore happens on
        /// one resume only.
        /// </summary>
        private bool restoreInformation;

        #endregion

        #region Base

        protected override int LayoutResource
        {
            get
            {
                return Resource.Layout.activity_credit_card;
            }
        }

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            ClearSaleUtils.SendSessionId();

            ActivityUtils.BlockScreenshot(this);

            OverridePendingTransition(Resource.Animation.pull_in_from_right, Resource.Animation.push_out_to_left);
            SetToolbarTitle(Resource.String.credit_card_payment);
            SetHomeActionContentDescription(Resource.String.back);

            scroll = FindViewById<ScrollView>(Resource.Id.scroll);
            acceptedFlagTitleAndFlags = FindViewById<LinearLayout>(Resource.Id.acceptedFlagTitleAndFlags);
            creditCardBrands = FindViewById<LinearLayout>(Resource.Id.credit_card_brands);

            creditCardNumberText = FindViewById<EditText>(Resource.Id.credit_card_number_text);
            creditCardNameText = FindViewById<EditText>(Resource.Id.credit_card_name_text);
            creditCardDueDateText = FindViewById<EditText>(Resource.Id.credit_card_due_date_text);
            creditCardSecurityCodeText = FindViewById<EditText>(Resource.Id.credit_card_security_code_text);
            creditCardFlag = FindViewById<ImageView>(Resource.Id.credit_card_flag);

            continueButton = FindViewById<Button>(Resource.Id.credit_card_payment_continue_button);
            valueText = FindViewById<TextView>(Resource.Id.credit_card_payment_value_text);
            customerNameText = FindViewById<TextView>(Resource.Id.credit_card_payment_customer_text);
            dueDateText = FindViewById<TextView>(Resource.Id.credit_card_payment_due_date_text);
            descriptionText = FindViewById<TextView>(Resource.Id.credit_card_payment_description_text);

            totalValueTitle = FindViewById<TextView>(Resource.Id.credit_card_payment_value_title);
            dueDateTitle = FindViewById<TextView>(Resource.Id.credit_card_payment_due_date_title);

            paymentTypeText = FindViewById<TextView>(Resource.Id.credit_card_payment_type);
            recurrentInformationText = FindViewById<TextView>(Resource.Id.credit_card_recurrent_information);

            // The Go action on the expiry field only moves focus to the security code; it does not
            // submit the form.
            creditCardDueDateText.EditorAction += (sender, e) =>
            {
                if (e.ActionId == ImeAction.Go)
                    creditCardSecurityCodeText.RequestFocus();
            };

            // The "MM/AA" format hint is shown only while the expiry field has focus.
            creditCardDueDateText.FocusChange += (sender, e) =>
            {
                if (e.HasFocus)
                {
                    creditCardDueDateText.Hint = "MM/AA";
                }
                else
                {
                    creditCardDueDateText.Hint = "";
                }
            };
            paymentInformationLayout = FindViewById<LinearLayout>(Resource.Id.credit_card_payment_information_layout);
            // The progress dialog is dismissed after Procced returns, including its early returns
            // on error, and the button re-enables one second later.
            continueButton.Click += async (sender, e) =>
            {
                if (!buttonEnabled)
                    return;

                buttonEnabled = false;

                var progressDialog = GarmeroProgressDialog.Create(this);

                await Procced();

                DialogUtils.TryDismiss(progressDialog);

                ActionUtils.RunAfter(() =>
                {
                    buttonEnabled = true;
                }, 1000);

            };

            // Runs before OnResume, whose RetrieveFields reads the strings LoadFields sets.
            LoadFields();

            var crdCreditCardTransaction = FindViewById<PermissionRequiredCardView>(Resource.Id.crdCreditCardTransaction);
            crdCreditCardTransaction.SetPermission(ActionPermission.CREDIT_CARD_PAYMENT_LOCATION, AppPermissionMethods.CreditCardTransactionPermissions());

        }
        #endregion

        #region Methods

        /// <summary>
        /// Paired with RemoveTextChangedListeners through OnResume and OnPause, so OnTextChanged is
        /// registered once only while the activity is in the foreground.
        /// </summary>
        public void AddTextChangedListeners()
        {
            creditCardNumberText.TextChanged += OnTextChanged;
            creditCardDueDateText.TextChanged += OnTextChanged;
        }
        public void RemoveTextChangedListeners()
        {
            creditCardNumberText.TextChanged -= OnTextChanged;
            creditCardDueDateText.TextChanged -= OnTextChanged;
        }

        /// <summary>
        /// The payment extra takes precedence over the installment extra; the subscription extra is
        /// read independently and overrides paymentType with the recurrent label followed by the
        /// translated cycle in parentheses.
        /// </summary>
        public void LoadFields()
        {
            var jsonPayment = Intent.GetStringExtra("payment");
            var jsonInstallment = Intent.GetStringExtra("installment");
            var jsonSubscription = Intent.GetStringExtra("subscription");

            if (jsonPayment != null)
            {
                payment = JsonConvert.DeserializeObject<PaymentModel>(jsonPayment);

                customerName = payment.Customer.Name;
                value = ValueFormat.FormatWithCurrencySymbol(payment.Value, false);
                dueDate = payment.DueDate;
                description = string.IsNullOrEmpty(payment.Description) ? GetString(Resource.String.no_description) : payment.Description;

                // A payment tied to a subscription is labelled recurrent even if it also
                // references an installment, since the subscription is tested first.
                if (payment.Subscription != null)
                    paymentType = Locales.Translate(ChargeTypeEnum.RECURRENT);
                else if (payment.Installment != null)
                    paymentType = Locales.Translate(ChargeTypeEnum.INSTALLMENT);
                else
                    paymentType = Locales.Translate(ChargeTypeEnum.DETACHED);

            }
            else if (jsonInstallment != null)
            {
                installment = JsonConvert.DeserializeObject<InstallmentModel>(jsonInstallment);

                customerName = installment.CustomerAccount.Name;
                // Builds one value line from the remaining value, the number of remaining payments
                // and the per-payment value, in the order the format resource expects.
                value = string.Format(GetString(Resource.String.value_installments_remaining_value_by_value), ValueFormat.FormatWithCurrencySymbol(installment.RemainingValue, false), installment.RemainingPaymentsCount, ValueFormat.FormatWithCurrencySymbol(installment.PaymentValue, false));
                dueDate = installment.ExpirationDay.ToString();
                description = string.IsNullOrEmpty(installment.Description) ? GetString(Resource.String.no_description) : installment.Description;

                totalValueTitle.SetText(Resource.String.total_value);

                paymentType = Locales.Translate(ChargeTypeEnum.INSTALLMENT);

                // For installments dueDate holds only a day number, and the due-date title and
                // text are hidden, so that number is not shown.
                ViewVisibilityUtils.SetVisible(dueDateTitle, false);
                ViewVisibilityUtils.SetVisible(dueDateText, false);
            }

            if (jsonSubscription != null)
            {
                subscription = JsonConvert.DeserializeObject<SubscriptionModel>(jsonSubscription);
                paymentType = Locales.Translate(ChargeTypeEnum.RECURRENT) + " (" + Locales.Translate(subscription.Cycle) + ")";

                ViewVisibilityUtils.SetVisible(recurrentInformationText, true);
            }

        }

        /// <summary>
        /// Called on every resume, after the text listeners are attached, so assigned card texts
        /// pass through the masks.
        /// </summary>
        public void RetrieveFields()
        {
            customerNameText.Text = customerName;
            valueText.Text = value;
            dueDateText.Text = dueDate;
            descriptionText.Text = description;
            paymentTypeText.Text = paymentType;

            if (restoreInformation)
            {
                restoreInformation = false;
                creditCardNumberText.Text = objCreditCard.Number;
                creditCardNameText.Text = objCreditCard.HolderName;
                // Restored expiry reads as "MM/YY" because the "20" prefix stored with the year is
                // dropped; the text listeners are already attached in OnResume, so the date mask
                // runs over this value.
                creditCardDueDateText.Text = objCreditCard.ExpiryMonth + "/" + (objCreditCard.ExpiryYear != null && objCreditCard.ExpiryYear.Length > 2 ? objCreditCard.ExpiryYear.Substring(objCreditCard.ExpiryYear.Length - 2) : objCreditCard.ExpiryYear);
                creditCardSecurityCodeText.Text = objCreditCard.Ccv;
            }
            else
            {
                // Without a pending restore the card inputs are wiped on each resume, including a
                // return from the next screen without "restoreInfos".
                ClearFields();
            }
            #region Accessibility

            // Screen readers get the customer, value, due date and description as one description
            // of the layout.
            paymentInformationLayout.ContentDescription = string.Format(GetString(Resource.String.format_customer_value_duedate_desc), customerNameText.Text, valueText.Text, dueDateText.Text, descriptionText.Text);

            #endregion
            // The brand icons and the click handler are added only while the container is empty,
            // so later resumes do not duplicate them.
            if (creditCardBrands.ChildCount == 0)
            {
                foreach (CreditCardBrandEnum supportedBrand in CreditCardModel.SupportedBrands)
                {
                    string imgName = "payment." + supportedBrand.ToString();

                    ImageView img = new ImageView(this);

                    // Width 0 with weight 1 makes the icons share the row equally at 21 dp high;
                    // every icon except the last gets a 30 dp right margin as spacing.
                    LinearLayout.LayoutParams imgLayoutParams = new LinearLayout.LayoutParams(0, PixelConvert.DpToPx(21))
                    {
                        Weight = 1
                    };
                    if (supportedBrand != CreditCardModel.SupportedBrands.Last())
                        imgLayoutParams.SetMargins(0, 0, PixelConvert.DpToPx(30), 0);

                    img.LayoutParameters = imgLayoutParams;
                    img.SetImageDrawable(DrawableUtils.GetDrawableFromData(imgName));
                    creditCardBrands.AddView(img);
                }

                // The description is the label followed by the brand enum names joined with ", ".
                acceptedFlagTitleAndFlags.ContentDescription = GetString(Resource.String.accepted_credit_card_flags) + string.Join(", ", CreditCardModel.SupportedBrands);

                acceptedFlagTitleAndFlags.Click += (sender, e) =>
                {
                    creditCardNumberText.RequestFocus();
                };
            }
        }

        /// <summary>
        /// Picks the server check by charge kind: a stored installment is validated with its value,
        /// count and payment value; a payment linked to an installment first fetches that
        /// installment; a subscription payment fetches the subscription and validates the payment
        /// value; a detached payment validates its value alone. Any failure shown as a toast ends
        /// the method before the card inputs are read.
        /// </summary>
        public async Task Procced()
        {
            ApiGenericRequest validatePayment = null;

            if (installment != null)
            {
                validatePayment = await ApiCreditCardActions.ValidatePayment(installment.Value, installment.InstallmentCount, installment.PaymentValue);
            }
            else
            {
                if (payment.Installment != null)
                {
                    ApiGenericRequest installmentResponse = await ApiInstallmentActions.Get(payment.Installment);
                    if (!installmentResponse.ResponseRequest || installmentResponse.ResponseGet == null)
                    {
                        CustomToast.Create(installmentResponse.ErrorMessage, ToastLength.Long);
                        return;
                    }
                    // The fetched installment is kept in the field, so the next intent carries
                    // "installment" instead of "payment", and a later tap takes the first branch
                    // above.
                    installment = (InstallmentModel)installmentResponse.ResponseGet;
                    validatePayment = await ApiCreditCardActions.ValidatePayment(installment.Value, installment.InstallmentCount, installment.PaymentValue);
                }
                else if (payment.Subscription != null)
                {
                    ApiGenericRequest subscriptionResponse = await ApiSubscriptionActions.Get(payment.Subscription);
                    subscription = (SubscriptionModel)subscriptionResponse.ResponseGet;
                    validatePayment = await ApiCreditCardActions.ValidatePayment(payment.Value);
                }
                else
                {
                    validatePayment = await ApiCreditCardActions.ValidatePayment(payment.Value);
                }
            }

            // Read only here, after a branch has set validatePayment.
            if (!validatePayment.ResponseRequest)
            {
                CustomToast.Create(validatePayment.ErrorMessage, ToastLength.Long);
                return;
            }

            // Its CreditCardRiskValidationNotRequired flag decides which screen comes next.
            PaymentValidateModel validate = (PaymentValidateModel)validatePayment.ResponsePost;

            objCreditCard = new CreditCardModel();
            objCreditCard.Number = creditCardNumberText.Text;
            objCreditCard.HolderName = creditCardNameText.Text;
            objCreditCard.Ccv = creditCardSecurityCodeText.Text;
            // Expiry is taken only from exactly five characters, e.g. "07/27" gives month "07" and
            // year "2027"; otherwise both parts stay unset.
            if (creditCardDueDateText.Text.Length == 5)
            {
                string[] splited = creditCardDueDateText.Text.Split('/');
                objCreditCard.ExpiryMonth = splited[0];
                objCreditCard.ExpiryYear = "20" + splited[1];
            }

            // Field checks run first and mark the inputs; only if they all pass does the model's
            // own Validate run, and only its first error is shown.
            if (ValidateFields())
            {
                var validation = objCreditCard.Validate();

                if (validation.Success)
                {
                    // Defaults to the holder screen; the summary screen is used when the server
                    // says no risk validation is needed.
                    var nextActivity = new Intent(this, typeof(CreditCardHolderActivity));

                    if (validate.CreditCardRiskValidationNotRequired)
                        nextActivity = new Intent(this, typeof(CreditCardSummaryActivity));

                    if (installment != null)
                    {
                        nextActivity.PutExtra("installment", JsonConvert.SerializeObject(installment));
                    }
                    else
                    {
                        nextActivity.PutExtra("payment", JsonConvert.SerializeObject(payment));

                        if (subscription != null)
                            nextActivity.PutExtra("subscription", JsonConvert.SerializeObject(subscription));
                    }

                    nextActivity.PutExtra("creditCard", JsonConvert.SerializeObject(objCreditCard));

                    // Started for a result so OnActivityResult can request the card fields to be
                    // restored.
                    StartActivityForResult(nextActivity, 0);
                }
                else
                {
                    CustomToast.Create(validation.Errors[0]);
                }
            }
        }

        /// <summary>
        /// Checks the inputs in screen order and stops at the first failing one: the number through
        /// CreditCardValidator, the expiry by a length of at least five, and name and security code
        /// only by ValidateField's default check.
        /// </summary>
        public bool ValidateFields()
        {
            if (!EditTextUtils.ValidateField(creditCardNumberText, () =>
            {
                return CreditCardValidator.Validate(creditCardNumberText.Text);
            }))
                return false;

            if (!EditTextUtils.ValidateField(creditCardNameText))
                return false;

            if (!EditTextUtils.ValidateField(creditCardDueDateText, () =>
            {
                return creditCardDueDateText.Text.Length >= 5;
            }))
                return false;

            if (!EditTextUtils.ValidateField(creditCardSecurityCodeText))
                return false;

            return true;
        }

        /// <summary>
        /// Reformats the number and expiry as the user types, and shows the detected card brand
        /// icon.
        /// </summary>
        public void OnTextChanged(object sender, TextChangedEventArgs e)
        {
            if (sender == creditCardNumberText)
            {
                var brand = CreditCardModel.ExtractBrand(e.Text.ToString());

                // The brand icon appears only when a brand is detected and a matching "payment."
                // design value exists; otherwise it is hidden.
                if (brand != CreditCardBrandEnum.NONE)
                {
                    var creditCardName = "payment." + brand.ToString();
                    if (DesignValues.ExistsValue(creditCardName))
                    {
                        creditCardFlag.SetImageDrawable(DrawableUtils.GetDrawableFromData(creditCardName));
                        ViewVisibilityUtils.SetVisible(creditCardFlag, true);
                    }
                    else
                    {
                        ViewVisibilityUtils.SetVisible(creditCardFlag, false);
                    }
                }
                else
                {
                    ViewVisibilityUtils.SetVisible(creditCardFlag, false);
                }

                // The handler is detached while the masked text is assigned, because setting Text
                // raises TextChanged again and would re-enter this method.
                creditCardNumberText.TextChanged -= OnTextChanged;
                creditCardNumberText.Text = CreditCardMaskViewModel.Mask(e.Text.ToString());
                creditCardNumberText.TextChanged += OnTextChanged;
                // Moves the cursor to the end, since replacing the text would otherwise leave it
                // at the start.
                creditCardNumberText.SetSelection(creditCardNumberText.Text.Length);
            }

            if (sender == creditCardDueDateText)
            {
                creditCardDueDateText.TextChanged -= OnTextChanged;
                // The mask gets the counts of replaced and inserted characters along with the new
                // text.
                creditCardDueDateText.Text = DateMaskViewModel.Mask(e.Text.ToString(), e.BeforeCount, e.AfterCount);
                creditCardDueDateText.TextChanged += OnTextChanged;
                creditCardDueDateText.SetSelection(creditCardDueDateText.Text.Length);
            }
        }

        /// <summary>
        /// Plays the reverse of the slide animation used in OnCreate.
        /// </summary>
        public void CloseActivity()
        {
            Finish();
            OverridePendingTransition(Resource.Animation.pull_in_from_left, Resource.Animation.push_out_to_right);
        }

        /// <summary>
        /// Home and back both close the screen through CloseActivity.
        /// </summary>
        public override void OnHomeButtonClick()
        {
            CloseActivity();
            base.OnHomeButtonClick();
        }

        #region Persistence Methods

        public void ClearFields()
        {
            TextViewUtils.Clear(creditCardNumberText);
            TextViewUtils.Clear(creditCardNameText);
            TextViewUtils.Clear(creditCardDueDateText);
            TextViewUtils.Clear(creditCardSecurityCodeText);
        }

        #endregion

        #region Override Activity Methods
        /// <summary>
        /// Listeners are attached before RetrieveFields so restored or cleared text is masked.
        /// </summary>
        protected override void OnResume()
        {
            AddTextChangedListeners();
            RetrieveFields();
            base.OnResume();
        }

        /// <summary>
        /// Detaching here keeps later programmatic text changes from running the masks while
        /// paused.
        /// </summary>
        protected override void OnPause()
        {
            RemoveTextChangedListeners();
            base.OnPause();
        }

        public override void OnBackPressed()
        {
            CloseActivity();
            base.OnBackPressed();
        }

        /// <summary>
        /// Only an OK result carrying "restoreInfos" true sets the flag; any other result leaves it
        /// unchanged.
        /// </summary>
        protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
            if (resultCode == Result.Ok && data != null && data.GetBooleanExtra("restoreInfos", false))
            {
                restoreInformation = true;
            }

            base.OnActivityResult(requestCode, resultCode, data);
        }
        #endregion

        /// <summary>
        /// Opens the screen for a single payment.
        /// </summary>
        public static void Start(Activity activity, PaymentModel paymentModel)
        {
            Start(activity, paymentModel, null, null);
        }

        /// <summary>
        /// Opens the screen for an installment plan.
        /// </summary>
        public static void Start(Activity activity, InstallmentModel installmentModel)
        {
            Start(activity, null, installmentModel, null);
        }

        /// <summary>
        /// Opens the screen for a payment that belongs to a subscription.
        /// </summary>
        public static void Start(Activity activity, PaymentModel paymentModel, SubscriptionModel subscriptionModel)
        {
            Start(activity, paymentModel, null, subscriptionModel);
        }

        /// <summary>
        /// When activation can be requested, the activation screen opens instead and none of the
        /// models are passed; otherwise each non-null model is written under the key LoadFields
        /// reads, and the screen is started for a result with request code 0.
        /// </summary>
        private static void Start(Activity activity, PaymentModel paymentModel, InstallmentModel installmentModel, SubscriptionModel subscriptionModel)
        {
            if (UserSharedSettings.CanRequestActivation)
            {
                var intent = new Intent(activity, typeof(Garmero.Droid.ActivationActivity));
                activity.StartActivity(intent);
            }
            else
            {
                Intent intent = new Intent(activity, typeof(Garmero.Droid.CreditCardActivity));

                if (ObjectUtils.IsNotNull(paymentModel))
                {
                    intent.PutExtra("payment", JsonConvert.SerializeObject(paymentModel));
                }

                if (ObjectUtils.IsNotNull(installmentModel))
                {
                    intent.PutExtra("installment", JsonConvert.SerializeObject(installmentModel));
                }

                if (ObjectUtils.IsNotNull(subscriptionModel))
                {
                    intent.PutExtra("subscription", JsonConvert.SerializeObject(subscriptionModel));
                }

                activity.StartActivityForResult(intent, 0);
            }
        }
        #endregion
    }

}
