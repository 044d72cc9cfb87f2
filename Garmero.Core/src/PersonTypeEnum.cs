/*
 * Two person types, FISICA (0) and JURIDICA (1).
 */
namespace Garmero.Core
{
    public enum PersonTypeEnum
    {
        FISICA,
        JURIDICA
    }
}
