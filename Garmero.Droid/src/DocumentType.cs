/*
 * Four document kinds, with implicit values that follow declaration order.
 */
namespace Garmero.Droid
{
    public enum DocumentType
    {
        RG_CNH,
        VIDEO,
        SELFIE,
        OTHERS
    }
}
