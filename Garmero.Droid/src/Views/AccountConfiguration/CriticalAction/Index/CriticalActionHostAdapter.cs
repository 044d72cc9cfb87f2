/*
 * Builds the critical-action tabs. A Token App code tab comes first, but only when
 * TokenAppService.IsSecureDevice() is true; the configuration and events tabs always follow. The
 * tab list is fixed once the adapter is built.
 */
using AndroidX.Fragment.App;
using Garmero.Core;
using Garmero.Droid.Views.AccountConfiguration.CriticalAction.Authorization.Fragments;
using Garmero.Droid.Views.AccountConfiguration.CriticalAction.Configuration.Fragments;
using Garmero.Droid.Views.AccountConfiguration.CriticalAction.TokenApp.Fragments;

namespace Garmero.Droid.Views.AccountConfiguration.CriticalAction.Index
{
    public class CriticalActionHostAdapter : BaseFragmentStatePagerAdapter
    {
        public CriticalActionHostAdapter(FragmentManager p0) : base(p0)
        {
            // Checked only here, so a change in this state shows up only when a new adapter is
            // built.
            if (TokenAppService.IsSecureDevice())
            {
                AddFragment(new TokenAppCodeFragment(), Resource.String.token_app_code);
            }

            AddFragment(new TokenConfigurationFragment(), Resource.String.authorization_configuration);
            AddFragment(new CriticalActionFragment(), Resource.String.events);
        }
    }
}
