/*
 * Supplies the report request wizard with its terms text, whether the first request is free, and
 * separate error lists for natural-person and legal-person requests.
 */
using Garmero.Core.Models.Error;
using System.Collections.Generic;

namespace Garmero.Core.Models.CreditBureauReport
{
    public class CreditBureauReportRequestWizardIndexDTO
    {
        public string Terms { get; set; }
        public bool HasFirstRequestForFree { get; set; }
        public List<GarmeroErrorDTO> NaturalPersonRequestValidation { get; set; }
        public List<GarmeroErrorDTO> LegalPersonRequestValidation { get; set; }
    }
}
