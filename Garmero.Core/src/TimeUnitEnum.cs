/*
 * Two time units, Milliseconds (0) and Seconds (1).
 */
namespace Garmero.Core
{
    public enum TimeUnitEnum
    {
        Milliseconds,
        Seconds
    }
}
