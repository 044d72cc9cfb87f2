/*
 * Adds nothing to the base adapter, so subclasses must implement every abstract member themselves.
 */
using System.Collections.Generic;

namespace Garmero.Core
{
    public abstract class FullAttachmentAdapter<T>: BaseAttachmentAdapter<T>
    {
        protected FullAttachmentAdapter(List<T> data) : base(data) { }
    }
}
