/*
 * Four separator choices: underline, minus with space, dot, space.
 */
namespace Garmero.Core
{
    public enum SeparatorEnum
    {
        UNDERLINE,
        MINUS_WITH_SPACE,
        DOT,
        SPACE
    }
}
