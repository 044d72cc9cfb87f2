/*
 * Runs a two-step confirmation for sensitive actions. RequestCode requests a token for the given
 * action type, and ValidateCode resends the action with the supplied token and the group id that
 * request returned. RequestCodeAndValidate chains the two and keeps the group id on the action
 * object, so that object carries state between calls. Both dispatch methods map the same action
 * types to matching API calls, and a new type needs a branch in each.
 */
using System.Threading.Tasks;
using Garmero.Core.Api.Actions.Pix;
using Garmero.Core.Models.CriticalAction.Authorization;
using Garmero.Core.Models.Pix.Transfer.Request;

namespace Garmero.Core.Services
{
    public class SynchronousCriticalActionService
    {
        /// <summary>
        /// Returns the validation response when a group id exists after the first step, otherwise
        /// the code-request response. GroupId and Token are written onto the passed object, so
        /// calling again with the same object after a successful first step skips the code request
        /// and only revalidates with the new token.
        /// </summary>
        public static async Task<ApiGenericRequest> RequestCodeAndValidate(
            CriticalActionType actionType,
            object synchronousObjectAction,
            string token
        )
        {
            // The as cast gives null for any object that is not a SynchronousCriticalAction, and
            // the GroupId read below then throws NullReferenceException.
            SynchronousCriticalAction synchronousCriticalAction = synchronousObjectAction as SynchronousCriticalAction;

            ApiGenericRequest apiGenericRequest = null;
            if (string.IsNullOrWhiteSpace(synchronousCriticalAction.GroupId))
            {
                apiGenericRequest = await RequestCode(actionType, synchronousCriticalAction);

                CriticalActionGroupModel criticalActionGroupModel;
                // GroupId is set only when GetResponse yields a CriticalActionGroupModel.
                // Otherwise it keeps its earlier value, and if that was null the validation step
                // below is skipped.
                if (apiGenericRequest.GetResponse(out criticalActionGroupModel))
                {
                    synchronousCriticalAction.GroupId = criticalActionGroupModel.Id;
                }
            }

            if (synchronousCriticalAction.GroupId != null)
            {
                apiGenericRequest = await ValidateCode(
                    actionType,
                    synchronousCriticalAction,
                    synchronousCriticalAction.GroupId,
                    token
                );
            }

            return apiGenericRequest;
        }

        /// <summary>
        /// Chooses the token request by action type. Key and card actions send only ObjectId, while
        /// transfer, QR code payment and refund actions send the whole object cast to its request
        /// type, which becomes null through as when the type differs. Both debit types share one
        /// transfer call.
        /// </summary>
        public static async Task<ApiGenericRequest> RequestCode(CriticalActionType actionType, object synchronousObjectAction)
        {
            SynchronousCriticalAction synchronousCriticalAction = synchronousObjectAction as SynchronousCriticalAction;

            if (actionType == CriticalActionType.PIX_DELETE_ADDRESS_KEY)
            {
                return await ApiAddressKeyActions.RequestDeleteToken(synchronousCriticalAction.ObjectId);
            }

            if (actionType == CriticalActionType.GARMERO_CARD_ACTIVATE)
            {
                return await ApiGarmeroCardActions.RequestActivateCardToken(synchronousCriticalAction.ObjectId);
            }

            if (actionType == CriticalActionType.GARMERO_CARD_CHANGE_PIN)
            {
                return await ApiGarmeroCardActions.RequestChangePinCardToken(synchronousCriticalAction.ObjectId);
            }

            if (actionType == CriticalActionType.GARMERO_CARD_UNBLOCK)
            {
                return await ApiGarmeroCardActions.RequestUnblockCardToken(synchronousCriticalAction.ObjectId);
            }

            if (actionType == CriticalActionType.GARMERO_CARD_DELETE)
            {
                return await ApiGarmeroCardActions.RequestDeleteCardToken(synchronousCriticalAction.ObjectId);
            }

            if (actionType == CriticalActionType.PIX_SAVE_MANUAL_DEBIT || actionType == CriticalActionType.PIX_SAVE_ADDRESS_KEY_DEBIT)
            {
                return await Garmero.Core.Api.Actions.Pix.ApiTransferActions.RequestToken(synchronousCriticalAction as PixTransferRequestDTO);
            }

            if (actionType == CriticalActionType.PIX_SAVE_QR_CODE_DEBIT)
            {
                return await ApiQrCodeActions.RequestTokenToPay(synchronousCriticalAction as Models.Pix.QrCode.Pay.Request.PixPayQrCodeRequestDTO);
            }

            if (actionType == CriticalActionType.PIX_REFUND_CREDIT)
            {
                return await ApiPaymentActions.RequestPixRefundToken(synchronousCriticalAction as Models.Payment.PixRefundRequest);
            }

            // Any action type not listed above yields null rather than an exception.
            return null;
        }

        /// <summary>
        /// Writes Token and GroupId onto the action before dispatch, so the API call carries them
        /// in the same object. The branches mirror RequestCode one for one.
        /// </summary>
        public static async Task<ApiGenericRequest> ValidateCode(
            CriticalActionType actionType,
            object synchronousObjectAction,
            string groupId,
            string token
            )
        {
            SynchronousCriticalAction synchronousCriticalAction = synchronousObjectAction as SynchronousCriticalAction;

            synchronousCriticalAction.Token = token;
            synchronousCriticalAction.GroupId = groupId;

            if (actionType == CriticalActionType.PIX_DELETE_ADDRESS_KEY)
            {
                return await ApiAddressKeyActions.Delete(synchronousCriticalAction);
            }

            if (actionType == CriticalActionType.GARMERO_CARD_ACTIVATE)
            {
                return await ApiGarmeroCardActions.Activate(synchronousCriticalAction);
            }

            if (actionType == CriticalActionType.GARMERO_CARD_CHANGE_PIN)
            {
                return await ApiGarmeroCardActions.ChangePin(synchronousCriticalAction);
            }

            if (actionType == CriticalActionType.GARMERO_CARD_UNBLOCK)
            {
                return await ApiGarmeroCardActions.Unblock(synchronousCriticalAction);
            }

            if (actionType == CriticalActionType.GARMERO_CARD_DELETE)
            {
                return await ApiGarmeroCardActions.Delete(synchronousCriticalAction);
            }

            if (actionType == CriticalActionType.PIX_SAVE_MANUAL_DEBIT || actionType == CriticalActionType.PIX_SAVE_ADDRESS_KEY_DEBIT)
            {
                return await Garmero.Core.Api.Actions.Pix.ApiTransferActions.Save(synchronousCriticalAction as PixTransferRequestDTO);
            }

            if (actionType == CriticalActionType.PIX_SAVE_QR_CODE_DEBIT)
            {
                return await ApiQrCodeActions.Pay(synchronousCriticalAction as Models.Pix.QrCode.Pay.Request.PixPayQrCodeRequestDTO);
            }

            if (actionType == CriticalActionType.PIX_REFUND_CREDIT)
            {
                return await ApiPaymentActions.RefundPixPayment(synchronousCriticalAction as Models.Payment.PixRefundRequest);
            }

            // Unlisted action types return null here as well, and nothing is sent.
            return null;
        }
    }
}
