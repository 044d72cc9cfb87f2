/*
 * Base for the step screens of the single-authorization flow. On attach it keeps the hosting
 * activity as the step host. Back presses go to the host's cancel callback, or raise an alert when
 * there is none. BuildAuthorizationMessage builds the prompt text from the host's critical action
 * type. Subclasses must only call BuildAuthorizationMessage while attached to a host that
 * implements the interface.
 */
using System.Linq;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using Garmero.Core;
using Garmero.Core.Managers;
using Garmero.Core.Models.CriticalAction.Authorization;
using Garmero.Droid.Components.ImageViews;
using Garmero.Droid.Utils.Views;
using Garmero.Droid.Views.AccountConfiguration.CriticalAction.SingleAuthorization.Activities;
using Garmero.Droid.Views.AccountConfiguration.CriticalAction.SingleAuthorization.Interfaces;

namespace Garmero.Droid.Views.AccountConfiguration.CriticalAction.SingleAuthorization.Fragments
{
    public abstract class CriticalActionSingleAuthorizationBaseStepFragment : BaseFragment
    {
        /// <summary>
        /// Set in OnAttach; stays null when the hosting activity does not implement
        /// ICriticalActionSingleAuthorizationStepHost.
        /// </summary>
        protected ICriticalActionSingleAuthorizationStepHost StepHost;

        public override void OnAttach(Context context)
        {
            base.OnAttach(context);

            StepHost = Activity as ICriticalActionSingleAuthorizationStepHost;
        }

        public override bool OnBackPressed()
        {
            // With no cancel callback, an alert carries the activity, host, attach state and
            // callback. Otherwise the host's cancel handling runs. In both cases the result of the
            // base back handling is returned.
            if (StepHost?.OnRequestCancelled == null)
            {
                MobileAlertManager
                    .Alert($"{nameof(CriticalActionSingleAuthorizationBaseStepFragment)}.{nameof(OnBackPressed)}", MobileAlertManager
                        .ValidateParameters(Activity, StepHost, IsAdded, StepHost?.OnRequestCancelled));
            }
            else
            {
                StepHost?.OnRequestCancelled();
            }

            return base.OnBackPressed();
        }

        protected string BuildAuthorizationMessage()
        {
            // Disable types are checked before the switch, so they all get the generic phrase. For
            // TRANSFER the result reads "Para concluir a solicitação desta transferência, é
            // necessário autorizar por meio do seu " followed by the device type name. An unmapped
            // type yields an empty phrase.
            var actionMethod = CriticalActionTypeMethods.DisableTypes.Contains(StepHost.CriticalAction.TypeEnum)
                ? "Para concluir sua alteração"
                : StepHost.CriticalAction.TypeEnum switch
                {
                    CriticalActionType.NOTIFICATION_SCHEDULE => "Para concluir sua alteração",
                    CriticalActionType.NOTIFICATION_DISABLE => "Para concluir sua alteração",
                    CriticalActionType.NOTIFICATION_ENABLE => "Para concluir sua alteração",
                    CriticalActionType.NOTIFICATION_REQUEST => "Para concluir sua alteração",
                    CriticalActionType.TRANSFER => "Para concluir a solicitação desta transferência",
                    CriticalActionType.TRANSFER_CANCELLING => "Para concluir o cancelamento desta transferência",
                    CriticalActionType.BILL_INSERT => "Para concluir o agendamento deste pagamento",
                    CriticalActionType.BILL_DELETE => "Para concluir o cancelamento deste pagamento",
                    CriticalActionType.GARMERO_CARD_RECHARGE => "Para concluir a solicitação de recarga",
                    _ => string.Empty
                };

            // An unmapped type only raises an alert. The message is still returned, starting
            // directly with the comma clause.
            if (StringUtils.IsNullOrWhiteSpace(actionMethod))
            {
                MobileAlertManager.Alert(
                    $"{nameof(BuildAuthorizationMessage)}", $"Type não mapeado {StepHost.CriticalAction.TypeEnum}");
            }

            return $"{actionMethod}, é necessário autorizar por meio do seu {AuthorizationDeviceService.DeviceTypeName}.";
        }
    }
}
