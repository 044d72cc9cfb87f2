/*
 * A Pix refund request is a SynchronousCriticalAction with no fields of its own; both constructors
 * only forward to the base.
 */
using Garmero.Core.Models.CriticalAction.Authorization;

namespace Garmero.Core.Models.Payment
{
    public class PixRefundRequest : SynchronousCriticalAction
    {
        public PixRefundRequest(string objectId) : base(objectId)
        {
        }
        public PixRefundRequest() : base()
        {
        }
    }
}
