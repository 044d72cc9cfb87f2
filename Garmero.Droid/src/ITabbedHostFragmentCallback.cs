/*
 * Page change notice that receives the page index as an int.
 */
namespace Garmero.Droid
{
    public interface ITabbedHostFragmentCallback
    {
        void OnPageChanged(int index);
    }
}
