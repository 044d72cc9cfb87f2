/*
 * Shared Pix flows that call the API for address keys, key claims, external claim decisions and QR
 * code decoding, then either open the asynchronous feedback screen or show an error dialog. Each
 * success path gets a feedback date text from the response time, picks a feedback type from the
 * claim type, and starts the feedback activity with the key. Each failure path goes through one
 * error dialog helper. The exception is QR decoding, which returns the decoded code to the caller
 * instead of navigating.
 */
using System;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Graphics.Drawables;
using Garmero.Core;
using Garmero.Core.Api.Actions.Pix;
using Garmero.Core.Extensions;
using Garmero.Core.Models.Pix.AddressKey;
using Garmero.Core.Models.Pix.AddressKey.Claims;
using Garmero.Core.Models.Pix.AddressKey.Claims.Enums;
using Garmero.Core.Models.Pix.AddressKey.Claims.Request;
using Garmero.Core.Models.Pix.AddressKey.Request;
using Garmero.Core.Services;
using Garmero.Droid.Utils.Views;
using Garmero.Droid.Views.LayoutParams;
using Garmero.Droid.Views.Pix.Common;

namespace Garmero.Droid.Views.Pix
{
    public static class PixHelper
    {
        public static void DisplayRequestError(Activity activity, ApiGenericRequest genericRequest)
        {
            string message;

            // Only a 400 response shows the server's own error message. Every other failure shows
            // the generic try-again text.
            if (genericRequest.ResponseStatusCode == System.Net.HttpStatusCode.BadRequest)
            {
                message = genericRequest.ErrorMessage;
            }
            else
            {
                message = AndroidString.Get(Resource.String.error_try_again_default);
            }

            MaterialDialogManager.Create(activity, title: null, text: message)
                .SetPositiveButton(Resource.String.common_ok);
        }

        /// <summary>
        /// This shows no loading indicator, so any loading UI is left to the caller. A blank key
        /// returned by the server is shown with a fixed label instead of an empty value.
        /// </summary>
        public static async Task Request(Activity activity, PixAddressKeyRequestDTO pixAddressKeyRequestDTO)
        {
            var genericRequest = await ApiAddressKeyActions.Post(pixAddressKeyRequestDTO);

            if (genericRequest.GetResponse(out PixAddressKeyDTO pixAddressKey))
            {
                // Only the out value is used here, for the feedback date text. The boolean result
                // is not read.
                PixService.IsOnClosedSyncWindow(genericRequest.GarmeroRequest.ResponseDateTime, out var feedbackDateAsText);

                var currentActivity = activity;
                PixAsynchronousFeedbackActivity.Start(currentActivity, Core.Models.Pix.PixAsynchronousFeedbackType.ADDRESS_KEY_REQUESTED, feedbackDateAsText, string.IsNullOrWhiteSpace(pixAddressKey.Key) ? "Aleátoria" : pixAddressKey.Key);
            }
            else
            {
                DisplayRequestError(activity, genericRequest);
            }
        }

        public static void RequestGarmeroClaim(Activity activity, PixAddressKeyRequestDTO pixAddressKeyRequestDTO)
        {
            GarmeroMainThread.InvokeOnMainThread(async () =>
            {
                var loading = FullScreenCrossLoading.Create(activity, "Processando solicitação");

                var genericRequest = await ApiGarmeroClaimActions.Post(new PixCreateAddressKeyClaimRequestDTO(pixAddressKeyRequestDTO));

                // The loading is dismissed before branching, so it is gone both before the
                // feedback screen opens and before the error dialog appears.
                loading.Dismiss();

                if (genericRequest.GetResponse(out PixAddressKeyGarmeroClaimDTO pixAddressKeyGarmeroClaim))
                {
                    PixService.IsOnClosedSyncWindow(genericRequest.GarmeroRequest.ResponseDateTime, out var feedbackDateAsText);

                    // Any claim type other than ownership is treated as portability.
                    var pixAsyncType = pixAddressKeyGarmeroClaim.TypeEnum == PixAddressKeyClaimType.OWNERSHIP_CLAIM ?
                        Core.Models.Pix.PixAsynchronousFeedbackType.ADDRESS_KEY_OWNERSHIP_CLAIM_REQUESTED :
                        Core.Models.Pix.PixAsynchronousFeedbackType.ADDRESS_KEY_PORTABILITY_CLAIM_REQUESTED;

                    PixAsynchronousFeedbackActivity.Start(activity, pixAsyncType, feedbackDateAsText, pixAddressKeyGarmeroClaim.PixKey);
                }
                else
                {
                    DisplayRequestError(activity, genericRequest);
                }
            });
        }

