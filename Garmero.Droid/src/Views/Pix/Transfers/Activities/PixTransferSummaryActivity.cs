/*
 * Shows a summary of a Pix transfer before it is sent, then starts the authorization that sends
 * it. Start stores the transfer request, an optional favourite address key and the extra Pix
 * config in the intent. OnCreate reads them back and, for display, prefers the favourite's owner
 * and key data over the request's external account. Text typed into the description is written
 * straight into the request object. The transfer button then attaches the favourite key, picks the
 * critical action type and hands the request to the synchronous authorization flow, which opens
 * the feedback screen when done.
 */
using System;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using Garmero.Core;
using Garmero.Core.Models.Pix;
using Garmero.Core.Models.Pix.AddressKey;
using Garmero.Core.Models.Pix.Transfer.Request;
using Garmero.Core.Services;
using static Garmero.Core.UserSharedSettings;
using Garmero.Droid.Components.TextViews;
using Garmero.Droid.Utils.Views;
using Garmero.Droid.Views.AccountConfiguration.CriticalAction.Authorization.Helpers;
using Garmero.Droid.Views.Pix.Common;
using Garmero.Droid.Views.Pix.Common.Authorization.Activities;

namespace Garmero.Droid.Views.Pix.Transfers.Activities
{
    [Activity()]
    public class PixTransferSummaryActivity : BaseCompatActivity
    {
        public const int REQUEST_CODE = 454;

        const string EXTERNAL_ADDRESS_KEY_MODEL = "externalAddressKeyModel";
        const string PIX_EXTRA_DATA_CONFIG = "pixExtraDataConfig";

        protected override int LayoutResource => Resource.Layout.PixTransferSummaryActivity;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            ActivityUtils.OpenFromTheLeft(this);

            SetToolbarTitle(Resource.String.transferencia_pix);

            PixTransferRequestDTO pixTransferRequest = IntentUtils.GetModel<PixTransferRequestDTO>(Intent);
            // Start stores the favourite only when it isn't null. Below, a null favourite means
            // the transfer goes to the account data in the request.
            PixExternalAddressKeyDTO externalPixAddressKeyFavorite = IntentUtils.GetModel<PixExternalAddressKeyDTO>(Intent, EXTERNAL_ADDRESS_KEY_MODEL);
            PixExtraDataConfigDTO pixExtraDataConfig = IntentUtils.GetModel<PixExtraDataConfigDTO>(Intent, PIX_EXTRA_DATA_CONFIG);

            FindViewById<GarmeroDisplayText>(Resource.Id.bankName).SetText(externalPixAddressKeyFavorite?.IspbName ?? pixTransferRequest.ExternalAccount.IspbName);

            var ownerText = FindViewById<GarmeroDisplayText>(Resource.Id.ownerName);
            var cpfCnpjText = FindViewById<GarmeroDisplayText>(Resource.Id.cpfCnpj);
            var addressKeyText = FindViewById<GarmeroDisplayText>(Resource.Id.addressKey);

            if (externalPixAddressKeyFavorite != null)
            {
                ownerText.Text = externalPixAddressKeyFavorite.Owner.Name;
                cpfCnpjText.SetText(PixService.MaskExternalCpfCnpjKey(externalPixAddressKeyFavorite.Owner.CpfCnpj));
                addressKeyText.Text = PixService.MaskExternalAddressKey(externalPixAddressKeyFavorite);
            }
            else
            {
                // Without a favourite there is no key to show, so the key field is hidden and the
                // owner data comes from the external account.
                ViewVisibilityUtils.SetVisible(addressKeyText, false);

                ownerText.Text = pixTransferRequest.ExternalAccount.Name;
                cpfCnpjText.SetText(CpfCnpjMaskViewModel.Mask(pixTransferRequest.ExternalAccount.CpfCnpj));
            }

            // Passes null when the request has no external account.
            FindViewById<GarmeroDisplayText>(Resource.Id.agency).SetTextOrHide(pixTransferRequest.ExternalAccount?.Agency);

