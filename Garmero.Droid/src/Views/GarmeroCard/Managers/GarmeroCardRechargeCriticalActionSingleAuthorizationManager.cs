/*
 * Sets up the single-authorization flow for a card recharge request, treating it as authorized
 * unless the recharge still awaits critical action authorization. When the flow finishes, it picks
 * the activity to return to, preferring screens that are already open in a fixed order. It builds
 * the success text from the estimated debit days.
 */
using System.Threading.Tasks;
using Garmero.Core;
using Garmero.Droid.Views.AccountConfiguration.CriticalAction.SingleAuthorization.Managers;

namespace Garmero.Droid.Views.GarmeroCard.Managers
{
    public class GarmeroCardRechargeCriticalActionSingleAuthorizationManager : BaseCriticalActionSingleAuthorizationManager
    {
        private readonly EstimatedDaysInfoModel mEstimatedDaysInfoModel;

        public GarmeroCardRechargeCriticalActionSingleAuthorizationManager(BaseCompatActivity activity,
            GarmeroCardRechargeModel rechargeModel, EstimatedDaysInfoModel estimatedDaysInfoModel, System.Action<string> setMessageFunc)
            : base(activity, CriticalActionType.GARMERO_CARD_RECHARGE, setMessageFunc)
        {
            mEstimatedDaysInfoModel = estimatedDaysInfoModel;

            IsAuthorized = !rechargeModel.AwaitingCriticalActionAuthorization;
        }

        /// <summary>
        /// Order matters: the Acesso detail screen wins over the card detail screen, which wins
        /// over navigation. If none of them is open, the current activity is used.
        /// </summary>
        protected override Task<BaseCompatActivity> GetNextActivity()
        {
            if (BaseCompatActivity
                .TryGetOpenedActivity<GarmeroCardAcessoDetailActivity>(out var acessoActivity))
                return Task.FromResult<BaseCompatActivity>(acessoActivity);

            if (BaseCompatActivity
                .TryGetOpenedActivity<GarmeroCardDetailActivity>(out var detailActivity))
                return Task.FromResult<BaseCompatActivity>(detailActivity);

            if (BaseCompatActivity
                .TryGetOpenedActivity<NavigationActivity>(out var navigationActivity))
                return Task.FromResult<BaseCompatActivity>(navigationActivity);

            return Task.FromResult(Activity);
        }

        protected override string GetSuccessMessage()
        {
            // The estimated days text is lowercased so it reads naturally in the middle of the
            // sentence, after the word para.
            return "Recarga solicitada com previsão para " + mEstimatedDaysInfoModel.GetEstimatedDaysForDebitText().ToLower() + ".\nVerifique no histórico de recargas.";
        }

        protected override string GetFailedMessage()
        {
            return "Para concluir a solicitação de recarga";
        }
    }
}
