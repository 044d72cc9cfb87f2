/*
 * Describes one document attached to an anticipation: file and preview URLs, its original name and
 * its type, all kept as plain strings.
 */
namespace Garmero.Core
{
    public class AnticipationDocumentModel
    {
        public string FileUrl { get; set; }
        public string PreviewUrl { get; set; }
        public string OriginalName { get; set; }
        public string Type { get; set; }
    }
}
