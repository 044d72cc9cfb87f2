/*
 * Represents a document file record: status, last version, reject reasons and edit permission,
 * plus a local path for files chosen on the device. Status is stored as a string. StatusEnum
 * converts both ways, so assigning it rewrites Status with the enum member's name, and reading it
 * parses Status again.
 */
using System.Collections.Generic;

namespace Garmero.Core
{
    public class DocumentFileModel
    {

        public object @object { get; set; }

        public string Id { get; set; }

        public string Status { get; set; }

        public object LastAnalysisDate { get; set; }

        public DocumentVersionModel LastVersion { get; set; }

        public bool FileSelected { get; set; }

        public List<DocumentRejectReasonModel> rejectReasons { get; set; }

        public bool EditAllowed { get; set; }

        public string Path { get; set; }

        public DocumentFileModel() { }

        public DocumentFileModel(StatusEnum status, string path)
        {
            // Stores the enum member's name so that StatusEnum parses it back to the same value.
            Status = status.ToString();
            Path = path;
        }

        public DocumentFileModel(string path)
        {
            Path = path;
        }


        public StatusEnum StatusEnum
        {
            get
            {
                return EnumUtils.GetEnum<StatusEnum>(Status);
            }
            set
            {
                Status = value.ToString();
            }
        }
    }
}
