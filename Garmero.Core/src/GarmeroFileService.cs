/*
 * Derives the stored file name and the extension of a GarmeroFileModel.
 */
using System.Linq;

namespace Garmero.Core
{
    public static class GarmeroFileService
    {
        public static string BuildInternalFileName(this GarmeroFileModel garmeroFile)
        {
            // Uses Extension as stored rather than GetExtension; e.g. PublicId "abc" with
            // Extension "pdf" gives "abc.pdf".
            return garmeroFile.PublicId + "." + garmeroFile.Extension;
        }

        public static string GetExtension(this GarmeroFileModel garmeroFileModel)
        {
            if (garmeroFileModel == null)
            {
                return string.Empty;
            }

            if (string.IsNullOrEmpty(garmeroFileModel.Extension))
            {
                // Falls back to the last dot-separated piece of OriginalName, e.g.
                // "report.final.pdf" gives "pdf".
                return StringUtils.Split(garmeroFileModel.OriginalName, ".").Last();
            }
            return garmeroFileModel.Extension;
        }
    }
}
