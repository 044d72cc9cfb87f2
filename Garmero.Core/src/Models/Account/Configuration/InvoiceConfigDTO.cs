/*
 * Day offsets before a payment due date used for the effective date, and a flag for valid fiscal
 * information.
 */
using System.Collections.Generic;

namespace Garmero.Core.Models.Account.Configuration
{
    public class InvoiceConfigDTO
    {
        public List<int> DaysBeforePaymentDueDateForEffectiveDate { get; set; }
        public bool HasValidFiscalInfo { get; set; }
    }
}