            var bankAccount = FindViewById<GarmeroDisplayText>(Resource.Id.account);
            if (pixTransferRequest.ExternalAccount != null)
            {
                // Shown as number, dash, digit: account 12345 with digit 6 reads "12345 - 6".
                bankAccount.Text = $"{pixTransferRequest.ExternalAccount.AccountNumber} - {pixTransferRequest.ExternalAccount.AccountDigit}";
                ViewVisibilityUtils.SetVisible(bankAccount, true);
            }
            else
            {
                ViewVisibilityUtils.SetVisible(bankAccount, false);
            }

            FindViewById<GarmeroDisplayText>(Resource.Id.value).SetText(ValueFormat.FormatWithCurrencySymbol(pixTransferRequest.Value));
            // The fee line always shows the configured debit fee, while the total asks PixService
            // whether to add it, based on ShouldChargeDebitFeeForTransfers.
            FindViewById<GarmeroDisplayText>(Resource.Id.fee).SetText(ValueFormat.FormatWithCurrencySymbol(AccountConfig.PixConfig.DebitFeeValue));
            FindViewById<GarmeroDisplayText>(Resource.Id.totalValue).SetText(ValueFormat.FormatWithCurrencySymbol(PixService.CalculateTransferTotalValue(pixTransferRequest.Value, pixExtraDataConfig.ShouldChargeDebitFeeForTransfers)));

            var descriptionCharCountText = FindViewById<TextView>(Resource.Id.descriptionCharCountText);
            var descriptionEditText = FindViewById<EditText>(Resource.Id.descriptionEditText);
            descriptionEditText.TextChanged += (sender, args) =>
            {
                // The counter only reports length: "Aluguel" gives "7 de 140 caracteres". Each
                // change also overwrites the request's Description, so the request that is sent
                // holds the latest text.
                descriptionCharCountText.Text = $"{descriptionEditText.Text.Length} de 140 caracteres";
                pixTransferRequest.Description = descriptionEditText.Text;
            };

            var transferButton = FindViewById<GarmeroButton>(Resource.Id.transferButton);
            // The label depends on TokenAppService.IsSecureDevice, which chooses between the
            // transfer string and the continue string.
            transferButton.SetText(TokenAppService.IsSecureDevice() ? Resource.String.transferir : Resource.String.action_continuar);
            transferButton.SetOnClickListener(() =>
            {
                if (externalPixAddressKeyFavorite != null)
                {
                    // The favourite key is attached only at click time, inside the request object
                    // that goes to authorization.
                    pixTransferRequest.AddressKey = new PixTransferAddressKeyDTO(externalPixAddressKeyFavorite);
                }

                // A request that carries an external account is a manual debit; one without an
                // external account is an address-key debit.
                var criticalActionType = pixTransferRequest.ExternalAccount != null
                    ? CriticalActionType.PIX_SAVE_MANUAL_DEBIT
                    : CriticalActionType.PIX_SAVE_ADDRESS_KEY_DEBIT;

                SynchronousAuthorizationHelper.ResolveAction<PixSynchronousAuthorizationActivity, PixTransferRequestDTO>(this, criticalActionType, pixTransferRequest, _ =>
                {
                    // Runs once the authorization helper calls back, and opens the
                    // transfer-requested feedback with no extra arguments.
                    PixAsynchronousFeedbackActivity.Start(this, PixAsynchronousFeedbackType.TRANSFER_REQUESTED, null, null);
                });
            });
        }

        public override void OnHomeButtonClick()
        {
            base.OnHomeButtonClick();
            OnBackPressed();
        }

        public override void OnBackPressed()
        {
            base.OnBackPressed();
            ActivityUtils.CloseActivityToRight(this);
        }

        public static void Start(Activity activity, PixTransferRequestDTO pixTransferRequestDTO, PixExternalAddressKeyDTO pixExternalAddressKeyDTO, PixExtraDataConfigDTO pixExtraDataConfig)
        {
            var intent = new Intent(activity, typeof(PixTransferSummaryActivity));

            IntentUtils.PutModel(intent, pixTransferRequestDTO);
            if (pixExternalAddressKeyDTO != null)
            {
                IntentUtils.PutModel(intent, EXTERNAL_ADDRESS_KEY_MODEL, pixExternalAddressKeyDTO);
            }
            IntentUtils.PutModel(intent, PIX_EXTRA_DATA_CONFIG, pixExtraDataConfig);

            activity.StartActivityForResult(intent, REQUEST_CODE);
        }
    }
}
