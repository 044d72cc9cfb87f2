/*
 * Click callback that receives the clicked Chip.
 */
namespace Garmero.Droid
{
    public interface OnChipClickListener
    {
        void OnChipClick(Chip chip);
    }
}
