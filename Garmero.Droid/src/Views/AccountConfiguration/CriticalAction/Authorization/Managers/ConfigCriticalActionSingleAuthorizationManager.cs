/*
 * Adapts the base single-authorization manager to configuration changes: it passes default as the
 * base's second constructor argument, returns the current activity as the next activity and
 * supplies fixed success and failure texts.
 */
using System;
using System.Threading.Tasks;
using Garmero.Droid.Views.AccountConfiguration.CriticalAction.SingleAuthorization.Managers;
using Garmero.Droid.Views.AccountConfiguration.CriticalAction.Authorization.Views;

namespace Garmero.Droid.Views.AccountConfiguration.CriticalAction.Authorization.Managers
{
    public class ConfigCriticalActionSingleAuthorizationManager : BaseCriticalActionSingleAuthorizationManager
    {
        public ConfigCriticalActionSingleAuthorizationManager(BaseCompatActivity activity, Action<string> setMessageFunc) : base(activity, default, setMessageFunc) { }

        protected override Task<BaseCompatActivity> GetNextActivity()
        {
            // The base expects a Task, so the current activity is wrapped in an already completed
            // one.
            return Task.FromResult(Activity);
        }

        protected override string GetSuccessMessage()
        {
            return "Alteração salva com sucesso";
        }

        protected override string GetFailedMessage()
        {
            // Only this short phrase is returned as the failure text.
            return "Sua alteração";
        }
    }
}
