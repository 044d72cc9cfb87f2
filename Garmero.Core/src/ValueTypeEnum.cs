/*
 * Marks a value as a PARAMETER (0) or a FILE (1).
 */
namespace Garmero.Core
{
    public enum ValueTypeEnum
    {
        PARAMETER,
        FILE
    }
}
