/*
 * Combines one of four origin models (a payment wizard, a single payment, an installment plan or a
 * subscription) into one model for creating an invoice. Each constructor stores its origin and
 * copies the charge type, values, due date and billing type from it. Which origin reference is
 * non-null drives everything else. The Is* flags test those references, and Customer, IsCreation
 * and the other branching members check them in the same order: wizard, payment, installment,
 * subscription. CreateFrom picks the constructor by runtime type. WizardInvoiceModel is set by no
 * constructor, so callers assign it.
 */
using System;

namespace Garmero.Core
{
    public class CreateInvoiceModel
    {
        public ChargeTypeEnum ChargeType { get; set; }

        public decimal InstallmentTotalValue { get; set; }

        public int RemainingPaymentsCount { get; set; }

        public decimal Value { get; set; }

        public DateTime DueDate { get; set; }

        public BillingTypeEnum BillingType { get; set; }

        public PaymentWizardModel PaymentWizardModel { get; set; }

        public InstallmentModel InstallmentModel { get; set; }

        public PaymentModel PaymentModel { get; set; }

        public SubscriptionModel SubscriptionModel { get; set; }

        public WizardInvoiceModel WizardInvoiceModel { get; set; }

        public bool IsWizard
        {
            get
            {
                return ObjectUtils.IsNotNull(PaymentWizardModel);
            }
        }

        public bool IsPayment
        {
            get
            {
                return ObjectUtils.IsNotNull(PaymentModel);
            }
        }

        public bool IsInstallment
        {
            get
            {
                return ObjectUtils.IsNotNull(InstallmentModel);
            }
        }

        public bool IsSubscription
        {
            get
            {
                return ObjectUtils.IsNotNull(SubscriptionModel);
            }
        }

        /// <summary>
        /// True only when none of the four origin references is set, as after the parameterless
        /// constructor or CreateFrom on an unrecognized or null object; WizardInvoiceModel is not
        /// counted.
        /// </summary>
        public bool IsStandalone
        {
            get
            {
                return !IsWizard && !IsPayment && !IsInstallment && !IsSubscription;
            }
        }

        /// <summary>
        /// A wizard always qualifies. An installment plan qualifies only while no installment has
        /// been paid: 12 installments with 12 remaining gives true, 12 with 11 remaining gives
        /// false. Payment, subscription and standalone models return false.
        /// </summary>
        public bool CanCreateInvoiceOnceForAllPayments
        {
            get
            {
                if (IsWizard)
                {
                    return true;
                }

                if (ObjectUtils.IsNull(InstallmentModel))
                {
                    return false;
                }

                return InstallmentModel.InstallmentCount == InstallmentModel.RemainingPaymentsCount;
            }
        }

        /// <summary>
        /// True when the origin has no invoice yet: a wizard always, a payment or installment when
        /// its InvoiceInfo is null, and a subscription when it has no fiscal config. Only the first
        /// origin set in that order is checked, and a standalone model returns false.
        /// </summary>
        public bool IsCreation()
        {
            if (IsWizard)
            {
                return true;
            }
            else if (IsPayment)
            {
                return ObjectUtils.IsNull(PaymentModel.InvoiceInfo);
            }
            else if (IsInstallment)
            {
                return ObjectUtils.IsNull(InstallmentModel.InvoiceInfo);
            }
            else if (IsSubscription)
            {
                return !SubscriptionModel.HasFiscalConfig;
            }

            return false;
        }

        /// <summary>
        /// Uses the same origin order; a standalone model falls back to WizardInvoiceModel's
        /// account, which is null when WizardInvoiceModel was never assigned.
        /// </summary>
        public CustomerModel Customer
        {
            get
            {
                if (IsWizard)
                {
                    return PaymentWizardModel.Customer;
                }

                if (IsPayment)
                {
                    return PaymentModel.Customer;
                }

                if (IsInstallment)
                {
                    return InstallmentModel.GetCustomerModel();
                }

                if (IsSubscription)
                {
                    return SubscriptionModel.Customer;
                }

                return WizardInvoiceModel?.CustomerAccount;
            }
        }

        /// <summary>
        /// Dereferences InvoiceInfo without a null check, so it is only usable when the payment or
        /// installment already has an invoice, for example after ShouldShowReplaceOption returned
        /// true. Other origins return null.
        /// </summary>
        public string GetReplacedInvoiceId()
        {
            if (IsPayment)
            {
                return PaymentModel.InvoiceInfo.Id;
            }

            if (IsInstallment)
            {
                return InstallmentModel.InvoiceInfo.Id;
            }

            return null;
        }

        public PaymentAndInstallmentInvoiceInfoModel InvoiceInfo
        {
            get
            {
                // The payment's info wins; the installment's is used when there is no payment
                // model or the payment has no InvoiceInfo.
                return PaymentModel?.InvoiceInfo ?? InstallmentModel?.InvoiceInfo;
            }
        }

