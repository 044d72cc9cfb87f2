using System.Collections.Generic;

namespace Garmero.Droid.Components.Attachment
{
    /// <summary>
    /// List helper of the attachment view: an entry is swapped in place, keeping its position.
    /// </summary>
    public static class AttachmentListExtensions
    {
        /// <summary>
        /// Nothing happens when oldItem is no longer in the list.
        /// </summary>
        public static void Replace<T>(this List<T> list, T oldItem, T newItem)
        {
            var index = list.IndexOf(oldItem);
            if (index >= 0)
            {
                list[index] = newItem;
            }
        }
    }
}
