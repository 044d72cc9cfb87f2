/*
 * Base for wizard steps: it takes the hosting activity as IFingerprintActivationStepHost on attach
 * and lets each step decide whether back may return to the previous page.
 */
using Android.Content;
using Android.Graphics;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using AndroidX.Fragment.App;
using Garmero.Droid.Views.Authentication.Reauthentication.FingerprintActivation.Interfaces;

namespace Garmero.Droid.Views.Authentication.Reauthentication.FingerprintActivation.Fragments
{
    public abstract class BaseFingerprintActivationStepFragment : BaseFragment
    {
        protected IFingerprintActivationStepHost StepHost;

        public override void OnAttach(Context context)
        {
            // The cast throws when the host activity does not implement the interface, so steps
            // work only inside the wizard host.
            StepHost = (IFingerprintActivationStepHost)context;
            base.OnAttach(context);
        }

        public virtual bool CanBackToPreviousStep => true;
    }
}
