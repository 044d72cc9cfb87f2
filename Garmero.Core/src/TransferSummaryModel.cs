namespace Garmero.Core
{
    /// <summary>
    /// The server's summary of a transfer about to be requested.
    /// </summary>
    public class TransferSummaryModel
    {
        /// <summary>
        /// API date text of the expected credit.
        /// </summary>
        public string Date { get; set; }
        public decimal TransferFee { get; set; }
        public string TransferFeeReason { get; set; }
        public decimal TotalTransactionValue { get; set; }
        public bool TransferAllowed { get; set; }
        public string TransferDenialReason { get; set; }
        public EstimatedDaysInfoModel EstimatedDaysInfo { get; set; }

        public TransferFeeReasonEnum TransferFeeReasonEnum => EnumUtils.GetEnum<TransferFeeReasonEnum>(TransferFeeReason);
    }
}
