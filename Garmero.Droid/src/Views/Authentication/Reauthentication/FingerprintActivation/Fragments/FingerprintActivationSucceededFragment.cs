/*
 * Last wizard step: going back is blocked, and its button tells the host that activation finished,
 * which closes the wizard.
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
    public class FingerprintActivationSucceededFragment : BaseFingerprintActivationStepFragment
    {
        /// <summary>
        /// The host hides the close icon before showing this page, and back on this page does
        /// nothing.
        /// </summary>
        public override bool CanBackToPreviousStep => false;

        protected override int LayoutResource => Resource.Layout.fragment_fingerprint_activation_succeeded;

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            // The host calls SetNecessaryUpdate and closes the wizard.
            ViewFinderUtils.FindViewById<CrossButton>(View, Resource.Id.crossBtnProceed, new SafeOnClickListener(() => StepHost.OnAuthenticationSucceeded()));
        }
    }
}
