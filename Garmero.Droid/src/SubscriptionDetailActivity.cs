/*
 * Shows one subscription passed in through the launching intent, lets the user edit its value,
 * dates, description, cycle, billing methods, postal sending and interest, fine and discount, and
 * lists its payments. FillFields copies the working model into the views, attaches the edit
 * handlers and then snapshots the model into oldSubscription. Every edit handler writes into
 * mSubscriptionModel and calls EnableSave, which compares the working model with the snapshot to
 * decide whether Save or Delete is shown. Saving runs through ValidateSave, then ValidateFields,
 * then an optional postal-service confirmation, and finally Save. Payments come either embedded in
 * the model or from FetchPayments, and SetPayments renders them. isNecessaryUpdate records
 * server-side changes so that CloseActivity can report them.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Text;
using Android.Util;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.Widget;
using AndroidX.CardView.Widget;
using Application = Android.App.Application;
using Garmero.Core;
using Garmero.Core.Actions;
using Garmero.Core.Managers;
using Garmero.Core.Managers.Segment;
using Garmero.Core.Services;
using Garmero.Droid.Utils;
using Garmero.Droid.Utils.Phone;
using Garmero.Droid.Utils.Views;
using Google.Android.Material.FloatingActionButton;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Orientation = Android.Widget.Orientation;

namespace Garmero.Droid
{
    [Activity(Theme = "@style/MyTheme.NoWindowTranslucentStatus")]
    public class SubscriptionDetailActivity : BaseCompatActivity, OnCheckBoxIconCheckedChangeListener
    {
        /// <summary>
        /// Working copy that every edit handler writes into. OnCreate replaces it with the intent's
        /// model, and GetSubscription replaces it again with the server's copy.
        /// </summary>
        private SubscriptionModel mSubscriptionModel = new SubscriptionModel();

        private EditText valueText;
        private EditText customerNameText;
        private EditText descriptionText;

        private TextView hasNotPaymentText;
        private TextView invoiceConfigStatus;

        private DateTextView dateTextView;
        private DateTextView mEndDateTextView;

        private CheckBoxIcon checkBoleto;
        private CheckBoxIcon checkCreditCard;

        private Spinner spinnerCycle;

        private LinearLayout layoutDelete;
        private LinearLayout mainLinearLayout;

        private SpinnerAdapter adapterCycle;
        private PaymentListAdapter paymentAdapter;

        private FloatingActionButton fab;

        private GarmeroSkeletonView skeletonView;

        private InterestFineView interestFineView;

        /// <summary>
        /// Baseline taken at the end of FillFields. CheckIFAnyDataIsChanged compares the working
        /// model against it to decide whether there are unsaved edits.
        /// </summary>
        private SubscriptionModel oldSubscription;

        /// <summary>
        /// Last list handed to SetPayments. OpenCreditCardActivity reads it, so it stays null until
        /// SetPayments has run once.
        /// </summary>
        private List<PaymentModel> payments;

        /// <summary>
        /// Request code passed to StartActivityForResult by the static Start overload that takes a
        /// model.
        /// </summary>
        public const int REQUEST_CODE = 467;

        private LinearLayout postalServiceLayout;
        private SwitchCompat sendPaymentByPostalServiceSwitch;

        /// <summary>
        /// Set after a save, a delete or a reload. CloseActivity then calls SetNecessaryUpdate only
        /// when it is true.
        /// </summary>
        private bool isNecessaryUpdate;

        protected override int LayoutResource => Resource.Layout.subscription_detail_activity;

        /// <summary>
        /// Finds the views, wires every edit source so it writes into mSubscriptionModel and
        /// re-runs EnableSave, and calls FillFields last, once all fields are assigned.
        /// </summary>
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            ActivityUtils.OpenFromTheLeft(this);
            SetToolbarTitle(Resource.String.subscription);
            SetDeleteItemTitle(Resource.String.action_subscription_delete);
            SetSaveItemTitle(Resource.String.action_subscription_save);

            // The model must be loaded here, before FillFields at the end of this method reads its
            // fields into the views.
            mSubscriptionModel = IntentUtils.GetModel<SubscriptionModel>(Intent);

            hasNotPaymentText = FindViewById<TextView>(Resource.Id.has_not_payment_view);

            dateTextView = FindViewById<DateTextView>(Resource.Id.subscription_op_date);
            mEndDateTextView = FindViewById<DateTextView>(Resource.Id.subscription_end_date);
            invoiceConfigStatus = FindViewById<TextView>(Resource.Id.subscription_tax_config_status);
            descriptionText = FindViewById<EditText>(Resource.Id.et_subscription_description);

            checkBoleto = FindViewById<CheckBoxIcon>(Resource.Id.subscription_check_boleto);
            checkCreditCard = FindViewById<CheckBoxIcon>(Resource.Id.subscription_check_credit_card);

            mainLinearLayout = FindViewById<LinearLayout>(Resource.Id.subscription_main_linear_layout);

            sendPaymentByPostalServiceSwitch = FindViewById<AndroidX.AppCompat.Widget.SwitchCompat>(Resource.Id.subscription_send_payment_by_postal_service_switch);
            postalServiceLayout = FindViewById<LinearLayout>(Resource.Id.postal_service_layout);

            skeletonView = FindViewById<GarmeroSkeletonView>(Resource.Id.create_subscription_skeleton_view);
            // When the skeleton shows a network error, its try-again action re-runs the payment
            // fetch.
            skeletonView.OnTryAgainAction = FetchPayments;

            // A subscription that already has a fiscal configuration opens the configuration
            // screen. Otherwise the wizard opens to create one.
            invoiceConfigStatus.Click += (sender, args) =>
            {
                if (mSubscriptionModel.HasFiscalConfig)
                {
                    SubscriptionInvoiceConfigActivity.Start(this, mSubscriptionModel);
                    return;
                }

                WizardInvoiceActivity.Start(this, mSubscriptionModel);
            };

            paymentAdapter = new PaymentListAdapter(this);
            paymentAdapter.OnItemClicked += paymentModel => { PaymentViewActivity.Start(this, paymentModel, true); };

            interestFineView = FindViewById<InterestFineView>(Resource.Id.subscription_interest_fine_view);
            // Interest, fine and discount edits are not written into the model here.
            // CheckIFAnyDataIsChanged counts them through interestFineView.HasChanges, and Save
            // sends them through GetMap.
            interestFineView.OnValueChanged = EnableSave;

            fab = FindViewById<FloatingActionButton>(Resource.Id.creditCardButton);
            fab.SetImageDrawable(DrawableUtils.GetDrawable(Resource.Drawable.ic_credit_card_plus, ColorString.WHITE));

            fab.Click += (object sender, EventArgs e) =>
            {
                OpenCreditCardActivity();
            };

            valueText = FindViewById<EditText>(Resource.Id.subscription_et_value);

            dateTextView.SetPreviousView(valueText);
            dateTextView.SetNextView(descriptionText);
            // The picked date is stored as a formatted string. ValidateFields parses it back to
            // compare it with today.
            dateTextView.OnDateSelected = (sender, date) =>
            {
                mSubscriptionModel.NextDueDate = DateFormat.GetDateFormatted(date);
                EnableSave();
            };

            // End dates earlier than DateFormat.GetDateTime() cannot be picked, the same reference
            // ValidateFields uses for the due date.
            mEndDateTextView.SetMinDate(DateFormat.GetDateTime());
            mEndDateTextView.OnDateSelected += (sender, time) =>
            {
                mSubscriptionModel.EndDate = DateFormat.GetDateFormatted(time);
                EnableSave();
            };
            // Clearing the end date stores null, so EndDate is either a formatted date or null.
            mEndDateTextView.OnDateCleaned += sender =>
            {
                mSubscriptionModel.EndDate = null;
                EnableSave();
            };

            customerNameText = FindViewById<EditText>(Resource.Id.subscription_select_customer);
            // The customer is displayed but cannot be changed on this screen.
            customerNameText.Enabled = false;

            spinnerCycle = FindViewById<Spinner>(Resource.Id.subscription_spinner_cycle);

            // On screens 480 wide or narrower, the two billing checkboxes are stacked instead of
            // placed side by side.
            if (ScreenUtils.GetScreenWidth() <= 480)
            {
                ((LinearLayout)checkBoleto.Parent).Orientation = Orientation.Vertical;
            }

            // Comparing with the model makes assignments that already match it do nothing. While
            // billing is CREDIT_CARD, the toggle never reaches the model. For example, with the
            // model false and billing BOLETO, switching on sets the model true and re-evaluates
            // the menu.
            sendPaymentByPostalServiceSwitch.CheckedChange += (sender, e) =>
            {
                if (e.IsChecked != mSubscriptionModel.SendPaymentByPostalService)
                {
                    if (mSubscriptionModel.BillingType != BillingTypeEnum.CREDIT_CARD.ToString())
                    {
                        mSubscriptionModel.SendPaymentByPostalService = e.IsChecked;
                        EnableSave();
                    }
                }
            };

            // Runs last because it relies on every view field and handler assigned above.
            FillFields();
        }

        /// <summary>
        /// Opens card payment for the payment with the earliest parsed DueDate. First() throws on
        /// an empty list, but SetPayments shows the button only for a non-empty list. The analytics
        /// event is tracked after the screen is started.
        /// </summary>
        public void OpenCreditCardActivity()
        {
            var firstPayment = payments.OrderBy(arg => DateFormat.GetDateFromString(arg.DueDate)).First();

            CreditCardActivity.Start(this, firstPayment, mSubscriptionModel);

            Track.Subscription(AnalyticsEvents.SubscriptionPayWithCreditCard, mSubscriptionModel);
        }

        /// <summary>
        /// Binds the model to the views and takes the change baseline. It runs again after every
        /// server reload. currentStep records how far setup got, so the alert in the catch block
        /// reports where it stopped.
        /// </summary>
        private async void FillFields()
        {
            var currentStep = 0;

            try
            {
                ViewVisibilityUtils.SetVisible(mainLinearLayout, true);

                // Detached so that the SetSelection call below is not counted as a user edit. It
                // is re-attached later through Post.
                spinnerCycle.ItemSelected -= OnCycleItemSelected;

                // A fresh snapshot object, filled at the end only after every programmatic view
                // assignment. Side effects of those assignments therefore become part of the
                // baseline, not unsaved edits.
                oldSubscription = new SubscriptionModel();

                currentStep = 1;

                customerNameText.Text = mSubscriptionModel.Customer.Name;
                valueText.Text = ValueFormat.FormatWithCurrencySymbol(mSubscriptionModel.Value, false);

                dateTextView.Text = mSubscriptionModel.NextDueDate;
                mEndDateTextView.Text = mSubscriptionModel.EndDate;

                // An empty description shows the default title. The description handler is
                // attached afterwards, so this assignment does not write into the model.
                descriptionText.Text = !string.IsNullOrEmpty(mSubscriptionModel.Description) ? mSubscriptionModel.Description : GetString(Resource.String.subscription_default_title);

                currentStep = 2;

                // The cycle choices are the CycleEnum names, and the initial selection is the
                // position of the model's Cycle string.
                adapterCycle = new SpinnerAdapter(this, spinnerCycle, Resource.Layout.item_simple, Resource.Id.text, EnumUtils.GetListEnumString<CycleEnum>(), true);
                spinnerCycle.Adapter = adapterCycle;
                spinnerCycle.SetSelection(adapterCycle.GetPosition(mSubscriptionModel.Cycle));

                currentStep = 3;

                descriptionText.TextChanged += HandleSubscriptionTextChanged;
                valueText.TextChanged += HandleTextChanged;

                currentStep = 4;

                // The fiscal row appears only when invoices can be created, and its text reflects
                // HasFiscalConfig.
                if (InvoiceService.CanCreateFiscal())
                {
                    ViewVisibilityUtils.SetParentVisible(invoiceConfigStatus, true);

                    if (mSubscriptionModel.HasFiscalConfig)
                    {
                        invoiceConfigStatus.Text = "Configurado";
                    }
                    else
                    {
                        invoiceConfigStatus.Text = "Não configurado";
                    }
                }
                else
                {
                    ViewVisibilityUtils.SetParentVisible(invoiceConfigStatus, false);
                }

                currentStep = 5;

                sendPaymentByPostalServiceSwitch.Checked = mSubscriptionModel.SendPaymentByPostalService;
                // Card billing hides the postal option and forces the switch off. With DEBIT_CARD
                // and a stored true value, this assignment reaches the switch handler and writes
                // false into the model before the snapshot is taken.
                if (mSubscriptionModel.BillingType == BillingTypeEnum.CREDIT_CARD.ToString() || mSubscriptionModel.BillingType == BillingTypeEnum.DEBIT_CARD.ToString())
                {
                    ViewVisibilityUtils.SetVisible(postalServiceLayout, false);
                    sendPaymentByPostalServiceSwitch.Checked = false;
                }
                else
                {
                    ViewVisibilityUtils.SetVisible(postalServiceLayout, true);
                }

                currentStep = 6;

                // UNDEFINED is shown as both methods checked, matching how OnCheckedChange maps
                // two checked boxes. Any other billing type leaves both boxes unchecked.
                if (mSubscriptionModel.BillingType == BillingTypeEnum.BOLETO.ToString()) checkBoleto.Checked = true;
                else if (mSubscriptionModel.BillingType == BillingTypeEnum.CREDIT_CARD.ToString()) checkCreditCard.Checked = true;
                else if (mSubscriptionModel.BillingType == BillingTypeEnum.UNDEFINED.ToString())
                {
                    checkBoleto.Checked = true;
                    checkCreditCard.Checked = true;
                }

                currentStep = 7;

                interestFineView.SetInterestModel(mSubscriptionModel.Interest);
                interestFineView.SetFineModel(mSubscriptionModel.Fine);
                interestFineView.SetDiscountModel(mSubscriptionModel.Discount);
                
                currentStep = 8;

                // Attached only after the initial Checked assignments above, so those assignments
                // do not run OnCheckedChange.
                checkBoleto.SetOnCheckedChangeListener(this);
                checkCreditCard.SetOnCheckedChangeListener(this);

                currentStep = 9;

                // Post defers re-attaching until queued UI work has run, so the initial spinner
                // selection is not reported as a cycle change.
                spinnerCycle.Post(() => spinnerCycle.ItemSelected += OnCycleItemSelected);

                currentStep = 10;

                // The snapshot is taken last, after all bindings, and serves as the baseline for
                // CheckIFAnyDataIsChanged.
                ObjectUtils.Clone(mSubscriptionModel, oldSubscription);

                currentStep = 11;

                // Payments embedded in the model are used when present and non-empty. A null or
                // empty list triggers a server fetch.
                if (mSubscriptionModel.Payments != null && mSubscriptionModel.Payments.Data.Any())
                {
                    SetPayments(mSubscriptionModel.Payments.Data);
                }
                else
                {
                    FetchPayments();
                }
            }
            catch (Exception exception)
            {
                // Reports the failure with the step number, the calling activity and the
                // serialized model, then reloads the subscription, which runs FillFields again.
                MobileAlertManager.Alert(exception, $"SubscriptionDetailActivity.FillFields() {currentStep} - {CallingActivity?.ClassName}", MobileAlertManager.ValidateParameters(mSubscriptionModel, mSubscriptionModel?.Customer, JsonUtils.TrySerializeObject(mSubscriptionModel)));

                await UpdateSubscription();
            }
        }

        /// <summary>
        /// Runs on the main thread. The skeleton covers the list while loading. Success renders the
        /// returned list through SetPayments, and failure shows the network-problem state, whose
        /// try-again calls this method again.
        /// </summary>
        private void FetchPayments()
        {
            GarmeroMainThread.InvokeOnMainThread(async () =>
            {
                skeletonView.StartLoading();

                var objApiGenericRequest = await ApiPaymentActions.List(0, 10, mSubscriptionModel);

                if (objApiGenericRequest.ResponseRequest)
                {
                    var paymentsList = (ObjectListModel<PaymentModel>)objApiGenericRequest.ResponseList;

                    SetPayments(paymentsList.Data);
                }
                else
                {
                    skeletonView.NetworkProblem();
                }
            });
        }

        /// <summary>
        /// Reloads the subscription by Id, replaces the working model, rebinds it through
        /// FillFields, which also retakes the snapshot, and renders the returned payments. The
        /// progress dialog is dismissed on both the success and the failure path.
        /// </summary>
        private async Task GetSubscription()
        {
            skeletonView.StartLoading();

            var progressDialog = GarmeroProgressDialog.Create(this);

            var request = await ApiSubscriptionActions.Get(mSubscriptionModel.Id);

            if (request.ResponseRequest)
            {
                MobileAlertManager.TrackAction(nameof(SubscriptionDetailActivity), "GetSubscription - Payload: " + request.GarmeroRequest?.Content);

                // From here on every handler writes into the reloaded object.
                mSubscriptionModel = (SubscriptionModel)request.ResponseGet;

                FillFields();

                SetPayments(mSubscriptionModel.Payments.Data);
            }
            else
            {
                skeletonView.NetworkProblem();
                CustomToast.Create(request.ErrorMessage, ToastLength.Long);
            }

            DialogUtils.TryDismiss(progressDialog);
        }

        /// <summary>
        /// Replaces the displayed payment rows and decides the card button. For example, with
        /// credit card checked, HasBillingInfo false and 3 payments, the button shows. With
        /// HasBillingInfo true or 0 payments, it hides.
        /// </summary>
        private void SetPayments(List<PaymentModel> paymentList)
        {
            payments = paymentList;

            if (checkCreditCard.Checked && !mSubscriptionModel.HasBillingInfo && paymentList.Count > 0)
            {
                ViewVisibilityUtils.SetParentVisible(fab, true);
                fab.Show();
            }
            else
            {
                fab.Hide();
            }

            paymentAdapter.SetData(paymentList);

            var paymentListView = FindViewById<LinearLayout>(Resource.Id.payment_list_view);

            // Removes every existing row except the empty-list placeholder, so repeated calls do
            // not add rows twice.
            paymentListView
                .GetChildren()
                .Where(children => children != hasNotPaymentText)
                .ToList()
                .ForEach(ViewUtils.DetachFromParent);

            // With no payments, only the placeholder is shown and loading ends before any
            // anticipation check.
            if (paymentAdapter.IsEmpty)
            {
                ViewVisibilityUtils.SetVisible(hasNotPaymentText, true);
                skeletonView.FinishLoading();
                return;
            }

            ListUtils.BuildAdapterViews(this, paymentAdapter, true).ForEach(paymentListView.AddView);

            // Posted so the anticipation check runs after the new rows have been added to the
            // list.
            paymentListView.Post(() =>
            {
                ShowAnticipationAgreementAvaiableIfNecessary(paymentList);
            });

            skeletonView.FinishLoading();
        }

        /// <summary>
        /// Counts payments whose anticipation awaits a contract agreement. A null AnticipationInfo
        /// counts as not awaiting. With a count of 0 nothing is built. Otherwise the dialog's "see"
        /// action opens the first such payment's anticipation, and its message is singular for a
        /// count of 1 and plural above 1.
        /// </summary>
        private void ShowAnticipationAgreementAvaiableIfNecessary(List<PaymentModel> payments)
        {
            var awaitingContractAgreementCount = payments.Count(x => x.AnticipationInfo?.IsAwaitingContractAgreement() ?? false);

            if (awaitingContractAgreementCount == 0)
            {
                return;
            }

            var anticipationInfoModel = payments.First(x => x.AnticipationInfo?.IsAwaitingContractAgreement() ?? false).AnticipationInfo;

            var materialDialog = MaterialDialogManager.Create(this, Resource.String.anticipation);

            materialDialog.SetPositiveButton(Resource.String.see, () => { AnticipationHelper.ResolveAnticipationActivity(this, anticipationInfoModel.Id); });

            materialDialog.SetNegativeButton(Resource.String.no);

            if (awaitingContractAgreementCount == 1)
            {
                materialDialog.SetMessage("Esta assinatura possui uma antecipação aguardando sua assinatura");
            }
            else
            {
                materialDialog.SetMessage("Esta assinatura possui antecipações aguardando sua assinatura");
            }
        }

        /// <summary>
        /// Writes the description only when it differs, so text events that leave it unchanged do
        /// not re-evaluate the menu.
        /// </summary>
        public void HandleSubscriptionTextChanged(object sender, TextChangedEventArgs e)
        {
            if (mSubscriptionModel.Description != descriptionText.Text)
            {
                mSubscriptionModel.Description = descriptionText.Text;
                EnableSave();
            }
        }

        /// <summary>
        /// Checks run in a fixed order, and the first failure shows its own toast and returns
        /// false: value bounds from SharedPaymentConfig, interest and fine rules when a method is
        /// checked, a due date not before today, and at least one billing method.
        /// </summary>
        public bool ValidateFields()
        {
            if (string.IsNullOrEmpty(mSubscriptionModel.Value.ToString()))
            {
                CustomToast.Create("Informe o valor da cobrança", ToastLength.Long);
                return false;
            }

            if (mSubscriptionModel.Value < SharedPaymentConfig.MinPaymentValue)
            {
                var minimumValue = ValueFormat.FormatWithCurrencySymbol(SharedPaymentConfig.MinPaymentValue, false);
                CustomToast.Create(string.Format(GetString(Resource.String.input_value_message_min_value), minimumValue), ToastLength.Long);
                return false;
            }

            if (mSubscriptionModel.Value > SharedPaymentConfig.MaxPaymentValue)
            {
                var maxValue = ValueFormat.FormatWithCurrencySymbol(SharedPaymentConfig.MaxPaymentValue, false);
                CustomToast.Create(string.Format(GetString(Resource.String.input_value_message_max_value), maxValue), ToastLength.Long);
                return false;
            }

            // interestFineView validates against the current value and billing type, so it only
            // runs when some billing method is selected.
            if (checkBoleto.Checked || checkCreditCard.Checked)
            {
                if (!interestFineView.ValidateFields(mSubscriptionModel.Value, mSubscriptionModel.BillingTypeEnum))
                {
                    return false;
                }
            }

            if (!DateFormat.IsGreaterOrEqualThan(DateFormat.GetDateFromString(mSubscriptionModel.NextDueDate), DateFormat.GetDateTime()))
            {
                CustomToast.Create("A data de vencimento não pode ser anterior a data de hoje", ToastLength.Long);
                return false;
            }

            if (!checkBoleto.Checked && !checkCreditCard.Checked)
            {
                CustomToast.Create("Por favor selecione ao menos uma forma de pagamento.", ToastLength.Long);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Without changes, it only confirms the saved state and refreshes the menu, with no
        /// request. With postal sending on, the server is first asked for a confirmation message. A
        /// non-empty message asks the user before saving, and an empty one saves directly.
        /// closeAfterFinish closes the screen after the flow.
        /// </summary>
        public async Task ValidateSave(bool closeAfterFinish)
        {
            if (!CheckIFAnyDataIsChanged())
            {
                CustomToast.Create(GetString(Resource.String.info_saved), ToastLength.Long);
                EnableSave();
                return;
            }

            if (!ValidateFields())
            {
                return;
            }

            var progressDialog = GarmeroProgressDialog.Create(this);

            if (mSubscriptionModel.SendPaymentByPostalService)
            {
                // Only subscriptions with postal sending enabled need this extra round trip before
                // posting.
                var request = await ApiSubscriptionActions.GetUpdateConfirmationMessage(mSubscriptionModel);

                if (request.ResponseRequest)
                {
                    var messageModel = (MessageModel)request.ResponsePost;
                    if (!string.IsNullOrEmpty(messageModel.Message))
                    {
                        MaterialDialog materialDialog = MaterialDialogManager.Create(this, GetString(Resource.String.send_payment_by_postal_service),
                            messageModel.Message);

                        // The confirmed save creates its own progress dialog, because the outer
                        // one is dismissed at the end of this method while the confirmation is
                        // still open.
                        materialDialog.SetPositiveButton(GetString(Resource.String.continue_confirmation), new EventHandler(async (a, b) =>
                        {
                            progressDialog = GarmeroProgressDialog.Create(this);

                            await Save();

                            DialogUtils.TryDismiss(progressDialog);

                            isNecessaryUpdate = true;

                            if (closeAfterFinish)
                            {
                                CloseActivity();
                            }
                        }));

                        // Cancelling skips the save but still closes when leaving was requested.
                        materialDialog.SetNegativeButton(GetString(Resource.String.cancel), new EventHandler((sender, e) =>
                        {
                            if (closeAfterFinish)
                            {
                                CloseActivity();
                            }
                        }));
                    }
                    else
                    {
                        await Save();

                        if (closeAfterFinish)
                        {
                            CloseActivity();
                        }
                    }
                }
                else
                {
                    // On a failed confirmation request, nothing is saved and the screen stays
                    // open.
                    CustomToast.Create(request.ErrorMessage, ToastLength.Long);
                }
            }
            else
            {
                await Save();

                if (closeAfterFinish)
                {
                    CloseActivity();
                }
            }

            DialogUtils.TryDismiss(progressDialog);
        }

        /// <summary>
        /// Posts the model together with the interest and fine map. On success, it refreshes the
        /// postal row, the interest views and the payment list from the response. It then hands the
        /// response, the working model and the snapshot to ObjectUtils.Clone, the helper FillFields
        /// uses for the baseline, before re-evaluating the menu.
        /// </summary>
        public async Task Save()
        {
            var request = await ApiSubscriptionActions.Post(mSubscriptionModel, interestFineView.GetMap());

            if (request.ResponseRequest)
            {
                var subscriptionModel = (SubscriptionModel)request.ResponsePost;

                isNecessaryUpdate = true;

                // The postal row visibility follows the working model's billing type, the same
                // rule FillFields and OnCheckedChange use.
                if (mSubscriptionModel.BillingType == BillingTypeEnum.CREDIT_CARD.ToString() ||
                    mSubscriptionModel.BillingType == BillingTypeEnum.DEBIT_CARD.ToString())
                {
                    ViewVisibilityUtils.SetVisible(postalServiceLayout, false);
                }
                else
                {
                    ViewVisibilityUtils.SetVisible(postalServiceLayout, true);
                }

                interestFineView.SetInterestModel(subscriptionModel.Interest);
                interestFineView.SetFineModel(subscriptionModel.Fine);
                interestFineView.SetDiscountModel(subscriptionModel.Discount);

                SetPayments(subscriptionModel.Payments.Data);

                ObjectUtils.Clone(subscriptionModel, mSubscriptionModel, oldSubscription);
                EnableSave();
                CustomToast.Create(GetString(Resource.String.info_saved), ToastLength.Long);
            }
            else
            {
                CustomToast.Create(request.ErrorMessage, ToastLength.Long);
            }
        }

        /// <summary>
        /// The mask helper receives this handler itself. The masked text is then parsed into Value,
        /// which ValidateFields checks against the allowed bounds.
        /// </summary>
        private void HandleTextChanged(object sender, TextChangedEventArgs e)
        {
            EditTextUtils.ApplyMoneyMask(valueText, HandleTextChanged);

            mSubscriptionModel.Value = DecimalUtils.ToDecimal(valueText.Text);

            EnableSave();
        }

        /// <summary>
        /// A true result from ObjectUtils.Compare is treated as a difference. Any pending change in
        /// interestFineView also counts as a change.
        /// </summary>
        private bool CheckIFAnyDataIsChanged()
        {
            return ObjectUtils.Compare(mSubscriptionModel, oldSubscription) || interestFineView.HasChanges;
        }

        /// <summary>
        /// Delete starts visible, and EnableSave later swaps it with Save as edits come and go.
        /// </summary>
        public override void OnCreateMenu(IMenu item)
        {
            DeleteItem.SetVisible(true);
            base.OnCreateMenu(item);
        }

        private void OnCycleItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            // The adapter maps the selected position back to the cycle string stored in the model.
            mSubscriptionModel.Cycle = adapterCycle[e.Position];
            EnableSave();
        }

        /// <summary>
        /// Maps the two checkboxes to one billing type: both checked gives UNDEFINED, one checked
        /// gives that type, and neither gives null, which ValidateFields rejects. For example, from
        /// BOLETO, checking credit card gives UNDEFINED, and then unchecking boleto gives
        /// CREDIT_CARD, which hides the postal row.
        /// </summary>
        public void OnCheckedChange(CheckBoxIcon checkboxIcon, bool isChecked)
        {
            if (checkboxIcon == checkBoleto)
            {
                if (isChecked)
                {
                    if (checkCreditCard.Checked)
                    {
                        mSubscriptionModel.BillingType = BillingTypeEnum.UNDEFINED.ToString();
                    }
                    else
                    {
                        mSubscriptionModel.BillingType = BillingTypeEnum.BOLETO.ToString();
                    }
                }
                else if (checkCreditCard.Checked)
                {
                    mSubscriptionModel.BillingType = BillingTypeEnum.CREDIT_CARD.ToString();
                }
                else
                {
                    mSubscriptionModel.BillingType = null;
                }
            }
            else if (checkboxIcon == checkCreditCard)
            {
                if (isChecked)
                {
                    if (checkBoleto.Checked)
                    {
                        mSubscriptionModel.BillingType = BillingTypeEnum.UNDEFINED.ToString();
                    }
                    else
                    {
                        mSubscriptionModel.BillingType = BillingTypeEnum.CREDIT_CARD.ToString();
                    }
                }
                else if (checkBoleto.Checked)
                {
                    mSubscriptionModel.BillingType = BillingTypeEnum.BOLETO.ToString();
                }
                else
                {
                    mSubscriptionModel.BillingType = null;
                }
            }

            // The billing type is already set when the switch is forced off. For card billing, the
            // switch handler therefore leaves SendPaymentByPostalService in the model unchanged.
            if (mSubscriptionModel.BillingType == BillingTypeEnum.CREDIT_CARD.ToString() ||
                mSubscriptionModel.BillingType == BillingTypeEnum.DEBIT_CARD.ToString())
            {
                ViewVisibilityUtils.SetVisible(postalServiceLayout, false);
                sendPaymentByPostalServiceSwitch.Checked = false;
            }
            else
            {
                ViewVisibilityUtils.SetVisible(postalServiceLayout, true);
            }

            EnableSave();
        }

        public override bool OnMenuItemSelected(IMenuItem item)
        {
            // While online, Delete and Save are handled here, and any other item goes to the base
            // class. While offline, Delete and Save show the no-connection toast.
            if (ConnectionUtils.IsNetworkAvailable())
            {
                if (item == DeleteItem)
                {
                    // When payments have pending invoices, a warning is shown first, and
                    // confirming it leads to the same delete confirmation.
                    if (mSubscriptionModel.HasPaymentsWithPendingInvoices)
                    {
                        InvoiceOriginRemoveWarningDialog.Create(this, ShowConfirmDeleteDialog).Show(mSubscriptionModel);
                    }
                    else
                    {
                        ShowConfirmDeleteDialog();
                    }

                    return true;
                }

                if (item == SaveItem)
                {
                    // A menu save never closes the screen, unlike the save offered on exit.
                    RunOnUiThread(async () =>
                    {
                        await ValidateSave(false);
                    });
                    return true;
                }

                return base.OnMenuItemSelected(item);
            }

            if (item == DeleteItem || item == SaveItem)
            {
                CustomToast.Create(GetString(Resource.String.do_not_have_internet_connection), ToastLength.Long);
                return true;
            }

            return base.OnMenuItemSelected(item);
        }

        /// <summary>
        /// Uses the same unsaved-changes check as the back button before handing off to the base
        /// class.
        /// </summary>
        public override void OnHomeButtonClick()
        {
            AlertCaseExitWithoutSave();
            base.OnHomeButtonClick();
        }

        /// <summary>
        /// Builds the delete confirmation from a message and a switch that starts on. The switch
        /// state becomes deletePendingPayments in Delete.
        /// </summary>
        private void ShowConfirmDeleteDialog()
        {
            layoutDelete = new LinearLayout(this)
            {
                Orientation = Orientation.Vertical
            };

            TextView textView = new TextView(this)
            {
                Text = GetString(Resource.String.subscription_confirm_delete)
            };
            textView.SetTextSize(ComplexUnitType.Sp, 14);
            textView.SetTextColor(ColorUtils.GetColor(ColorString.BLACK_54));

            var mParams = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent);
            // 8 dp bottom margin separates the message from the switch.
            mParams.SetMargins(0, 0, 0, PixelConvert.DpToPx(8));
            textView.LayoutParameters = mParams;

            SwitchCompat switchBox = new SwitchCompat(this)
            {
                Checked = true,
                Text = GetString(Resource.String.subscription_confirm_show_message),
            };
            switchBox.SetTextSize(ComplexUnitType.Sp, 12);
            switchBox.SetTextColor(ColorUtils.GetColor(ColorString.BLACK_54));

            layoutDelete.AddView(textView);
            layoutDelete.AddView(switchBox);

            MaterialDialog materialDialog = MaterialDialogManager.Create(this, GetString(Resource.String.action_subscription_delete));
            materialDialog.SetContentView(layoutDelete);

            materialDialog.SetNegativeButton(GetString(Resource.String.cancel));
            materialDialog.SetPositiveButton(GetString(Resource.String.delete), async (a, b) => await Delete(switchBox.Checked));
        }

        /// <summary>
        /// The delete counts as successful only when the request succeeded and the response reports
        /// Deleted. Success flags the change, closes and toasts. Failure shows the server's error
        /// and stays on the screen.
        /// </summary>
        public async Task Delete(bool deletePendingPayments)
        {
            var progressDialog = GarmeroProgressDialog.Create(this);

            ApiGenericRequest objApiGenericRequest = await ApiSubscriptionActions.Delete(mSubscriptionModel.Id, deletePendingPayments);
            // The success check reads ResponseRequest and ResponseDelete.Deleted from the request.
            if (objApiGenericRequest.ResponseRequest && objApiGenericRequest.ResponseDelete.Deleted)
            {
                isNecessaryUpdate = true;

                CloseActivity();
                CustomToast.Create(GetString(Resource.String.subscription_has_been_deleted), ToastLength.Long);
            }
            else
            {
                CustomToast.Create(objApiGenericRequest.ErrorMessage, ToastLength.Long);
            }

            DialogUtils.TryDismiss(progressDialog);
        }

        /// <summary>
        /// With unsaved changes, the user may save and close, or close and discard the changes.
        /// Without changes, the screen closes at once. If validation fails on the save path, the
        /// screen stays open.
        /// </summary>
        public void AlertCaseExitWithoutSave()
        {
            if (CheckIFAnyDataIsChanged())
            {
                MaterialDialog materialDialog = MaterialDialogManager.Create(this, GetString(Resource.String.action_subscription_save),
                    GetString(Resource.String.subscription_exit_without_save));
                materialDialog.SetPositiveButton(GetString(Resource.String.confirm), new EventHandler(async (a, b) =>
                {
                    await ValidateSave(true);
                }));
                materialDialog.SetNegativeButton(GetString(Resource.String.close), new EventHandler((a, b) =>
                {
                    CloseActivity();
                }));
            }
            else
            {
                CloseActivity();
            }
        }

        /// <summary>
        /// Base back handling is not called, so closing happens only through CloseActivity.
        /// </summary>
        public override void OnBackPressed()
        {
            AlertCaseExitWithoutSave();
        }

        /// <summary>
        /// Does nothing before the menu exists, so handlers firing during setup are harmless.
        /// Otherwise exactly one of Save and Delete is visible.
        /// </summary>
        public void EnableSave()
        {
            if (SaveItem == null)
            {
                return;
            }

            if (CheckIFAnyDataIsChanged())
            {
                SaveItem.SetVisible(true);
                DeleteItem.SetVisible(false);
            }
            else
            {
                SaveItem.SetVisible(false);
                DeleteItem.SetVisible(true);
            }
        }

        /// <summary>
        /// Reloads the subscription from the server and flags the change so that closing reports
        /// it, then refreshes the menu for the rebound state.
        /// </summary>
        public override async void OnNecessaryUpdate()
        {
            base.OnNecessaryUpdate();

            await GetSubscription();
            isNecessaryUpdate = true;

            EnableSave();
        }

        /// <summary>
        /// Also the reload path that FillFields takes after a failure.
        /// </summary>
        public async Task UpdateSubscription()
        {
            await GetSubscription();
        }

        /// <summary>
        /// Reports a needed update only when a save, delete or reload has set the flag, then closes
        /// with the right-side transition.
        /// </summary>
        public void CloseActivity()
        {
            if (isNecessaryUpdate)
            {
                SetNecessaryUpdate();
            }

            ActivityUtils.CloseActivityToRight(this);
        }

        /// <summary>
        /// Loads the subscription by Id on the main thread. A null result opens nothing.
        /// </summary>
        public static void Start(Android.App.Activity activity, string subscriptionId)
        {
            GarmeroMainThread.InvokeOnMainThread(async () =>
            {
                var subscriptionModel = await SubscriptionHelper.Get(activity, subscriptionId);
                if (subscriptionModel != null)
                {
                    Start(activity, subscriptionModel);
                }
            });
        }

        /// <summary>
        /// The model travels in the intent and is read back in OnCreate. Starting for a result lets
        /// the caller receive REQUEST_CODE on return.
        /// </summary>
        public static void Start(Android.App.Activity activity, SubscriptionModel subscriptionModel)
        {
            var intent = new Android.Content.Intent(activity, typeof(SubscriptionDetailActivity));
            IntentUtils.PutModel(intent, subscriptionModel);
            activity.StartActivityForResult(intent, REQUEST_CODE);
        }
    }
}
