/*
 * Describes one credit bureau report: id, creation date, document and state, the customer it
 * covers, a download link, and a list of error entries named CanBeDownloadedValidation.
 */
using Garmero.Core.Models.Error;
using System.Collections.Generic;

namespace Garmero.Core.Models.CreditBureauReport
{
    public class CreditBureauReportDTO
    {
        public string Id { get; set; }
        public string DateCreated { get; set; }
        public string CpfCnpj { get; set; }
        public string State { get; set; }
        public CustomerModel Customer { get; set; }
        public List<GarmeroErrorDTO> CanBeDownloadedValidation { get; set; }
        public string DownloadUrl { get; set; }
    }
}
