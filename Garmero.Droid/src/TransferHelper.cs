/*
 * Looks up bill identification data for a URL or bar code while a progress dialog is shown. On
 * failure it shows the error in a dialog before returning.
 */
using System;
using System.Threading.Tasks;
using Garmero.Core;

namespace Garmero.Droid
{
    public class TransferHelper
    {
        public static async Task<ApiGenericRequest> GetIdentificationField (string urlOrBarCode)
        {
            var progressDialogBill = GarmeroProgressDialog.Create("Carregando informações do boleto...");

            var getIdentificationFieldInfoRequest = await ApiBillActions.GetIdentificationFieldInfo(urlOrBarCode);
            DialogUtils.TryDismiss(progressDialogBill);

            // On failure the method does not return until the user dismisses the error dialog: the
            // dismiss listener sets canContinue, and the loop checks it every 500 ms. The request
            // is returned either way, so callers check ResponseRequest themselves.
            if (!getIdentificationFieldInfoRequest.ResponseRequest)
            {
                var canContinue = false;
                MaterialDialog dialog = MaterialDialogManager.Create(AndroidString.Get(Resource.String.text_validate_attention), getIdentificationFieldInfoRequest.ErrorMessage);

                dialog?.SetOnDismissListener(() => { canContinue = true; });

                while (!canContinue)
                {
                    await Task.Delay(500);
                }
            }

            return getIdentificationFieldInfoRequest;
        }
    }
}
