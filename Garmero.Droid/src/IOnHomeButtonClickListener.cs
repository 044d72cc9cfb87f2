/*
 * Single home click hook that returns a bool to its caller.
 */
namespace Garmero.Droid
{
    public interface IOnHomeButtonClickListener
    {
        bool OnHomeClick();        
    }
}