        /// <summary>
        /// Replacement is offered only for payment or installment origins whose existing invoice
        /// reports CanBeReplaced; wizard and subscription origins are excluded even if one of those
        /// is also set.
        /// </summary>
        public bool ShouldShowReplaceOption()
        {
            if (IsWizard)
            {
                return false;
            }

            if (IsSubscription)
            {
                return false;
            }

            if (ObjectUtils.IsNull(InvoiceInfo))
            {
                return false;
            }

            if (!InvoiceInfo.CanBeReplaced)
            {
                return false;
            }

            return true;
        }

        public CreateInvoiceModel() { }

        public CreateInvoiceModel(PaymentWizardModel paymentWizardModel)
        {
            PaymentWizardModel = paymentWizardModel;
            ChargeType = paymentWizardModel.ChargeType;
            InstallmentTotalValue = paymentWizardModel.CalculateInstallmentTotalValue();
            RemainingPaymentsCount = paymentWizardModel.Installments;
            Value = paymentWizardModel.Value;
            DueDate = paymentWizardModel.DueDate;
            BillingType = paymentWizardModel.BillingType;
        }

        /// <summary>
        /// InstallmentTotalValue takes the remaining value rather than the plan's full total, and
        /// DueDate is left at default(DateTime).
        /// </summary>
        public CreateInvoiceModel(InstallmentModel installmentModel)
        {
            InstallmentModel = installmentModel;
            ChargeType = ChargeTypeEnum.INSTALLMENT;
            InstallmentTotalValue = installmentModel.RemainingValue;
            RemainingPaymentsCount = installmentModel.RemainingPaymentsCount;
            Value = installmentModel.PaymentValue;
            BillingType = installmentModel.BillingTypeEnum;
        }

        /// <summary>
        /// The due date arrives as a string and is parsed here; InstallmentTotalValue and
        /// RemainingPaymentsCount stay zero.
        /// </summary>
        public CreateInvoiceModel(PaymentModel paymentModel)
        {
            PaymentModel = paymentModel;
            ChargeType = ChargeTypeEnum.DETACHED;
            Value = paymentModel.Value;
            DueDate = DateFormat.GetDateFromString(paymentModel.DueDate);
            BillingType = paymentModel.BillingTypeEnum;
        }

        public CreateInvoiceModel(SubscriptionModel subscriptionModel)
        {
            SubscriptionModel = subscriptionModel;
            // DueDate is not set for subscriptions and keeps default(DateTime).
            ChargeType = ChargeTypeEnum.RECURRENT;
            Value = subscriptionModel.Value;
            BillingType = subscriptionModel.BillingTypeEnum;
        }

        /// <summary>
        /// A null argument fails every `is` test and yields an empty, standalone model.
        /// </summary>
        public static CreateInvoiceModel CreateFrom(object originModel)
        {
            if (originModel is PaymentModel)
            {
                return new CreateInvoiceModel(ObjectUtils.Cast<PaymentModel>(originModel));
            }

            if (originModel is InstallmentModel)
            {
                return new CreateInvoiceModel(ObjectUtils.Cast<InstallmentModel>(originModel));
            }

            if (originModel is SubscriptionModel)
            {
                return new CreateInvoiceModel(ObjectUtils.Cast<SubscriptionModel>(originModel));
            }

            if (originModel is PaymentWizardModel)
            {
                return new CreateInvoiceModel(ObjectUtils.Cast<PaymentWizardModel>(originModel));
            }

            return new CreateInvoiceModel();
        }

        /// <summary>
        /// Returns a Portuguese phrase that completes a sentence about which charge the invoice
        /// covers. The checks run in order: standalone gives empty, then detached, then recurrent,
        /// then the wizard's once-for-all setting. For an installment charge with
        /// InvoiceOnceForAllPayments true, false for ignoreOnceForAllText gives "deste
        /// parcelamento" and true gives "de cada parcela".
        /// </summary>
        public string GetAdjetive(bool ignoreOnceForAllText = false)
        {
            if (IsStandalone)
            {
                return string.Empty;
            }

            if (ChargeTypeEnumMethods.IsDetached(ChargeType))
            {
                return "desta cobrança";
            }

            if (ChargeTypeEnumMethods.IsRecurrent(ChargeType))
            {
                return "de cada cobrança";
            }

            // WizardInvoiceModel must be assigned before this point for any charge type that is
            // neither detached nor recurrent.
            if (WizardInvoiceModel.InvoiceOnceForAllPayments && !ignoreOnceForAllText)
            {
                return "deste parcelamento";
            }

            return "de cada parcela";
        }
    }
}
