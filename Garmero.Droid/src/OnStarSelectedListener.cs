/*
 * Callback that receives the selected StarView.
 */
namespace Garmero.Droid
{
    public interface OnStarSelectedListener
    {
        void OnStarSelected(StarView star);
    }
}
