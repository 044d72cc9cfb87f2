/*
 * Outcome of a document analysis: status, date and observations. StatusEnum parses the raw Status
 * string on every read.
 */
namespace Garmero.Core
{
    public class DocumentAnalysisModel
    {
        public object @object { get; set; }

        public string Status { get; set; }

        public string Date { get; set; }

        public string[] Observations { get; set; }

        public StatusEnum StatusEnum
        {
            get
            {
                return EnumUtils.GetEnum<StatusEnum>(Status);
            }
        }
    }
}
