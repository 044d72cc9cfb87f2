/*
 * Adapts the base single-authorization flow to inserting, updating and deleting bank accounts.
 * Each constructor sets IsAuthorized to true when its model is not awaiting critical-action
 * authorization. After the action, an authorized delete moves on to the navigation activity (or
 * its default), and every other case stays on the current activity. The success text depends on
 * the type, and any type other than insert or update gets the removal text.
 */
using System.Threading.Tasks;
using Garmero.Core;
using Garmero.Core.Models.AccountConfiguration.Information.BankAccount;
using Garmero.Droid.Views.AccountConfiguration.CriticalAction.SingleAuthorization.Managers;

namespace Garmero.Droid.Views.AccountConfiguration.Information.BankAccount.Managers
{
    public class BankAccountCriticalActionSingleAuthorizationManager : BaseCriticalActionSingleAuthorizationManager
    {
        public BankAccountCriticalActionSingleAuthorizationManager(BaseCompatActivity activity, BankAccountInfoModel bankAccountInfoModel, CriticalActionType type, System.Action<string> setMessageFunc) : base(activity, type, setMessageFunc)
        {
            IsAuthorized = !bankAccountInfoModel.IsAwaitingAuthorization;
        }
        public BankAccountCriticalActionSingleAuthorizationManager(BaseCompatActivity activity, DeleteModel deleteModel, System.Action<string> setMessageFunc) : base(activity, CriticalActionType.BANK_ACCOUNT_DELETE, setMessageFunc)
        {
            IsAuthorized = !deleteModel.AwaitingCriticalActionAuthorization;
        }

        protected override Task<BaseCompatActivity> GetNextActivity()
        {
            if (Type == CriticalActionType.BANK_ACCOUNT_DELETE && IsAuthorized)
                return Task.FromResult((BaseCompatActivity)GarmeroAndroid.NavigationActivityOrDefault);

            return Task.FromResult(Activity);
        }

        protected override string GetSuccessMessage()
        {
            if (Type == CriticalActionType.BANK_ACCOUNT_INSERT) return "Conta bancária adicionada com sucesso";
            if (Type == CriticalActionType.BANK_ACCOUNT_UPDATE) return "Alteração salva com sucesso";
            else return "Conta bancária removida com sucesso";
        }

        protected override string GetFailedMessage()
        {
            // Returns the same failure text for every action type.
            return "Sua alteração";
        }
    }
}
