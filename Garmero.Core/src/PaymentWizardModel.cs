/*
 * Holds what the user enters in the payment wizard and derives a single billing type from the list
 * of chosen types. AddBillingType and AddSendType never store a duplicate, and the IsOnly checks
 * and IsUndefined all read the BillingType property. So they depend on how many distinct types are
 * in the list. Validate runs each of its checks and gathers every message into one response.
 */
using System;
using System.Collections.Generic;

namespace Garmero.Core
{
    /// <summary>
    /// What the user fills in the payment wizard. Boleto and credit card can both be chosen; with
    /// both (or none yet) the billing type is UNDEFINED, so the customer picks it.
    /// </summary>
    public class PaymentWizardModel
    {
        public decimal Value { get; set; }
        // A new charge falls due today and recurs monthly until the user picks otherwise.
        public DateTime DueDate { get; set; } = DateTime.Today;
        public ChargeTypeEnum ChargeType { get; set; }
        public ReceiptType ReceiptType { get; set; }
        public int Installments { get; set; }
        public CycleEnum SubscriptionCycle { get; set; } = CycleEnum.MONTHLY;
        public DateTime? SubscriptionEndDate { get; set; }
        public string Description { get; set; }
        public List<BillingTypeEnum> BillingTypes { get; set; } = new List<BillingTypeEnum>();
        public List<SendTypeEnum> SendType { get; set; } = new List<SendTypeEnum>();
        public List<WizardNotification> Notifications { get; set; } = new List<WizardNotification>();
        public CustomerModel Customer { get; set; }
        public CustomerModel OriginalSelectedCustomer { get; set; }
        public string CustomerId { get; set; }
        public string CustomerName { get; set; }
        public string CustomerEmail { get; set; }
        public string CustomerMobilePhone { get; set; }
        public string CustomerPhone { get; set; }
        public string CustomerCpfCnpj { get; set; }
        public string PostalCode { get; set; }
        public string Address { get; set; }
        public string AddressNumber { get; set; }
        public string Complement { get; set; }
        public string Province { get; set; }
        public string City { get; set; }
        public GarmeroFileModel GarmeroFileModel { get; set; }
        public List<PaymentDocumentModel> PaymentDocumentModels { get; set; }
        public WizardInvoiceModel Invoice { get; set; }

        public BillingTypeEnum BillingType
        {
            get
            {
                // Works only because AddBillingType keeps the list unique. An empty list or
                // [BOLETO, CREDIT_CARD] both give UNDEFINED, and only a one-item list names a
                // type.
                if (BillingTypes.Count == 1)
                {
                    return BillingTypes[0];
                }

                return BillingTypeEnum.UNDEFINED;
            }
        }

        public void AddBillingType(BillingTypeEnum billingType)
        {
            // Without this check, adding BOLETO twice would give a count of two, and BillingType
            // would wrongly fall to UNDEFINED.
            if (!BillingTypes.Contains(billingType))
            {
                BillingTypes.Add(billingType);
            }
        }

        public void RemoveBillingType(BillingTypeEnum billingType)
        {
            // Removing a type that is not in the list changes nothing. Since the list holds no
            // duplicates, one Remove clears the type completely.
            BillingTypes.Remove(billingType);
        }

        public void AddSendType(SendTypeEnum sendType)
        {
            if (!SendType.Contains(sendType))
            {
                SendType.Add(sendType);
            }
        }

        public bool IsUndefined()
        {
            return BillingType == BillingTypeEnum.UNDEFINED;
        }

        public bool IsOnlyBoleto()
        {
            return BillingType == BillingTypeEnum.BOLETO;
        }

        public bool IsOnlyCreditCard()
        {
            return BillingType == BillingTypeEnum.CREDIT_CARD;
        }

        /// <summary>
        /// Credit card is among the chosen types.
        /// </summary>
        public bool IsCreditCard()
        {
            // Unlike IsOnlyCreditCard, this is also true when boleto is chosen too, where
            // BillingType would be UNDEFINED.
            return BillingTypes.Contains(BillingTypeEnum.CREDIT_CARD);
        }

        public bool IsBoletoAnticipation()
        {
            // With both boleto and credit card chosen, this is false even when ReceiptType is
            // ANTICIPATION, because IsOnlyBoleto needs boleto to be the sole type.
            return IsOnlyBoleto() && ReceiptType == ReceiptType.ANTICIPATION;
        }

        /// <summary>
        /// A customer created in the wizard takes the notifications chosen there; an existing one
        /// keeps its own.
        /// </summary>
        public bool CanManipulateCustomerNotifications()
        {
            return Customer == null;
        }

        /// <summary>
        /// Value is the amount of each installment.
        /// </summary>
        public decimal CalculateInstallmentTotalValue()
        {
            // For example, a Value of 33.333 over 3 installments gives 99.999, which rounds to
            // 100.00. The default Math.Round sends midpoints to the even digit, so 2.125 gives
            // 2.12. Zero installments give a total of 0.
            return Math.Round(Value * Installments, 2);
        }

        public ValidationResponse Validate()
        {
            var response = new ValidationResponse();

            // There are no early returns, so a form missing all three items gets three messages.
            if (BillingTypes.Count == 0)
            {
                response.AddError("Selecione a forma de pagamento.");
            }

            if (Value <= 0)
            {
                response.AddError("Informe o valor da cobrança.");
            }

            // The name is required only when no existing customer was picked. A name made only of
            // blanks counts as missing.
            if (string.IsNullOrWhiteSpace(CustomerName) && Customer == null)
            {
                response.AddError("Informe o nome do cliente.");
            }

            return response;
        }
    }
}
