/*
 * Shows a read-only summary of an invoice that is about to be created and submits it when the user
 * confirms. Start asks CustomerInvoiceHelper.GetSaveSummary for a WizardInvoiceSummaryModel, then
 * launches the activity with that summary and the CreateInvoiceModel in the intent. OnCreate binds
 * the views, wires the switch and the button, and calls FillFields, which builds rows for the
 * payment, installment, subscription or standalone case and for the taxes. The switch and
 * FillFields both write UpdatePayment on the shared CreateInvoiceModel. CreateInvoice reads that
 * flag for validation, sends the model to the API, and picks where to go next from the kind of
 * invoice and the response.
 */
using System;
using Android.App;
using Android.OS;
using Android.Runtime;
using Android.Widget;
using Garmero.Core;
using Garmero.Droid.Components.SnackBar;
using Garmero.Droid.Components.TextViews;
using Garmero.Droid.Utils.Views;
using Garmero.Droid.Views.LayoutParams;
using Java.Net;
using Xamarin.Essentials;
using Garmero.Droid.Components;

namespace Garmero.Droid
{
    [Activity( Theme = "@style/MyTheme.NoWindowTranslucentStatus" )]
    public class CreateInvoiceSummaryActivity : BaseCompatActivity
    {
        /// <summary>
        /// Passed to StartActivityForResult in Start, so the calling activity can recognise the
        /// result of this screen.
        /// </summary>
        public static readonly int REQUEST_CODE = 411;

        /// <summary>
        /// Model sent to the API in CreateInvoice. Its WizardInvoiceModel.UpdatePayment flag is
        /// changed by FillFields and by the switch.
        /// </summary>
        private CreateInvoiceModel mCreateInvoiceModel;
        /// <summary>
        /// Computed summary values such as the invoice value, taxes and payment values. This class
        /// only reads it.
        /// </summary>
        private WizardInvoiceSummaryModel mWizardInvoiceSummaryModel;

        private GarmeroDisplayText mServicesDescription;
        private GarmeroDisplayText mEffectiveDate;
        private GarmeroDisplayText mInvoiceValue;
        private GarmeroDisplayText mTotalTaxValue;
        /// <summary>
        /// Shown only when the total retained tax is above zero, with text built by the taxes
        /// model.
        /// </summary>
        private TextView mTaxRetainedInfo;

        /// <summary>
        /// Its checked state decides whether mUpdatedBillingValueText shows the updated or the
        /// current payment value, and it sets UpdatePayment.
        /// </summary>
        private AndroidX.AppCompat.Widget.SwitchCompat mApplyValueOnPaymentsSwitch;
        /// <summary>
        /// Shared by two cases: the payment value chosen through the switch, or the invoice net
        /// value for standalone invoices.
        /// </summary>
        private GarmeroDisplayText mUpdatedBillingValueText;

        private GarmeroDisplayText mDeductionsValue;
        private GarmeroDisplayText mBaseFiscalValue;
        private GarmeroDisplayText mRentainIss;

        private GarmeroButton mSyncButton;

        /// <summary>
        /// Layout inflated by BaseCompatActivity. Every FindViewById below expects its ids.
        /// </summary>
        protected override int LayoutResource => Resource.Layout.layout_initial_required_config_info;

