/*
 * Single back press hook that returns a bool to its caller.
 */
namespace Garmero.Droid
{
    public interface IOnBackPressedListener
    {
        bool OnBackPressed();
    }
}
