/*
 * Period choices; THIS_MONTH is 0 and the default, NONE is last at 3.
 */
namespace Garmero.Core
{
    public enum PeriodEnum
    {
        THIS_MONTH,
        THIS_YEAR,
        FROM_BEGINNING,
        NONE
    }
}