        protected override void OnCreate( Bundle savedInstanceState )
        {
            base.OnCreate( savedInstanceState );

            OverridePendingTransition( Resource.Animation.fadein, Resource.Animation.fadein );

            SetToolbarTitle( Resource.String.title_resume );

            // Read without an explicit key, matching the keyless PutModel call in Start. The
            // CreateInvoiceModel uses CREATE_INVOICE_MODEL for both writing and reading.
            mWizardInvoiceSummaryModel = IntentUtils.GetModel<WizardInvoiceSummaryModel>( Intent );

            mCreateInvoiceModel = IntentUtils.GetModel<CreateInvoiceModel>( Intent, IntentModelKeys.CREATE_INVOICE_MODEL );

            mServicesDescription = FindViewById<GarmeroDisplayText>( Resource.Id.text_services_description );
            mEffectiveDate = FindViewById<GarmeroDisplayText>( Resource.Id.text_effective_date );
            mInvoiceValue = FindViewById<GarmeroDisplayText>( Resource.Id.text_invoice_value );
            mTotalTaxValue = FindViewById<GarmeroDisplayText>( Resource.Id.text_tax_value );
            mTaxRetainedInfo = FindViewById<TextView>( Resource.Id.text_tax_retained_info );

            mApplyValueOnPaymentsSwitch = FindViewById<AndroidX.AppCompat.Widget.SwitchCompat>( Resource.Id.switch_package );
            // GetAdjetive( true ) fills a word into the label; FillFields and SetTaxes call it
            // with false for their own texts.
            mApplyValueOnPaymentsSwitch.Text = "Atualizar valor " + this.mCreateInvoiceModel.GetAdjetive( true ) + " com os impostos já descontados";
            // Fires only when the user or code toggles the switch. The initial flag value comes
            // from FillFields, not from this handler.
            mApplyValueOnPaymentsSwitch.CheckedChange += ( sender, args ) =>
            {
                OnApplyValueOnPaymentsCheckedChanged( args.IsChecked );
                mCreateInvoiceModel.WizardInvoiceModel.UpdatePayment = args.IsChecked;
            };

            mUpdatedBillingValueText = FindViewById<GarmeroDisplayText>( Resource.Id.text_update_billing_value );

            mDeductionsValue = FindViewById<GarmeroDisplayText>( Resource.Id.text_deductions_value );
            mBaseFiscalValue = FindViewById<GarmeroDisplayText>( Resource.Id.text_fiscal_base_value );
            mRentainIss = FindViewById<GarmeroDisplayText>( Resource.Id.text_rentainIss );

            mSyncButton = FindViewById<GarmeroButton>( Resource.Id.button_sync );
            // Each tap starts CreateInvoice, which may validate, call the API and close the
            // screen.
            mSyncButton.OnClick = CreateInvoice;

            // A subscription created outside the wizard gets its own title and a "create" button
            // label instead of the defaults.
            if ( !mCreateInvoiceModel.IsWizard && mCreateInvoiceModel.IsSubscription )
            {
                SetToolbarTitle( Resource.String.new_subscription_invoice_create_title );
                mSyncButton.SetText( Resource.String.create );
            }

            // Must run after every view field above is bound, because FillFields and its helpers
            // use them directly.
            FillFields();
        }

        /// <summary>
        /// Picks one of four hints, installment or single payment crossed with updated or current
        /// value. It then shows either UpdatedPaymentValue or CurrentPaymentValue from the summary.
        /// </summary>
        private void OnApplyValueOnPaymentsCheckedChanged( bool apply )
        {
            if ( apply )
            {
                if ( mCreateInvoiceModel.ChargeType.IsInstallment() )
                    mUpdatedBillingValueText.SetHint( Resource.String.create_invoice_updated_installment_payment_value );
                else
                    mUpdatedBillingValueText.SetHint( Resource.String.create_invoice_updated_payment_value );
                mUpdatedBillingValueText.SetText( ValueFormat.FormatWithCurrencySymbol( mWizardInvoiceSummaryModel.UpdatedPaymentValue, false ) );
            }
            else
            {
                if ( mCreateInvoiceModel.ChargeType.IsInstallment() )
                    mUpdatedBillingValueText.SetHint( Resource.String.create_invoice_current_installment_payment_value );
                else
                    mUpdatedBillingValueText.SetHint( Resource.String.create_invoice_current_payment_value );
                mUpdatedBillingValueText.SetText( ValueFormat.FormatWithCurrencySymbol( mWizardInvoiceSummaryModel.CurrentPaymentValue, false ) );
            }
        }

