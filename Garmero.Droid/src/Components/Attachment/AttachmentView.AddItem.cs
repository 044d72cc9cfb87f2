using Garmero.Core;

namespace Garmero.Droid.Components.Attachment
{
    public partial class AttachmentView
    {
        /// <summary>
        /// Adds the row of one entry; the row takes itself off the list once the entry is deleted.
        /// </summary>
        private void AddItem<T>(BaseAttachmentAdapter<T> attachmentAdapter, AttachmentItem<T> attachmentItem)
        {
            var itemView = new AttachmentItemView(Context, BuildAttachmentItemModel(attachmentAdapter, attachmentItem))
            {
                OnRemoveRequired = view => mDocumentsViewContainer.RemoveView(view)
            };

            mDocumentsViewContainer.AddView(itemView);
        }
    }
}
