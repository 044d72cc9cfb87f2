using System.Collections.Generic;

namespace Garmero.Core
{
    /// <summary>
    /// When money sent out is expected to arrive, and why it takes that long.
    /// </summary>
    public class EstimatedDaysInfoModel
    {
        public int EstimatedDaysForDebit { get; set; }

        /// <summary>
        /// API date text.
        /// </summary>
        public string CreditDate { get; set; }
        public List<string> ListOfReason { get; set; } = new List<string>();

        public string GetEstimatedDaysForDebitText()
        {
            if (EstimatedDaysForDebit == 0)
            {
                return "Hoje";
            }

            if (EstimatedDaysForDebit == 1)
            {
                return "Amanhã";
            }

            return "Daqui a " + EstimatedDaysForDebit + " dias";
        }
    }
}
