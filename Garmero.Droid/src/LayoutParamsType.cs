/*
 * Two layout size modes; MATCH_PARENT is value 0 and so the default.
 */
namespace Garmero.Droid
{
    public enum LayoutParamsType
    {
        MATCH_PARENT,
        WRAP_CONTENT
    }
}
