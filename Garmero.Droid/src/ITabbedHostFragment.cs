/*
 * Host fragment hook that receives the index of a requested tab.
 */
namespace Garmero.Droid
{
    public interface ITabbedHostFragment
    {        
        void OnTabChangedRequested(int index);
    }
}