        private void FillFields()
        {
            // Runs first so the header and the domain rows are added before the value fields are
            // filled.
            SetDomainDetails();

            // An empty or null description hides the field instead of showing a blank value.
            if ( string.IsNullOrEmpty( mWizardInvoiceSummaryModel.ServiceDescription ) )
                ViewVisibilityUtils.SetVisible( mServicesDescription, false );
            else
                mServicesDescription.SetText( mWizardInvoiceSummaryModel.ServiceDescription );

            // Standalone invoices have a concrete effective date. The other kinds show the
            // summary's estimated-date description text.
            if ( mCreateInvoiceModel.IsStandalone )
                mEffectiveDate.SetText( DateFormat.GetDateStringFormatted( mWizardInvoiceSummaryModel.EffectiveDate ) );
            else
                mEffectiveDate.SetText( mWizardInvoiceSummaryModel.EstimatedEffectiveDateDescription );

            FindViewById<GarmeroDisplayText>( Resource.Id.text_issValue ).SetText( ValueFormat.FormatPercentage( mWizardInvoiceSummaryModel.Taxes.IssTax ) );

            mInvoiceValue.SetHint( "Valor da nota fiscal " + mCreateInvoiceModel.GetAdjetive( false ) );
            mInvoiceValue.SetText( ValueFormat.FormatWithCurrencySymbol( mWizardInvoiceSummaryModel.Value, false ) );

            SetTaxes();

            // Sets the flag to the same condition that shows the switch below, so payment updating
            // can only be on when the switch is offered.
            mCreateInvoiceModel.WizardInvoiceModel.UpdatePayment = mWizardInvoiceSummaryModel.PaymentValueNeedsToBeUpdated && !mCreateInvoiceModel.IsStandalone;

            if ( mWizardInvoiceSummaryModel.PaymentValueNeedsToBeUpdated && !mCreateInvoiceModel.IsStandalone )
            {
                // Reading Checked raises no event, so this call syncs the hint and value text with
                // the switch's current state by hand.
                OnApplyValueOnPaymentsCheckedChanged( mApplyValueOnPaymentsSwitch.Checked );

                ViewVisibilityUtils.SetVisible( mApplyValueOnPaymentsSwitch, true );
                ViewVisibilityUtils.SetVisible( mUpdatedBillingValueText, true );
            }
            else
            {
                ViewVisibilityUtils.SetVisible( mApplyValueOnPaymentsSwitch, false );

                ViewVisibilityUtils.SetVisible( mUpdatedBillingValueText, false );

                // Standalone invoices reuse the hidden field to show the net value. For example, a
                // value of 1000 with 150 in retained taxes shows 850.
                if ( mCreateInvoiceModel.IsStandalone )
                {
                    ViewVisibilityUtils.SetVisible( mUpdatedBillingValueText, true );
                    mUpdatedBillingValueText.SetHint( "Valor Líquido da Nota Fiscal" );
                    mUpdatedBillingValueText.SetText( ValueFormat.FormatWithCurrencySymbol( mWizardInvoiceSummaryModel.Value - mWizardInvoiceSummaryModel.Taxes.TotalRetainedTaxesValue, false ) );
                }
            }

            mDeductionsValue.SetText( ValueFormat.FormatWithCurrencySymbol( mWizardInvoiceSummaryModel.Deductions, true ) );
            mBaseFiscalValue.SetText( ValueFormat.FormatWithCurrencySymbol( mWizardInvoiceSummaryModel.InvoiceCalculationBase, false ) );
            mRentainIss.SetText( mWizardInvoiceSummaryModel.Taxes.RetainIss ? "Sim" : "Não" );

            var invoiceFeeText = FindViewById<GarmeroDisplayText>( Resource.Id.text_invoice_fee );
            var invoiceFeeHintText = FindViewById<TextView>( Resource.Id.text_invoice_fee_hint );
            var invoiceDueDateTemporaryEmission = FindViewById<TextView>( Resource.Id.text_invoice_due_date_emission );

            // The invoice fee comes from the account configuration in UserSharedSettings, not from
            // the summary. It and its hint are hidden for subscriptions.
            invoiceFeeText.SetText( ValueFormat.FormatWithCurrencySymbol( UserSharedSettings.AccountConfig.FeeConfig.InvoiceFee, true ) );
            ViewVisibilityUtils.SetVisible( invoiceFeeText, !mCreateInvoiceModel.IsSubscription );
            ViewVisibilityUtils.SetVisible( invoiceFeeHintText, !mCreateInvoiceModel.IsSubscription );

            // The temporary-emission due date notice applies only to subscriptions whose payment
            // value needs updating.
            ViewVisibilityUtils.SetVisible( invoiceDueDateTemporaryEmission, mCreateInvoiceModel.IsSubscription && mWizardInvoiceSummaryModel.PaymentValueNeedsToBeUpdated );

            var invoiceMonetaryValuesContainer = FindViewById<HeaderLineDivisorView>( Resource.Id.layout_invoice_monetary_values_container );
            // The monetary values container is shown when at least one of its three optional
            // children is visible, and hidden otherwise.
            if ( ViewVisibilityUtils.IsVisible( invoiceFeeText ) || ViewVisibilityUtils.IsVisible( invoiceFeeHintText ) || ViewVisibilityUtils.IsVisible( invoiceDueDateTemporaryEmission ) )
                ViewVisibilityUtils.SetVisible( invoiceMonetaryValuesContainer, true );
            else
                ViewVisibilityUtils.SetVisible( invoiceMonetaryValuesContainer, false );
        }

