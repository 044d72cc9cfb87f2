/*
 * Forwards fragment destroyed, paused and resumed events from a FragmentManager to optional
 * delegates. Each override calls its delegate, if one is set, before the base implementation.
 * Unset delegates are skipped.
 */
using System;
using AndroidX.Fragment.App;

namespace Garmero.Droid.Implementations
{
    public class FragmentLifecycleCallbacksImpl : FragmentManager.FragmentLifecycleCallbacks
    {
        /// <summary>
        /// Each delegate receives only the fragment, not the FragmentManager.
        /// </summary>
        public Action<Fragment> OnDestroyed { get; set; }
        public Action<Fragment> OnPaused { get; set; }
        public Action<Fragment> OnResumed { get; set; }

        public override void OnFragmentDestroyed(FragmentManager fm, Fragment f)
        {
            OnDestroyed?.Invoke(f);
            base.OnFragmentDestroyed(fm, f);
        }

        public override void OnFragmentPaused(FragmentManager fm, Fragment f)
        {
            OnPaused?.Invoke(f);
            base.OnFragmentPaused(fm, f);
        }

        public override void OnFragmentResumed(FragmentManager fm, Fragment f)
        {
            OnResumed?.Invoke(f);
            base.OnFragmentResumed(fm, f);
        }
    }
}
