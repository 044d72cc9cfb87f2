using System.Collections.Generic;

namespace Garmero.Core
{
    /// <summary>
    /// Wraps one attachment from one of three sources: an uploaded file, a server document record,
    /// or a local path. Each constructor sets only its own source. GetStatus, CanDelete,
    /// CanSendNewFile and ShouldUploadAfterInflate are all derived from which source is set and
    /// whether the uploaded file has a PublicId.
    /// </summary>
    public class DocumentAttachmentModel
    {
        public GarmeroFileModel GarmeroFile { get; set; }

        public DocumentFileModel DocumentFile { get; set; }

        public string Path { get; set; }

        public DocumentAttachmentModel(GarmeroFileModel garmeroFileModel)
        {
            GarmeroFile = garmeroFileModel;
        }

        public DocumentAttachmentModel(DocumentFileModel documentFile)
        {
            DocumentFile = documentFile;
        }

        public DocumentAttachmentModel(string path)
        {
            Path = path;
        }

        /// <summary>
        /// Joins the reject reasons into bullet lines with newlines between them and none at the
        /// end: reasons "A" and "B" give "• A\n• B". An empty list gives an empty string; a missing
        /// record or list gives null.
        /// </summary>
        public string GetBody()
        {
            if (ObjectUtils.IsNull(DocumentFile))
            {
                return null;
            }

            if (ObjectUtils.IsNull(DocumentFile.rejectReasons))
            {
                return null;
            }

            string body = string.Empty;

            DocumentFile.rejectReasons.ForEach(rejectReason =>
            {
                body += "• " + rejectReason.Description;

                if (!CollectionUtils.IsLast(DocumentFile.rejectReasons, rejectReason))
                {
                    body += "\n";
                }
            });

            return body;
        }

        public List<DocumentRejectReasonModel> GetRejectReasons()
        {
            return DocumentFile?.rejectReasons;
        }
        public StatusEnum GetStatus()
        {
            // An uploaded file with a PublicId counts as pending even when a DocumentFile is also
            // set, because this check comes first.
            if (ObjectUtils.IsNotNull(GarmeroFile) && ObjectUtils.IsNotNull(GarmeroFile.PublicId))
            {
                return StatusEnum.PENDING;
            }

            if (ObjectUtils.IsNull(DocumentFile))
            {
                return StatusEnum.NONE;
            }

            return EnumUtils.ParseStatus(DocumentFile.Status);
        }

        public string GetOriginalName()
        {
            // Throws when neither GarmeroFile nor DocumentFile with a last version is set, unlike
            // GetGarmeroFile.
            return GarmeroFile?.OriginalName ?? DocumentFile.LastVersion.File.OriginalName;
        }

        /// <summary>
        /// True for path-only attachments and for uploaded files without a PublicId, meaning the
        /// content has not been sent yet.
        /// </summary>
        public bool ShouldUploadAfterInflate()
        {
            return ObjectUtils.IsNull(DocumentFile) && (ObjectUtils.IsNull(GarmeroFile) || ObjectUtils.IsNull(GarmeroFile.PublicId));
        }

        /// <summary>
        /// Attachments with no server record can always be removed. A server document can be
        /// removed only when GetStatus reports REJECTED, so a rejected record paired with a
        /// PublicId file reports PENDING and cannot be removed.
        /// </summary>
        public bool CanDelete()
        {
            if (ObjectUtils.IsNull(DocumentFile))
            {
                return true;
            }

            if (GetStatus() == StatusEnum.REJECTED)
            {
                return true;
            }

            return false;
        }

        public bool CanSendNewFile()
        {
            // Requires a server record whose status reads as rejected, with the same PublicId
            // precedence as CanDelete.
            return ObjectUtils.IsNotNull(DocumentFile) && GetStatus() == StatusEnum.REJECTED;
        }

        public GarmeroFileModel GetGarmeroFile()
        {
            // Null-safe through each level, returning null when no file is reachable.
            return GarmeroFile ?? DocumentFile?.LastVersion?.File;
        }
    }
}