        /// <summary>
        /// Checks the kinds in a fixed order and the first true flag wins. If none is set, the
        /// header keeps its layout text and no rows are added.
        /// </summary>
        private void SetDomainDetails()
        {
            var headerLine = FindViewById<HeaderLineDivisorView>( Resource.Id.headeline_domain_detail );

            if ( mCreateInvoiceModel.IsPayment )
            {
                headerLine.HeaderText = "Informações da cobrança";
                SetDetachedDetails();
            }
            else if ( mCreateInvoiceModel.IsInstallment )
            {
                headerLine.HeaderText = "Informações do parcelamento";
                SetInstalmentDetails();
            }
            else if ( mCreateInvoiceModel.IsSubscription )
            {
                headerLine.HeaderText = "Informações da assinatura";
                SetRecurrentDetails();
            }
            else if ( mCreateInvoiceModel.IsStandalone )
            {
                headerLine.HeaderText = "Informações";
                SetStandaloneDetails();
            }
        }

        /// <summary>
        /// Hides the dynamic details container and writes only the customer name into the static
        /// description field.
        /// </summary>
        private void SetStandaloneDetails()
        {
            ViewVisibilityUtils.SetVisible( FindViewById<LinearLayout>( Resource.Id.layout_domain_details_container ), false );

            GarmeroDisplayText.Set( View, Resource.Id.text_description, mCreateInvoiceModel.Customer.Name );
        }

        /// <summary>
        /// Appends customer, value and due-date rows taken from the PaymentModel to the details
        /// container.
        /// </summary>
        private void SetDetachedDetails()
        {
            var domainDetailsContainer = FindViewById<LinearLayout>( Resource.Id.layout_domain_details_container );
            var detachedModel = this.mCreateInvoiceModel.PaymentModel;

            AddTextOnContainer( Resource.String.customer, detachedModel.Customer.Name, domainDetailsContainer );
            AddTextOnContainer( Resource.String.label_payment_value, ValueFormat.FormatWithCurrencySymbol( detachedModel.Value ), domainDetailsContainer );
            AddTextOnContainer( Resource.String.electronic_invoices_request_due_date, DateFormat.GetDateStringFormatted( detachedModel.DueDate ), domainDetailsContainer );
        }

