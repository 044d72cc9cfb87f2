/*
 * First wizard step, whose proceed button asks the host to move to the password step.
 */
using Android.Animation;
using Android.Graphics;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.Core.View.Accessibility;
using AndroidX.Fragment.App;
using Garmero.Core;
using Garmero.Droid.Components.ImageViews;
using Garmero.Droid.Utils.Views;

namespace Garmero.Droid.Views.Authentication.Reauthentication.FingerprintActivation.Fragments
{
    public class FingerprintActivationRequestFragment : BaseFingerprintActivationStepFragment
    {
        protected override int LayoutResource => Resource.Layout.fragment_fingerprint_activation_request;

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            // The click goes through the host, which also updates the close icon for the next
            // step.
            ViewFinderUtils.FindViewById<CrossButton>(View, Resource.Id.crossBtnProceed, new SafeOnClickListener(() => StepHost.OnProceedRequested()));
        }
    }
}
