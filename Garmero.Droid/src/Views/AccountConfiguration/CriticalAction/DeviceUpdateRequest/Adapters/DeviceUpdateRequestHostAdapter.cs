/*
 * Builds the ordered list of step fragments for the device update request flow and decides when a
 * back press returns to an earlier step. The selfie-only flag is stored before Init is called, so
 * everything Init runs already sees the caller's value. With the flag unset, the list depends on
 * whether SMS token can serve as the authorization device. The adapter's step order matters
 * because the fragments advance with OnProceedRequested.
 */
using System.Collections.Generic;
using Android.Views;
using Garmero.Core;
using Garmero.Droid.Views.AccountConfiguration.CriticalAction.DeviceUpdateRequest.Fragments;
using Garmero.Droid.Views.Base;

namespace Garmero.Droid.Views.AccountConfiguration.CriticalAction.DeviceUpdateRequest.Adapters
{
    public class DeviceUpdateRequestHostAdapter : BaseHostNavigationAdapter<DeviceUpdateRequestBaseStepFragment>
    {
        /// <summary>
        /// Set once in the constructor. When true, the flow holds only the selfie instructions and
        /// skips every authorization step.
        /// </summary>
        private bool mShouldRequestOnlySelfie;

        public DeviceUpdateRequestHostAdapter(BaseCompatActivity activity, bool shouldRequestOnlySelfie) : base(activity)
        {
            mShouldRequestOnlySelfie = shouldRequestOnlySelfie;
            Init();
        }

        /// <summary>
        /// Returns true when the press was used to move back one step, and false so the caller
        /// applies its default back behavior. Going back needs two things: the current step must
        /// still allow it, and StackCount must be above zero so an earlier step exists.
        /// </summary>
        public virtual bool OnBackPressed()
        {
            if (CurrentFragment.CanBackToPreviousStep && StackCount > 0)
            {
                BackToPreviousStep();

                return true;
            }

            return false;
        }

        protected override List<DeviceUpdateRequestBaseStepFragment> BuildFragmentList()
        {
            if (mShouldRequestOnlySelfie)
            {
                return new List<DeviceUpdateRequestBaseStepFragment>
                {
                    new DeviceUpdateRequestHowToSelfieFragment()
                };
            }
            else
            {
                var list = new List<DeviceUpdateRequestBaseStepFragment>();

                // SMS token path in three steps: enter a new phone number, validate the code sent
                // to it, then the selfie instructions.
                if (TokenSmsService.CanUseTokenSmsAsAuthorizationDevice())
                {
                    list.Add(new DeviceUpdateRequestTokenSmsRequestNewPhoneFragment());
                    list.Add(new DeviceUpdateRequestTokenSmsCodeValidationFragment());
                    list.Add(new DeviceUpdateRequestHowToSelfieFragment());
                }
                else
                {
                    // Token App path in five steps. Order matters here: the activation info step
                    // jumps straight to the selfie step when the current device is locked, which
                    // skips the ask, code and blocked steps.
                    list.Add(new DeviceUpdateRequestTokenAppActivationInfoFragment());
                    list.Add(new DeviceUpdateRequestAskForSecureDeviceFragment());
                    list.Add(new DeviceUpdateRequestTokenAppCodeValidationFragment());
                    list.Add(new DeviceUpdateRequestTokenBlockedFragment());
                    list.Add(new DeviceUpdateRequestHowToSelfieFragment());
                }

                return list;
            }
        }
    }
}
