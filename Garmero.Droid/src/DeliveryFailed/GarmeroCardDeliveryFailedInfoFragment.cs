using System;
using Android.OS;
using Android.Views;
using AndroidX.Fragment.App;

namespace Garmero.Droid.DeliveryFailed
{
    /// <summary>
    /// Information step of the failed-delivery flow; the caller decides what happens next through
    /// the proceed callback.
    /// </summary>
    public class GarmeroCardDeliveryFailedInfoFragment : BaseFragment
    {
        protected override int LayoutResource => Resource.Layout.fragment_garmero_card_delivery_failed_info;

        private readonly Action<Fragment> mOnProceed;

        /// <summary>
        /// For the system's recreation; the dialog replaces this step with a new one as its view is created.
        /// </summary>
        public GarmeroCardDeliveryFailedInfoFragment()
        {
        }

        public GarmeroCardDeliveryFailedInfoFragment(Action<Fragment> onProceed)
        {
            mOnProceed = onProceed;
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            FindViewById<GarmeroButton>(Resource.Id.proceed).SetOnClickListener(() =>
            {
                // Passes itself so the caller knows which step finished.
                mOnProceed(this);
            });
        }
    }
}
