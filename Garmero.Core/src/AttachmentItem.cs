/*
 * Wraps one attachment entry in one of three forms: an existing model, an uploaded file model, or
 * a local file path. Each constructor sets only its own property and leaves the other two at their
 * defaults.
 */
namespace Garmero.Core
{
    public class AttachmentItem<T>
    {
        public T Model { get; set; }

        public GarmeroFileModel GarmeroFileModel { get; set; }

        public string FilePath { get; set; }

        public AttachmentItem(T model)
        {
            Model = model;
        }

        public AttachmentItem(GarmeroFileModel garmeroFileModel)
        {
            GarmeroFileModel = garmeroFileModel;
        }

        public AttachmentItem(string path)
        {
            FilePath = path;
        }
    }
}
