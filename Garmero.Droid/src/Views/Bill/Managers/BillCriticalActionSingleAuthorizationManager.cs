/*
 * Specializes the single-authorization flow for critical actions to scheduling a bill payment or
 * cancelling one. Each constructor picks the action type and sets IsAuthorized from its model: a
 * pending bill for an insert, or a deletion not awaiting authorization. The overrides then choose
 * which activity comes next and the success and failure wording for that type.
 */
using Garmero.Core;
using Garmero.Droid.Views.AccountConfiguration.CriticalAction.SingleAuthorization.Managers;
using System;
using System.Threading.Tasks;

namespace Garmero.Droid.Views.Bill.Managers
{
    public class BillCriticalActionSingleAuthorizationManager : BaseCriticalActionSingleAuthorizationManager
    {
        /// <summary>
        /// Set only by the insert constructor and read only on the BILL_INSERT branch of
        /// GetNextActivity.
        /// </summary>
        private readonly BillModel mBillModel;

        public BillCriticalActionSingleAuthorizationManager(BaseCompatActivity activity, BillModel billModel, Action<string> setMessageFunc) : base(activity, CriticalActionType.BILL_INSERT, setMessageFunc)
        {
            IsAuthorized = billModel.StatusEnum.IsPending();
            mBillModel = billModel;
        }

        public BillCriticalActionSingleAuthorizationManager(BaseCompatActivity activity, BillDeleteModel billDeleteModel, Action<string> setMessageFunc) : base(activity, CriticalActionType.BILL_DELETE, setMessageFunc)
        {
            IsAuthorized = !billDeleteModel.AwaitingCriticalActionAuthorization;
        }

        /// <summary>
        /// An insert opens the bill's detail screen from the navigation activity and completes once
        /// that BillDetailActivity has been posted. An authorized delete returns the navigation
        /// activity, and any other case keeps the current Activity.
        /// </summary>
        protected override async Task<BaseCompatActivity> GetNextActivity()
        {
            var taskCompletionSource = new SafeTaskCompletionSource<BaseCompatActivity>();

            if (Type == CriticalActionType.BILL_INSERT)
            {
                BillDetailActivity.Start(GarmeroAndroid.NavigationActivityOrDefault, mBillModel.Id);
                ActivityUtils.RunAfterPosted<BillDetailActivity>(activity => taskCompletionSource.SetResult(activity));
            }
            else if (Type == CriticalActionType.BILL_DELETE && IsAuthorized)
            {
                taskCompletionSource.SetResult((BaseCompatActivity)GarmeroAndroid.NavigationActivityOrDefault);
            }
            else
            {
                taskCompletionSource.SetResult(Activity);
            }

            return await taskCompletionSource.Task;
        }

        protected override string GetSuccessMessage()
        {
            if (Type == CriticalActionType.BILL_INSERT)
            {
                return "Pagamento agendado com sucesso";
            }
            else
            {
                return "Pagamento cancelado com sucesso";
            }
        }

        /// <summary>
        /// Returns only a subject phrase for each type, not a full sentence.
        /// </summary>
        protected override string GetFailedMessage()
        {
            if (Type == CriticalActionType.BILL_INSERT)
            {
                return "Seu pagamento";
            }
            else
            {
                return "Seu cancelamento";
            }
        }
    }
}
