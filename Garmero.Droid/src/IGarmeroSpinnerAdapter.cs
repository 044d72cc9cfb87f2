/*
 * Spinner adapter that adds a prompt flag, a position click hook and an IndexOf lookup.
 */
using Android.Widget;

namespace Garmero.Droid
{
    public interface IGarmeroSpinnerAdapter : ISpinnerAdapter
    {
        bool HasPrompt { get; }
        void OnPositionClicked(int position);
        new int IndexOf(object obj);
    }
}
