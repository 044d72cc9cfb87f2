/*
 * Groups the customer's required documents with the last analysis result, flags for pending bank
 * and commercial info, and whether documentation may be edited and why not.
 */
using System.Collections.Generic;

namespace Garmero.Core
{
    public class DocumentGroupsModel
    {
        public bool AwaitingCriticalActionAuthorization { get; set; }

        public List<DocumentsGroupModel> CustomerDocumentGroups { get; set; }

        public DocumentAnalysisModel LastDocumentAnalysis { get; set; }

        public bool ShouldFillBankAccountInfo { get; set; }

        public bool ShouldFillCommercialInfo { get; set; }

        public bool DocumentationEditAllowed { get; set; }

        public string DocumentationEditDenialReason { get; set; }
    }
}
