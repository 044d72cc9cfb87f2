/*
 * Models a batch anticipation search: money totals plus a list of items, each a payment or
 * installment with value, due date, status, billing type and attached files. The boleto helpers
 * parse each item's BillingType through EnumUtils and keep the items where IsBoleto holds. Both
 * read Items directly, so it must be set before they are called.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Linq;

namespace Garmero.Core
{
	public class BatchAnticipationSearchResultModel
	{
		public int TotalSize { get; set; }
		public decimal TotalValue { get; set; }
		public decimal TotalFee { get; set; }
		public decimal TotalNetValue { get; set; }
		public List<BatchAnticipationSearchResultItemModel> Items { get; set; }

		public bool HasAnyBoletoItem()
		{
			return Items.Any(item => item.BillingTypeEnum.IsBoleto());
		}

		public List<BatchAnticipationSearchResultItemModel> GetOnlyBoletoItems()
		{
			return Items.Where(item => item.BillingTypeEnum.IsBoleto()).ToList();
		}
	}

	public class BatchAnticipationSearchResultItemModel
	{
		#region [ PROPERTIES ]

		[JsonProperty("payment")]
		public string PaymentId { get; set; }

		[JsonProperty("installment")]
		public string InstallmentId { get; set; }

		public int? InstallmentNumber { get; set; }
		public int? InstallmentCount { get; set; }
		public decimal Value { get; set; }
		public string DueDate { get; set; }
		public string Status { get; set; }
		public string BillingType { get; set; }
		[JsonProperty("customerName")]
		public string CustomerAccountName { get; set; }
		public List<GarmeroFileModel> Files { get; set; } = new List<GarmeroFileModel>();

		/// <summary>
		/// Parsed again on every read, so the boleto helpers above convert once per item per call.
		/// </summary>
		public BillingTypeEnum BillingTypeEnum => EnumUtils.GetEnum<BillingTypeEnum>(BillingType);
		public string DueDateFormatted => DateFormat.GetDateStringFormatted(DueDate);

		public string Description
        {
            get
            {
				// Order matters: a non-null InstallmentId wins over the count, so it gives
				// "Parcelamento" even when InstallmentCount is set; with no id, number 2 and count
				// 5 give "Parcela 2 de 5".
				if (ObjectUtils.IsNotNull(InstallmentId)) return "Parcelamento";
				if (InstallmentCount.HasValue) return $"Parcela {InstallmentNumber} de {InstallmentCount}";
				return "Avulsa";
			}
        }
		#endregion
	}
}
