/*
 * Tab host controls: get and set the tab elevation, select a tab by index or by fragment type T,
 * and look up the current index or a fragment's index.
 */
namespace Garmero.Droid
{
    public interface ITabFragmentCallback
    {
        void SetTabElevation(int elevation);
        float GetTabElevation();
        
        void SetTab(int index);
        void SetTab<T>();
        
        int GetCurrentIndex();
        
        int GetIndexOfFragment(BaseFragment baseFragment);
    }
}