        /// <summary>
        /// Appends five rows from the InstallmentModel: customer, total value, per-installment
        /// value, installment count and due day of the month.
        /// </summary>
        private void SetInstalmentDetails()
        {
            var domainDetailsContainer = FindViewById<LinearLayout>( Resource.Id.layout_domain_details_container );
            var instalmentModel = this.mCreateInvoiceModel.InstallmentModel;

            AddTextOnContainer( Resource.String.customer, instalmentModel.GetCustomerModel().Name, domainDetailsContainer );
            AddTextOnContainer( Resource.String.label_instalment_total_value, ValueFormat.FormatWithCurrencySymbol( instalmentModel.Value ), domainDetailsContainer );
            AddTextOnContainer( Resource.String.label_installment_value, ValueFormat.FormatWithCurrencySymbol( instalmentModel.PaymentValue ), domainDetailsContainer );
            AddTextOnContainer( Resource.String.electronic_invoices_request_total_instalment_count, instalmentModel.InstallmentCount.ToString(), domainDetailsContainer );
            AddTextOnContainer( Resource.String.electronic_invoices_request_installments_due_day, instalmentModel.ExpirationDay.ToString(), domainDetailsContainer );
        }

        /// <summary>
        /// Appends customer, value, translated cycle and next due date from the SubscriptionModel
        /// as rows.
        /// </summary>
        private void SetRecurrentDetails()
        {
            var domainDetailsContainer = FindViewById<LinearLayout>( Resource.Id.layout_domain_details_container );
            var recurrentModel = this.mCreateInvoiceModel.SubscriptionModel;

            AddTextOnContainer( Resource.String.customer, recurrentModel.Customer.Name, domainDetailsContainer );
            AddTextOnContainer( Resource.String.label_subscription_value, ValueFormat.FormatWithCurrencySymbol( recurrentModel.Value ), domainDetailsContainer );
            AddTextOnContainer( Resource.String.title_subscription_cycle, recurrentModel.Cycle.Translate(), domainDetailsContainer );
            AddTextOnContainer( Resource.String.electronic_invoices_request_subscription_effective_invoice_date, DateFormat.GetDateStringFormatted( recurrentModel.NextDueDate ), domainDetailsContainer );
        }

        private void SetTaxes()
        {
            var taxesLayout = FindViewById<LinearLayout>( Resource.Id.layout_taxes_details_container );

            // Each call makes the parent of the taxes layout visible again. If every percentage is
            // zero, that parent keeps its visibility from the layout.
            void AddTax( string title, decimal percentege, decimal value )
            {
                ViewVisibilityUtils.SetParentVisible( taxesLayout, true );

                // Each row shows the formatted percentage followed by the formatted amount in
                // parentheses.
                AddTextOnContainer( title, ValueFormat.FormatPercentage( percentege ) + " (" + ValueFormat.FormatWithCurrencySymbol( value, true ) + ")", taxesLayout );
            }

            var taxes = mWizardInvoiceSummaryModel.Taxes;
            // Taxes with a zero percentage get no row. The others are added in this fixed order:
            // COFINS, CSLL, INSS, IR, PIS.
            if ( !taxes.CofinsPercentage.IsZero() )
                AddTax( "COFINS", taxes.CofinsPercentage, taxes.CofinsValue );
            if ( !taxes.CsllPercentage.IsZero() )
                AddTax( "CSLL", taxes.CsllPercentage, taxes.CsllValue );
            if ( !taxes.InssPercentage.IsZero() )
                AddTax( "INSS", taxes.InssPercentage, taxes.InssValue );
            if ( !taxes.IrPercentage.IsZero() )
                AddTax( "IR", taxes.IrPercentage, taxes.IrValue );
            if ( !taxes.PisPercentage.IsZero() )
                AddTax( "PIS", taxes.PisPercentage, taxes.PisValue );

            var taxesTitle = FindViewById<HeaderLineDivisorView>( Resource.Id.headerline_taxes );
            taxesTitle.HeaderText = "Impostos retidos " + mCreateInvoiceModel.GetAdjetive( false );

            // The total is written even when it is zero; only the explanatory text below depends
            // on it being positive.
            mTotalTaxValue.SetText( ValueFormat.FormatWithCurrencySymbol( mWizardInvoiceSummaryModel.Taxes.TotalRetainedTaxesValue ) );

            if ( mWizardInvoiceSummaryModel.Taxes.TotalRetainedTaxesValue > 0M )
            {
                ViewVisibilityUtils.SetVisible( mTaxRetainedInfo, true );
                mTaxRetainedInfo.Text = mWizardInvoiceSummaryModel.Taxes.BuildRetainedTaxesInfoText();
            }
            else
                ViewVisibilityUtils.SetVisible( mTaxRetainedInfo, false );
        }

