/*
 * Metadata for an uploaded file. DocumentAttachmentModel treats a non-null PublicId as already
 * uploaded.
 */
namespace Garmero.Core
{
    public class GarmeroFileModel
    {
        public string PublicId { get; set; }

        public string OriginalName { get; set; }

        public long Size { get; set; }

        public string Extension { get; set; }

        public string Date { get; set; }

        public string PreviewUrl { get; set; }

        public string DownloadUrl { get; set; }

        public object Image { get; set; }
    }
}
