/*
 * Builds a document's local preview path by joining the preview directory with its OriginalName,
 * so documents with equal names share one path.
 */
using Garmero.Core.Managers;
using System.IO;

namespace Garmero.Core
{
    public static class AnticipationService
    {
        public static string BuildAnticipationDocumentPreviewPath(AnticipationDocumentModel anticipationDocumentModel)
        {
            return Path.Combine(DirectoryManager.AnticipationDocumentsPreview, anticipationDocumentModel.OriginalName);
        }
    }
}