        public static void ConfirmExternalClaim(Activity activity, PixAddressKeyExternalClaimDTO pixAddressKeyExternalClaimDTO)
        {
            GarmeroMainThread.InvokeOnMainThreadAsync(async () =>
            {
                var crossLoading = FullScreenCrossLoading.Create(activity, $"Confirmando pedido de {pixAddressKeyExternalClaimDTO.TypeEnum.Translate().ToLower()}");

                var genericRequest = await ApiExternalClaimActions.Approve(pixAddressKeyExternalClaimDTO);

                // Success here depends only on ResponseRequest. No typed response body is read,
                // and the key shown comes from the claim passed in.
                if (genericRequest.ResponseRequest)
                {
                    PixService.IsOnClosedSyncWindow(genericRequest.GarmeroRequest.ResponseDateTime, out var feedbackDateAsText);

                    var feedbackType = pixAddressKeyExternalClaimDTO.TypeEnum == PixAddressKeyClaimType.OWNERSHIP_CLAIM ?
                        Core.Models.Pix.PixAsynchronousFeedbackType.ADDRESS_KEY_EXTERNAL_OWNERSHIP_CLAIM_APPROVED :
                        Core.Models.Pix.PixAsynchronousFeedbackType.ADDRESS_KEY_EXTERNAL_PORTABILITY_CLAIM_APPROVED;

                    PixAsynchronousFeedbackActivity.Start(activity, feedbackType, feedbackDateAsText, pixAddressKeyExternalClaimDTO.AddressKey.Key);
                }
                else
                {
                    DisplayRequestError(activity, genericRequest);
                }

                // Unlike the claim request, the loading stays up until after the feedback screen
                // or error dialog has been started.
                crossLoading.Dismiss();
            });
        }

        /// <summary>
        /// Mirrors ConfirmExternalClaim but calls Cancel and maps the claim type to the rejected
        /// feedback types.
        /// </summary>
        public static void RefuseExternalClaim(Activity activity, PixAddressKeyExternalClaimDTO pixAddressKeyExternalClaimDTO)
        {
            GarmeroMainThread.InvokeOnMainThreadAsync(async () =>
            {
                var crossLoading = FullScreenCrossLoading.Create(activity, $"Cancelando pedido de {pixAddressKeyExternalClaimDTO.TypeEnum.Translate().ToLower()}");

                var genericRequest = await ApiExternalClaimActions.Cancel(pixAddressKeyExternalClaimDTO);

                if (genericRequest.ResponseRequest)
                {
                    PixService.IsOnClosedSyncWindow(genericRequest.GarmeroRequest.ResponseDateTime, out var feedbackDateAsText);

                    var feedbackType = pixAddressKeyExternalClaimDTO.TypeEnum == PixAddressKeyClaimType.OWNERSHIP_CLAIM ?
                        Core.Models.Pix.PixAsynchronousFeedbackType.ADDRESS_KEY_EXTERNAL_OWNERSHIP_CLAIM_REJECTED :
                        Core.Models.Pix.PixAsynchronousFeedbackType.ADDRESS_KEY_EXTERNAL_PORTABILITY_CLAIM_REJECTED;

                    PixAsynchronousFeedbackActivity.Start(activity, feedbackType, feedbackDateAsText, pixAddressKeyExternalClaimDTO.AddressKey.Key);
                }
                else
                {
                    DisplayRequestError(activity, genericRequest);
                }

                crossLoading.Dismiss();
            });
        }

        /// <summary>
        /// Returns the decoded code only when the decode succeeds and it passes its can-be-paid
        /// validation. In every other case it shows a dialog and returns null, so callers must
        /// treat null as already reported. The loading is shown on the current activity, while the
        /// dialogs use the given activity.
        /// </summary>
        public static async Task<Core.Models.Pix.QrCode.PixDecodedQrCodeDTO> FindQrCode(Activity activity, string payload)
        {
            var crossLoading = FullScreenCrossLoading.Create(GarmeroAndroid.CurrentActivity, "Buscando QrCode");
            var genericRequest = await ApiQrCodeActions.Decode(payload);
            crossLoading.Dismiss();

            if (genericRequest.GetResponse(out Core.Models.Pix.QrCode.PixDecodedQrCodeDTO pixQrCode))
            {
                if (pixQrCode.CanBePaidValidation.IsValid())
                {
                    return pixQrCode;
                }

                // The first validation message is appended to the fixed prefix.
                MaterialDialogManager.Create(activity, Resource.String.error_title, "Transação não concluída. " + pixQrCode.CanBePaidValidation.FirstMessage())
                   .SetPositiveButton(Resource.String.common_ok);
            }
            else
            {
                string message;

                // A 404 shows a fixed invalid-code message. Any other failure shows the server's
                // error message as given.
                if (genericRequest.ResponseStatusCode == System.Net.HttpStatusCode.NotFound)
                {
                    message = "Transação não concluída. Código inválido.";
                }
                else
                {
                    message = genericRequest.ErrorMessage;
                }

                MaterialDialogManager.Create(activity, title: null, text: message)
                   .SetPositiveButton(Resource.String.common_ok);
            }

            return null;
        }
    }
}
