/*
 * Holds one charge as it arrives from the API, mostly raw strings, amounts and flags, with nested
 * models for the customer, interest, fine, discount, dunning and invoice data. Computed properties
 * parse the strings into enums on each read, and the setters write the enum name back, so the
 * string stays the only stored value. The methods build on these parsed values: card eligibility
 * checks the bank-slip flag, the status and the allowed billing types in turn, the map reads the
 * nested fine, discount and interest models, and the overdue check compares the due date with
 * today.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Garmero.Core
{
    /// <summary>
    /// Charge as received from the API; the computed properties turn its strings into enums.
    /// </summary>
    public class PaymentModel
    {
        #region Properties

        public string @object { get; set; }
        public string Id { get; set; }
        public CustomerModel Customer { get; set; }
        /// <summary>
        /// ChargeTypeEnum reads this only through IsNotNull, choosing RECURRENT when no explicit
        /// charge type or installment is present.
        /// </summary>
        public string Subscription { get; set; }
        public string SubscriptionDescription { get; set; }
        public decimal Value { get; set; }
        public decimal NetValue { get; set; }
        public decimal OriginalValue { get; set; }
        public string NossoNumero { get; set; }
        public string InstallmentCount { get; set; }
        public decimal InstallmentValue { get; set; }
        /// <summary>
        /// Read only through IsNotNull, by ChargeTypeEnum and IsCreditCardInstallment; its contents
        /// are never examined here.
        /// </summary>
        public string Installment { get; set; }
        public string Description { get; set; }
        /// <summary>
        /// Holds the enum name, except that writing UNDEFINED through BillingTypeEnum stores null
        /// instead.
        /// </summary>
        public string BillingType { get; set; }
        public string Status { get; set; }
        public string DueDate { get; set; }
        public string PaymentDate { get; set; }
        public string CreditDate { get; set; }
        public string EstimatedCreditDate { get; set; }
        public string ConfirmedDate { get; set; }
        public string InvoiceUrl { get; set; }
        public string TransactionReceiptUrl { get; set; }
        public string BoletoUrl { get; set; }
        public string InvoiceNumber { get; set; }
        public bool Deleted { get; set; }
        public bool CanEdit { get; set; }
        public bool CanDelete { get; set; }
        /// <summary>
        /// Entries are compared with the CREDIT_CARD enum name by exact string equality, so case
        /// and spelling must match.
        /// </summary>
        public string[] AllowedBillingTypeList { get; set; }
        /// <summary>
        /// When non-null, it overrides the type that ChargeTypeEnum would otherwise infer from
        /// Installment and Subscription.
        /// </summary>
        public string ChargeType { get; set; }
        public bool CanDownloadBoleto { get; set; }
        public bool BoletoDisabled { get; set; }
        public string PostalServiceStatus { get; set; }
        public string PostalServiceStatusDescription { get; set; }
        public string PostalServiceEstimateDeliveryDate { get; set; }
        public bool CanBeSentByPostalService { get; set; }
        public bool CanBeResentByPostalService { get; set; }
        public bool CanCancelSendByPostalService { get; set; }
        public bool CanAnticipate { get; set; }
        public bool Antecipated { get; set; }
        public string ReceivableAnticipationDisabledReason { get; set; }
        public string DateCreated { get; set; }
        public bool IsFirstPayment { get; set; }
        public bool GrossValueEnabled { get; set; }
        public decimal GrossValue { get; set; }
        public string Cycle { get; set; }
        /// <summary>
        /// Used by CycleEnum only when Cycle is null; an empty Cycle string does not fall back to
        /// this.
        /// </summary>
        public string SubscriptionCycle { get; set; }
        public PaymentViewingInfoModel PaymentViewingInfo { get; set; }
        public string EstimatedDeliveryDate { get; set; }
        public string DeliveryFailReason { get; set; }
        public bool ShowCreditCardRefundButtonForProvider { get; set; }
        public string RefundDisabledReason { get; set; }
        public bool CanBeReceivedInCash { get; set; }
        public bool CanUndoReceivedInCash { get; set; }
        public bool CanRequestDunning { get; set; }
        public bool CanRequestAtLeastOneDunningType { get; set; }
        public string ReceivingItemStatus { get; set; }
        /// <summary>
        /// These three may be null; GetInterestFineMap reads them with null-conditional access, and
        /// no other member here reads them.
        /// </summary>
        public PaymentInterestModel Interest { get; set; }
        public PaymentFineModel Fine { get; set; }
        public PaymentDiscountModel Discount { get; set; }
        public PaymentDunningInfo PaymentDunningInfo { get; set; }
        public string RequestDunningDisabledReason { get; set; }
        public bool CanBeInvoiced { get; set; }
        public PaymentAndInstallmentInvoiceInfoModel InvoiceInfo { get; set; }
        public AnticipationInfoModel AnticipationInfo { get; set; }
        /// <summary>
        /// Each entry pairs a dunning type string with the reason it cannot be requested.
        /// </summary>
        public List<PaymentDunningDisabledTypeModel> DisabledDunningTypes { get; set; }

        #endregion

        #region Computed properties

        /// <summary>
        /// A missing viewing record counts as not viewed.
        /// </summary>
        public bool BoletoViewed => PaymentViewingInfo != null && PaymentViewingInfo.BoletoViewed;
        public bool InvoiceViewed => PaymentViewingInfo != null && PaymentViewingInfo.InvoiceViewed;

        public BillingTypeEnum BillingTypeEnum
        {
            get
            {
                return EnumUtils.GetEnum<BillingTypeEnum>(BillingType);
            }
            set
            {
                // UNDEFINED is stored as null rather than as its name.
                if (value == BillingTypeEnum.UNDEFINED)
                    BillingType = null;
                else
                    BillingType = value.ToString();
            }
        }

        /// <summary>
        /// Read-only, so Status changes only through its string.
        /// </summary>
        public StatusEnum StatusEnum
        {
            get
            {
                return EnumUtils.GetEnum<StatusEnum>(Status);
            }
        }

        public CycleEnum CycleEnum
        {
            get
            {
                // Falls back to the subscription cycle when the charge has no cycle of its own.
                return EnumUtils.GetEnum<CycleEnum>(Cycle ?? SubscriptionCycle);
            }
            set
            {
                // Always stores an explicit cycle, so after a write SubscriptionCycle no longer
                // affects the getter; unlike BillingTypeEnum, no value is mapped to null.
                Cycle = value.ToString();
            }
        }

        /// <summary>
        /// An explicit charge type wins; otherwise installment beats subscription, and a charge
        /// with neither is DETACHED.
        /// </summary>
        public ChargeTypeEnum ChargeTypeEnum
        {
            get
            {
                if (ObjectUtils.IsNotNull(ChargeType))
                    return EnumUtils.GetEnum<ChargeTypeEnum>(ChargeType);

                // For example, with ChargeType null and both Installment and Subscription set,
                // this returns INSTALLMENT before Subscription is tested.
                if (Installment.IsNotNull())
                    return ChargeTypeEnum.INSTALLMENT;

                if (Subscription.IsNotNull())
                    return ChargeTypeEnum.RECURRENT;

                return ChargeTypeEnum.DETACHED;
            }
            set
            {
                // The setter stores the type explicitly, so the getter then ignores Installment
                // and Subscription.
                ChargeType = value.ToString();
            }
        }

        /// <summary>
        /// Parsed into the same StatusEnum as the charge status, so postal states must use names
        /// from that enum.
        /// </summary>
        public StatusEnum PostalServiceStatusEnum
        {
            get
            {
                return EnumUtils.GetEnum<StatusEnum>(PostalServiceStatus);
            }
        }

        public PaymentReceivingItemStatus ReceivingItemStatusEnum
        {
            get
            {
                return EnumUtils.GetEnum<PaymentReceivingItemStatus>(ReceivingItemStatus);
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Unlike IsCreditCard, which compares with CREDIT_CARD directly, this goes through
        /// IsOnlyCreditCard and also requires an installment reference.
        /// </summary>
        public bool IsCreditCardInstallment()
        {
            return BillingTypeEnum.IsOnlyCreditCard() && Installment.IsNotNull();
        }

        public bool IsCreditCard()
        {
            return this.BillingTypeEnum == BillingTypeEnum.CREDIT_CARD;
        }

        /// <summary>
        /// Disabled bank slips also block card payment here.
        /// </summary>
        public bool CanPayWithCreditCard()
        {
            if (BoletoDisabled)
                return false;

            if (StatusEnum.CantPayWithCreditCard())
                return false;

            // A null list allows the card; a non-null list must name it.
            if (AllowedBillingTypeList != null && !AllowedBillingTypeList.Contains(BillingTypeEnum.CREDIT_CARD.ToString()))
                return false;

            // Reached only when bank slips are enabled, the status allows card payment, and the
            // list is null or names CREDIT_CARD.
            return true;
        }

        /// <summary>
        /// Each entry is null when its model is null, so the map always holds all five keys.
        /// </summary>
        public Map GetInterestFineMap()
        {
            var map = new Map();

            // Values are the stored nullable amounts and type strings, not enums; for example, a
            // null Fine with a Discount of 2.5 set to FIXED gives fine and fineType null, discount
            // 2.5 and discountType FIXED.
            map.Add("fine", Fine?.Value);
            map.Add("fineType", Fine?.Type);
            map.Add("discount", Discount?.Value);
            map.Add("discountType", Discount?.Type);
            // Interest contributes only its value; the map has no interest type entry.
            map.Add("interest", Interest?.Value);

            return map;
        }
        
        /// <summary>
        /// Compares dates only: a charge due today is not overdue.
        /// </summary>
        public bool IsDueDateOverdue()
        {
            // DateTime.Today uses the local clock, so the same DueDate can flip to overdue at
            // different moments on machines in different time zones.
            return DateFormat.GetDateFromString(DueDate) < DateTime.Today;
        }

        #endregion
    }
}
