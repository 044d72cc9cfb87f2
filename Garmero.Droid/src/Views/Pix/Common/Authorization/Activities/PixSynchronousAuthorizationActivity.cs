using Android.App;
using Android.OS;
using Garmero.Core;
using Garmero.Core.Models.CriticalAction.Authorization;
using Garmero.Core.Models.Pix;
using Garmero.Core.Models.Pix.QrCode.Pay.Request;
using Garmero.Core.Models.Pix.Transfer.Request;
using Garmero.Droid.Views.AccountConfiguration.CriticalAction.Authorization.Activities;

namespace Garmero.Droid.Views.Pix.Common.Authorization.Activities
{
    /// <summary>
    /// Authorizes a Pix debit (transfer by key or bank data, QR code payment) or a key deletion
    /// with an SMS or token code, when the device is not the secure one. Validating the code is
    /// what sends the operation; the feedback screen then closes this one.
    /// </summary>
    [Activity]
    public class PixSynchronousAuthorizationActivity : BaseSynchronousAuthorizationActivity
    {
        protected override string BodyPrefix
        {
            get
            {
                if (CriticalActionType == CriticalActionType.PIX_SAVE_QR_CODE_DEBIT) return "Para pagar o QR Code";
                if (CriticalActionType == CriticalActionType.PIX_DELETE_ADDRESS_KEY) return "Para excluir a chave Pix";

                return "Para transferir via Pix";
            }
        }

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            SetToolbarTitle(Resource.String.pix_title);
        }

        protected override SynchronousCriticalAction GetSynchronousCriticalAction()
        {
            if (CriticalActionType == CriticalActionType.PIX_SAVE_MANUAL_DEBIT || CriticalActionType == CriticalActionType.PIX_SAVE_ADDRESS_KEY_DEBIT) return IntentUtils.GetModel<PixTransferRequestDTO>(Intent);
            if (CriticalActionType == CriticalActionType.PIX_SAVE_QR_CODE_DEBIT) return IntentUtils.GetModel<PixPayQrCodeRequestDTO>(Intent);
            if (CriticalActionType == CriticalActionType.PIX_DELETE_ADDRESS_KEY) return IntentUtils.GetModel<SynchronousCriticalAction>(Intent);

            return null;
        }

        protected override void OnCodeValidated(ApiGenericRequest apiGenericRequest)
        {
            var feedbackType = PixAsynchronousFeedbackType.TRANSFER_REQUESTED;
            if (CriticalActionType == CriticalActionType.PIX_SAVE_QR_CODE_DEBIT) feedbackType = PixAsynchronousFeedbackType.QR_CODE_PAYED;
            if (CriticalActionType == CriticalActionType.PIX_DELETE_ADDRESS_KEY) feedbackType = PixAsynchronousFeedbackType.ADDRESS_KEY_DELETED;

            // The feedback screen closes this activity and the rest of the flow.
            PixAsynchronousFeedbackActivity.Start(this, feedbackType, null, null);
        }

        protected override void OnDeviceBlocked()
        {
            ActivityUtils.SetResult(this, Result.Canceled, null);
            OnBackPressed();
        }
    }
}
