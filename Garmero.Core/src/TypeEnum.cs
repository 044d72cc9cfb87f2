/*
 * Marks a value as PERCENTAGE (0) or FIXED (1).
 */
namespace Garmero.Core
{
    public enum TypeEnum
    {
        PERCENTAGE,
        FIXED
    }
}
