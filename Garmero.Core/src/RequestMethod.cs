/*
 * Five request kinds; POST is 0 and therefore the default.
 */
namespace Garmero.Core
{
    public enum RequestMethod
    {
        POST,
        GET,
        LIST,
        DELETE,
        GENERIC_DELETE
    }
}
