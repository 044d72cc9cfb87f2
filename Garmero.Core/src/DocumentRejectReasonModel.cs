/*
 * One reason a document file was rejected; DocumentAttachmentModel.GetBody renders its
 * Description.
 */
namespace Garmero.Core
{
    public class DocumentRejectReasonModel
    {
        public object @object { get; set; }

        public object Id { get; set; }

        public string Description { get; set; }
    }
}
