/*
 * Holds a dunning document's raw status and file, and exposes the status as
 * PaymentDunningDocumentStatus. Extension methods test that status for the pending, approved and
 * denied states.
 */
namespace Garmero.Core
{
    public class PaymentDunningDocumentModel
    {
        public string Status { get; set; }
        public GarmeroFileModel File { get; set; }
        public PaymentDunningDocumentStatus StatusEnum => EnumUtils.GetEnum<PaymentDunningDocumentStatus>(Status);
    }

    /// <summary>
    /// Each helper tests for one exact value, so a status matching none of the three makes all of
    /// them return false.
    /// </summary>
    public static class PaymentDunningDocumentStatusExtensions
    {
        public static bool isPending(this PaymentDunningDocumentStatus documentStatus)
            => documentStatus == PaymentDunningDocumentStatus.PENDING;

        public static bool isApproved(this PaymentDunningDocumentStatus documentStatus)
            => documentStatus == PaymentDunningDocumentStatus.APPROVED;

        public static bool isDenied(this PaymentDunningDocumentStatus documentStatus)
            => documentStatus == PaymentDunningDocumentStatus.DENIED;
    }
}