        /// <summary>
        /// Resolves the string resource, then defers to the string overload.
        /// </summary>
        private void AddTextOnContainer( int titleResId, string value, LinearLayout container )
        {
            AddTextOnContainer( AndroidString.Get( titleResId ), value, container );
        }

        /// <summary>
        /// Each call creates a new view and appends it to the end of the container, so rows appear
        /// in call order.
        /// </summary>
        private void AddTextOnContainer( string title, string value, LinearLayout container )
        {
            var textView = new GarmeroDisplayText( this );
            textView.SetHint( title );
            textView.SetText( value );

            container.AddView( textView );

            // The 16 dp top margin is applied after AddView, once the view has layout params from
            // the container.
            ViewMarginUtils.SetMarginTopInDp( textView, 16 );
        }

        /// <summary>
        /// The method is async void because it is the button handler, so nothing awaits it.
        /// </summary>
        private async void CreateInvoice()
        {
            // Validation runs only when the payment value will be updated, using the updated value
            // and the billing type. On failure a snackbar shows the validator message and no
            // request is sent.
            if ( mCreateInvoiceModel.WizardInvoiceModel.UpdatePayment && !PaymentCreationValueValidator.IsValid( mWizardInvoiceSummaryModel.UpdatedPaymentValue, mCreateInvoiceModel.BillingType, out string message ) )
            {
                GarmeroSnackbar.Build( this )
                    .WithText( message )
                    .Show();

                return;
            }

            // The dialog stays up during the API call and is dismissed once the await returns,
            // before the result is checked.
            var progressDialog = GarmeroProgressDialog.Create( this );

            var request = await ApiCustomerInvoiceActions.Create( mCreateInvoiceModel );

            DialogUtils.TryDismiss( progressDialog );

            if ( request.ResponseRequest )
            {
                // Runs before any branch, so the wizard activity is closed with an update on every
                // successful path.
                CloseActivityWithUpdate<WizardInvoiceActivity>();

                if ( mCreateInvoiceModel.IsSubscription )
                {
                    // With a fiscal config, the response is cast to SubscriptionFiscalConfigModel
                    // and handed back through SetNecessaryUpdate before this screen closes.
                    if ( mCreateInvoiceModel.SubscriptionModel.HasFiscalConfig )
                    {
                        var fiscalConfig = ObjectUtils.Cast<SubscriptionFiscalConfigModel>( request.ResponsePost );

                        SetNecessaryUpdate( BundleUtils.CreateModel( fiscalConfig ) );

                        ActivityUtils.CloseActivityToRight( this );
                    }
                    else
                    {
                        CustomToast.Create( "A emissão de nota fiscal para essa assinatura foi criada com sucesso" );

                        ActivityUtils.CloseActivityToRight( this );
                    }

                    return;
                }

                // An installment invoiced per payment produces several invoices, so only a toast
                // is shown and no single invoice is opened.
                if ( mCreateInvoiceModel.IsInstallment && !this.mCreateInvoiceModel.WizardInvoiceModel.InvoiceOnceForAllPayments )
                {
                    CustomToast.Create( "Notas fiscais criadas com sucesso!" );

                    ActivityUtils.CloseActivityToRight( this );

                    return;
                }

                // The standalone case closes this screen right away. Feedback is delayed 350 ms
                // through ActionUtils.RunAfter.
                if ( mCreateInvoiceModel.IsStandalone )
                {
                    SetNecessaryUpdate();

                    ActivityUtils.CloseActivity( this );

                    void action()
                    {
                        // With no navigation activity available, a toast confirms the scheduling.
                        // Otherwise an indefinite snackbar is shown there with a "see invoice"
                        // action label.
                        if ( NavigationActivity.IsNull() )
                            CustomToast.Create( "Nota fiscal agendada com sucesso" );
                        else
                        {
                            GarmeroSnackbar.Build( NavigationActivity )
                                .WithText( Core.CustomerInvoiceHelper.GetStandaloneCreationSuccessText( mCreateInvoiceModel ) )
                                .WithLength( GarmeroSnackbarLength.INDEFINITE )
                                .WithActionText( Resource.String.label_see_invoice )
                                .Show();
                        }
                    }

                    ActionUtils.RunAfter( action, 350 );

                    return;
                }

                // The remaining cases get a single CustomerInvoiceModel back. It is opened from
                // the first open activity in this order: payment view, installment detail,
                // subscription detail, then the navigation activity.
                var invoiceModel = ObjectUtils.Cast<CustomerInvoiceModel>( request.ResponsePost );

                if ( IsActivityOpened(out PaymentViewActivity paymentViewActivity ) )
                {
                    // Only the payment view and the navigation activity pass their own request
                    // codes; the other two pass -1.
                    CustomerInvoiceViewActivity.Start( paymentViewActivity, invoiceModel, PaymentViewActivity.REQUEST_CODE );
                }
                else if ( IsActivityOpened( out InstallmentDetailActivity installmentDetailActivity ) )
                {
                    CustomerInvoiceViewActivity.Start( installmentDetailActivity, invoiceModel, -1 );
                }
                else if ( IsActivityOpened( out SubscriptionDetailActivity subscriptionDetailActivity ) )
                {
                    CustomerInvoiceViewActivity.Start( subscriptionDetailActivity, invoiceModel, -1 );
                }
                else if ( ObjectUtils.IsNotNull( GarmeroAndroid.NavigationActivityInstance ) )
                {
                    CustomerInvoiceViewActivity.Start( GarmeroAndroid.NavigationActivityInstance, invoiceModel, NavigationActivity.REQUEST_CODE );
                }
                else
                {
                    // When none of those activities is open, a default success toast is the only
                    // feedback.
                    CustomToast.Create( Resource.String.create_invoice_default_success_message );
                }

                // Closes this screen on every branch of this non-special success path. On failure
                // the screen stays open and shows the API error message.
                ActivityUtils.CloseActivityToRight( this );
            }
            else
                GarmeroSnackbar.Build( this )
                    .WithText( request.ErrorMessage )
                    .Show();
        }

        public override void OnHomeButtonClick()
        {
            base.OnHomeButtonClick();
            // Sends the toolbar home button through the same path as the system back button.
            OnBackPressed();
        }

        public override void OnBackPressed()
        {
            base.OnBackPressed();
            // Adds the right-side closing transition after the base back handling.
            ActivityUtils.CloseActivityToRight( this );
        }

        /// <summary>
        /// The activity does not start right away. It starts only when GetSaveSummary invokes the
        /// callback with a summary model.
        /// </summary>
        internal static void Start( Activity activity, CreateInvoiceModel createInvoiceModel )
        {
            CustomerInvoiceHelper.GetSaveSummary( activity, createInvoiceModel, ( summaryModel ) =>
            {
                var intent = new Android.Content.Intent( activity, typeof( CreateInvoiceSummaryActivity ) );
                // Both models go into the intent, the create model under its explicit key and the
                // summary under the default key, matching the reads in OnCreate.
                IntentUtils.PutModel( intent, IntentModelKeys.CREATE_INVOICE_MODEL, createInvoiceModel );
                IntentUtils.PutModel( intent, summaryModel );
                activity.StartActivityForResult( intent, REQUEST_CODE );
            } );
        }
    }
}
