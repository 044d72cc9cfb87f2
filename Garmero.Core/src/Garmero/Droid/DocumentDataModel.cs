/*
 * Groups a document with its analysis and the name of its group.
 */
using Garmero.Core;

namespace Garmero.Droid
{
    public class DocumentDataModel
    {
        public DocumentAnalysisModel DocumentAnalysis { get; set; }
        public string GroupName { get; set; }      
        public DocumentModel Document { get; set; }
    }
}
