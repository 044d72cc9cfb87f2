/*
 * Parameterless notice that a chip list has changed.
 */
namespace Garmero.Droid
{
    public interface OnChipListChangeListener
    {
        void OnChipListChanged();
    }
}
