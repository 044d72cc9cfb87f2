/*
 * Exposes a single Reset method, and callers decide when it runs.
 */
using Android.Widget;

namespace Garmero.Droid
{
    public interface IFragmentState
    {
        void Reset();
    }
}
