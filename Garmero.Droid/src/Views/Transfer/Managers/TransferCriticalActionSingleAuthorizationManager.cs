/*
 * Drives the single-authorization flow for a transfer critical action on top of the shared base
 * manager. It supplies the next screen and the success and failure wording. TRANSFER actions open
 * the transfer's detail screen, marked for update, and fall back to the navigation activity if
 * that cannot be used. Every other type stays on the current activity and uses cancellation
 * wording.
 */
using System;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Garmero.Core;
using Garmero.Core.Managers;
using Garmero.Droid.Views.AccountConfiguration.CriticalAction.SingleAuthorization.Managers;
using Newtonsoft.Json;

namespace Garmero.Droid.Views.Transfer.Managers
{
    public class TransferCriticalActionSingleAuthorizationManager : BaseCriticalActionSingleAuthorizationManager
    {
        private readonly TransferModel mTransferModel;

        public TransferCriticalActionSingleAuthorizationManager(BaseCompatActivity activity, TransferModel transferModel, CriticalActionType type, Action<string> setMessageFunc) : base(activity, type, setMessageFunc)
        {
            MobileAlertManager.TrackAction("TransferCriticalActionSingleAuthorizationManager.Ctor", "TransferId -> " + transferModel?.Id);

            mTransferModel = transferModel;

            // A transfer with no pending critical action starts already authorized.
            IsAuthorized = mTransferModel.CriticalAction == null;
        }

        protected async override Task<BaseCompatActivity> GetNextActivity()
        {
            if (Type == CriticalActionType.TRANSFER)
            {
                MobileAlertManager.TrackAction("GetNextActivity.Transfer", "TransferId -> " + mTransferModel.Id);

                TransferDetailActivity activity = await TransferDetailActivity.Start(Activity, mTransferModel.Id);

                if (activity != null)
                {
                    // The detail screen is marked for update before it is returned or finished.
                    activity.SetNecessaryUpdate();

                    // With no transfer id the detail screen is finished and the fallback is used
                    // instead.
                    if (mTransferModel.Id != null)
                    {
                        return activity;
                    }
                    
                    activity.Finish();

                }
                else
                {
                    MobileAlertManager.Alert(nameof(TransferCriticalActionSingleAuthorizationManager) + "." + nameof(GetNextActivity), "Activity nula");
                }

                // Reached when the detail screen is null or the id is missing. It returns the
                // navigation activity or the default value, cast to the base activity type.
                return (BaseCompatActivity)GarmeroAndroid.NavigationActivityOrDefault;
            }

            return Activity;
        }

        protected override string GetSuccessMessage()
        {
            if (Type == CriticalActionType.TRANSFER)
            {
                return "Transferência solicitada com sucesso";
            }

            // Every type other than TRANSFER gets the cancellation message.
            return "Transferência cancelada com sucesso";
        }

        /// <summary>
        /// Returns only the subject phrase for the failure text, "your transfer" for TRANSFER and
        /// "your cancellation" otherwise.
        /// </summary>
        protected override string GetFailedMessage()
        {
            if (Type == CriticalActionType.TRANSFER)
            {
                return "Sua transferência";
            }

            return "Seu cancelamento";
        }
    }
}
