/*
 * Credit bureau report settings: separate fees for natural and legal persons, and an availability
 * flag.
 */
namespace Garmero.Core.Models.Account.Configuration
{
    public class CreditBureauReportConfigDTO
    {
        public decimal NaturalPersonFee { get; set; }
        public decimal LegalPersonFee { get; set; }
        public bool IsAvailable { get; set; }
    }
}
