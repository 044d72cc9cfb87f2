/*
 * Sets up the single-authorization flow for a commercial information update. It fixes the critical
 * action type to COMMERCIAL_INFO_UPDATE and derives the authorization state from the given status.
 * Its overrides keep the current activity as the next one and supply the success and failure
 * texts.
 */
using System.Threading.Tasks;
using Garmero.Core.Models.AccountConfiguration.Information.Commercial.Enums;
using Garmero.Droid.Views.AccountConfiguration.CriticalAction.SingleAuthorization.Managers;

namespace Garmero.Droid.Views.AccountConfiguration.Information.Commercial.Managers
{
    public class CommercialCriticalActionSingleAuthorizationManager : BaseCriticalActionSingleAuthorizationManager
    {
        public CommercialCriticalActionSingleAuthorizationManager(BaseCompatActivity activity,
            CommercialInfoStatus status, System.Action<string> setMessageFunc)
            : base(activity, Core.CriticalActionType.COMMERCIAL_INFO_UPDATE, setMessageFunc)
        {
            // Any status other than AWAITING_ACTION_AUTHORIZATION counts as already authorized, so
            // only that one value leaves IsAuthorized false.
            IsAuthorized = status != CommercialInfoStatus.AWAITING_ACTION_AUTHORIZATION;
        }

        protected override Task<BaseCompatActivity> GetNextActivity()
        {
            return Task.FromResult(Activity);
        }

        protected override string GetSuccessMessage()
        {
            return $"Alteração salva com sucesso";
        }

        protected override string GetFailedMessage()
        {
            return $"Sua alteração";
        }
    }
}
