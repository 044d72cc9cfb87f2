/*
 * Marks a receipt as ANTICIPATION (0) or NOT_ANTICIPATION (1).
 */
namespace Garmero.Core
{
    public enum ReceiptType
    {
        ANTICIPATION,
        NOT_ANTICIPATION
    }
}
