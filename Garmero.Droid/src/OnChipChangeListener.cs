/*
 * Chip change hook that returns a bool to its caller.
 */
namespace Garmero.Droid
{
    public interface OnChipChangeListener
    {
        bool OnChipChanged(Chip chip);
    }
}
