/*
 * Models a payment campaign whose billing, charge and cycle are kept as strings, with enum views
 * over them. Installment choices are derived from Value: CalculateMaxInstallmentCount caps the
 * count by the minimum from GetMinValue, and GetInstallmentOptions divides Value by each count.
 * GetInstallmentValue and the formatted labels read from those options.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Garmero.Core.Models.PaymentCampaign.Enums;
using Newtonsoft.Json;

namespace Garmero.Core.Models.PaymentCampaign
{
    public class PaymentCampaignDTO
    {
        public string Id { get; set; }

        public bool Active { get; set; }

        public string BillingType { get; set; }

        public string ChargeType { get; set; }

        public string SubscriptionCycle { get; set; }

        public string Description { get; set; }

        public int DueDateLimitDays { get; set; }

        public int MaxInstallmentCount { get; set; }

        public string Name { get; set; }

        public decimal? Value { get; set; }

        public List<string> TemporaryFileList { get; set; }

        public string MainFileId { get; set; }

        public int GeneratedCount { get; set; }

        public decimal GeneratedValue { get; set; }

        public int ReceivedCount { get; set; }

        public decimal ReceivedValue { get; set; }

        public long ViewCount { get; set; }

        public string Url { get; set; }

        public bool Deleted { get; set; }

        public string EndDate { get; set; }

        public long? Quantity { get; set; }

        [IgnoreCompare]
        public List<PaymentCampaignFileDTO> Files { get; set; }

        [IgnoreCompare]
        public decimal ValueOrDefault => Value.GetValueOrDefault();

        /// <summary>
        /// Sets billing and charge through the enum setters, so BillingType holds UNDEFINED and
        /// ChargeType holds INSTALLMENT. DueDateLimitDays 1 matches the first entry of
        /// DueDateLimitDaysOptions.
        /// </summary>
        public static PaymentCampaignDTO CreateDefaultInstance()
        {
            return new PaymentCampaignDTO()
            {
                BillingTypeEnum = BillingTypeEnum.UNDEFINED,

                ChargeTypeEnum = ChargeTypeEnum.INSTALLMENT,

                MaxInstallmentCount = 1,

                DueDateLimitDays = 1
            };
        }

        [JsonIgnore, IgnoreCompare]
        public PaymentCampaignStatus StatusEnum
        {
            // Deleted wins over Active, so a deleted campaign reports REMOVED even while Active is
            // true.
            get
            {
                if (Deleted)
                {
                    return PaymentCampaignStatus.REMOVED;
                }

                if (!Active)
                {
                    return PaymentCampaignStatus.INACTIVE;
                }

                return PaymentCampaignStatus.ACTIVE;
            }
        }

        /// <summary>
        /// Excluded from JSON, so only the BillingType string is serialized. The setter writes the
        /// enum name into that string and the getter parses it again on each read. The charge and
        /// cycle pairs below work the same way.
        /// </summary>
        [JsonIgnore, IgnoreCompare]
        public BillingTypeEnum BillingTypeEnum
        {
            get => EnumUtils.GetEnum<BillingTypeEnum>(BillingType);

            set => BillingType = value.ToString();
        }

        [JsonIgnore, IgnoreCompare]
        public ChargeTypeEnum ChargeTypeEnum
        {
            get => EnumUtils.GetEnum<ChargeTypeEnum>(ChargeType);

            set => ChargeType = value.ToString();
        }

        [JsonIgnore, IgnoreCompare]
        public CycleEnum SubscriptionCycleEnum
        {
            get => EnumUtils.GetEnum<CycleEnum>(SubscriptionCycle);

            set => SubscriptionCycle = value.ToString();
        }

        /// <summary>
        /// Finds the option whose count equals MaxInstallmentCount. With MaxInstallmentCount 6 but
        /// only 4 options, List.Find returns the default tuple and the result is 0.
        /// </summary>
        public decimal GetInstallmentValue()
        {
            return GetInstallmentOptions().Find(obj => obj.Item1 == MaxInstallmentCount).Item2;
        }

        public List<(int, decimal)> GetInstallmentOptions()
        {
            List<(int, decimal)> options = new List<(int, decimal)>();

            // Adds one (count, amount) pair per count, each amount being ValueOrDefault divided by
            // the count and passed through DecimalUtils.ScaleDown with 2. With Value 100 and a
            // count of 3, the quotients are 100, 50 and 33.333… before scaling.
            int installmentCount = CalculateMaxInstallmentCount();

            for (int i = 1; i <= installmentCount; i++)
            {
                options.Add((i, DecimalUtils.ScaleDown(ValueOrDefault / i, 2)));
            }

            // When Value is below the minimum, the count is 0 or less and the loop adds nothing,
            // so a single full-value option keeps the list non-empty.
            if (!options.Any())
            {
                options.Add((1, ValueOrDefault));
            }

            return options;
        }

        public List<string> GetInstallmentOptionsAsStringFormatted()
        {
            List<string> installmentOptions;

            if (Value.HasValue)
            {
                installmentOptions = GetInstallmentOptions().Select(arg =>
                    // Translators: Opção interna de parcelamento de cobrança (ex: 2x de R$ 50,00)
                    arg.Item1 + "x de " + arg.Item2.FormatWithCurrencySymbol()).ToList();
            }
            else
            {
                // Without a Value there is no amount to divide, so the labels only count up to the
                // configured maximum.
                installmentOptions = new List<string>();

                for (int i = 1; i <= SharedPaymentConfig.MaxCampaignInstallmentCount; i++)
                {
                    if (i == 1)
                    {
                        // Translators: Parcela única
                        installmentOptions.Add($"{i} vez");
                    }
                    else
                    {
                        installmentOptions.Add($"{i} vezes");
                    }
                }
            }

            return installmentOptions;
        }

        /// <summary>
        /// Billing types other than credit card use the general minimum. For credit card,
        /// INSTALLMENT charges use the card payment minimum and any other charge type uses the
        /// subscription minimum.
        /// </summary>
        public decimal GetMinValue()
        {
            if (BillingTypeEnum != BillingTypeEnum.CREDIT_CARD)
            {
                return SharedPaymentConfig.MinPaymentValue;
            }

            return GetMinCreditCardValue();
        }

        public decimal GetMinCreditCardValue()
        {
            if (ChargeTypeEnum == ChargeTypeEnum.INSTALLMENT)
            {
                return SharedPaymentConfig.MinCreditCardPaymentValue;
            }

            return SharedPaymentConfig.MinCreditCardSubscriptionValue;
        }

        /// <summary>
        /// Returns the configured maximum when Value is null, otherwise floor(Value / minimum)
        /// capped at that maximum. Value 100 with a minimum of 30 gives 3, and a minimum of 0 makes
        /// the decimal division throw DivideByZeroException.
        /// </summary>
        public int CalculateMaxInstallmentCount()
        {
            if (!Value.HasValue)
            {
                return SharedPaymentConfig.MaxCampaignInstallmentCount;
            }

            int maxInstallmentCount = (int) Math.Floor(ValueOrDefault/ GetMinValue());

            if (maxInstallmentCount > SharedPaymentConfig.MaxCampaignInstallmentCount)
            {
                maxInstallmentCount = SharedPaymentConfig.MaxCampaignInstallmentCount;
            }

            return maxInstallmentCount;
        }

        [IgnoreCompare]
        public List<(int, string)> DueDateLimitDaysOptions => new List<(int, string)>
        {
            (1, "1 dia útil"), (2, "2 dias úteis"), (5, "5 dias úteis"), (10, "10 dias úteis"),
        };

        [IgnoreCompare]
        public List<string> DueDateLimitDaysOptionsAsStringList => DueDateLimitDaysOptions.Select(x => x.Item2).ToList();

        /// <summary>
        /// For a DueDateLimitDays other than 1, 2, 5 or 10, Find returns the default tuple, so the
        /// description is null.
        /// </summary>
        [IgnoreCompare]
        public string DueDateLimitDaysDescription =>
            DueDateLimitDaysOptions.Find(obj => obj.Item1 == DueDateLimitDays).Item2;
    }
}
