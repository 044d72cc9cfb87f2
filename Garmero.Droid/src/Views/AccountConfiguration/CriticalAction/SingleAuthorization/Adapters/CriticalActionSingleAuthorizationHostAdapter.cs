/*
 * Builds the ordered list of authorization steps and hands back presses to the current step. The
 * request step is added only when no Token App is enabled and the action has no group. The
 * validation and blocked steps always follow, in that order.
 */
using System.Collections.Generic;
using Android.OS;
using Garmero.Core;
using Garmero.Core.Models.CriticalAction.Authorization;
using Garmero.Droid.Views.AccountConfiguration.CriticalAction.SingleAuthorization.Fragments;
using Garmero.Droid.Views.Base;

namespace Garmero.Droid.Views.AccountConfiguration.CriticalAction.SingleAuthorization.Adapters
{
    public class CriticalActionSingleAuthorizationHostAdapter : BaseHostNavigationAdapter<CriticalActionSingleAuthorizationBaseStepFragment>
    {
        private readonly CriticalActionModel mCriticalActionModel;

        public CriticalActionSingleAuthorizationHostAdapter(BaseCompatActivity activity, CriticalActionModel criticalActionModel) : base(activity)
        {
            mCriticalActionModel = criticalActionModel;
            Init();
        }

        protected override List<CriticalActionSingleAuthorizationBaseStepFragment> BuildFragmentList()
        {
            List<CriticalActionSingleAuthorizationBaseStepFragment> fragmentList = new List<CriticalActionSingleAuthorizationBaseStepFragment>();

            // Example: with the Token App enabled, the list is validation then blocked. With no
            // Token App and a null Group, it is request, validation, blocked.
            if (!TokenAppService.HasTokenAppEnabled() && mCriticalActionModel.Group == null)
            {
                fragmentList.Add(new CriticalActionSingleAuthorizationRequestFragment());
            }

            fragmentList.Add(new CriticalActionSingleAuthorizationValidationFragment());
            fragmentList.Add(new CriticalActionSingleAuthorizationBlockedFragment());

            return fragmentList;
        }

        /// <summary>
        /// Delegates to the fragment that is showing.
        /// </summary>
        public virtual bool OnBackPressed()
        {
            return CurrentFragment.OnBackPressed();
        }
    }
}
