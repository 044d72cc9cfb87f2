/*
 * One uploaded version of a document file, pointing at its stored file.
 */
namespace Garmero.Core
{
    public class DocumentVersionModel
    {
        public object @object { get; set; }

        public object Id { get; set; }

        public GarmeroFileModel File { get; set; }
    }
}
