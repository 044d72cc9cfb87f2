/*
 * Base for pages inside a tabbed host: it holds the host callback that the adapter hands over, and
 * runs OnFirstOpen once per instance, on the first options-menu creation.
 */
namespace Garmero.Droid
{
    using Android.Views;

    public abstract class BaseTabFragment : BaseFragment
    {
        private bool IsFirstOpen = true;

        protected ITabFragmentCallback HostFragment;

        public void SetTabFragmentCallbackListener(ITabFragmentCallback tabFragmentCallback)
        {
            HostFragment = tabFragmentCallback;
        }

        public override void OnCreateOptionsMenu(IMenu menu, MenuInflater inflater)
        {
            base.OnCreateOptionsMenu(menu, inflater);

            if (IsFirstOpen)
            {
                OnFirstOpen();
                IsFirstOpen = false;
            }
        }

        public virtual void OnFirstOpen()
        {
        }
        
        public void SetTab<T>()
        {
            // HostFragment must have been set through SetTabFragmentCallbackListener first.
            HostFragment.SetTab<T>();
        }
    }
}
