/*
 * Base for every step of the device update request flow. It links each step to the hosting
 * activity and lets a step refuse a return to the previous one.
 */
using Garmero.Droid.Views.AccountConfiguration.CriticalAction.DeviceUpdateRequest.Interfaces;

namespace Garmero.Droid.Views.AccountConfiguration.CriticalAction.DeviceUpdateRequest.Fragments
{
    public abstract class DeviceUpdateRequestBaseStepFragment : BaseFragment
    {
        protected IDeviceUpdateRequestStepHost StepHost;

        public override void OnAttach(Android.Content.Context context)
        {
            base.OnAttach(context);

            // Resolved on attach through "as". It is null when the activity does not implement the
            // host interface, and every step dereferences it.
            StepHost = Activity as IDeviceUpdateRequestStepHost;
        }

        public bool CanBackToPreviousStep { get; protected set; } = true;
    }
}
