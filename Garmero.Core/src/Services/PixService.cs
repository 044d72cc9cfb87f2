/*
 * Helpers for the Pix screens. They cover whether Pix is available, looking up and listing address
 * keys and claims through the API, validating and masking keys, describing transactions, and
 * checking a transfer value against balance, per-transaction limit and daily limit. Most methods
 * read the Pix settings from the shared account config without a null check, so they assume that
 * config is loaded. Texts shown to the user are built here in Portuguese.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading.Tasks;
using Garmero.Core.Api.Actions.Pix;
using Garmero.Core.Models.Account.Configuration;
using Garmero.Core.Models.Pix;
using Garmero.Core.Models.Pix.AddressKey;
using Garmero.Core.Models.Pix.AddressKey.Claims;
using Garmero.Core.Models.Pix.AddressKey.Claims.Enums;
using Garmero.Core.Models.Pix.AddressKey.Enums;
using Garmero.Core.Models.Pix.AddressKey.Request;
using Garmero.Core.Models.Pix.Transactions;
using Garmero.Core.Models.Pix.Transactions.Enums;
using Newtonsoft.Json;
using Xamarin.Essentials;

namespace Garmero.Core.Services
{
    public static class PixService
    {
        /// <summary>
        /// Pix shows when the account config the server sent holds the account's Pix settings; an
        /// empty one holds none, not even the key sync window the Pix screens read without a check.
        /// </summary>
        public static bool CanDisplayPix()
        {
            return UserSharedSettings.AccountConfig.PixConfig?.AddressKeySyncWindow != null;
        }

        /// <summary>
        /// EVP keys skip the lookup: a successful GET result with an unknown owner
        /// (BelongsToCustomer null) is built locally. Every other key type is looked up through the
        /// API.
        /// </summary>
        public static async Task<ApiGenericRequest> FindExternalAddressKey(PixAddressKeyRequestDTO pixAddressKeyRequestDTO)
        {
            if (pixAddressKeyRequestDTO.Type == PixAddressKeyType.EVP)
            {
                return new ApiGenericRequest(string.Empty)
                {
                    RequestMethod = RequestMethod.GET,
                    ResponseRequest = true,
                    ResponseGet = new PixExternalAddressKeyDTO()
                    {
                        BelongsToCustomer = null,
                    },
                };
            }

            var apiRequest = await ApiAddressKeyActions.FindExternal(pixAddressKeyRequestDTO.Key, pixAddressKeyRequestDTO.Type);
            if (apiRequest.ResponseRequest)
            {
                return apiRequest;
            }

            // Only a timeout or a bad request comes back as a failure. Any other failed status is
            // turned into success with an unknown owner, so the caller goes on without knowing who
            // owns the key.
            if (apiRequest.ResponseStatusCode != HttpStatusCode.RequestTimeout && apiRequest.ResponseStatusCode != HttpStatusCode.BadRequest)
            {
                apiRequest.ResponseRequest = true;
                apiRequest.ResponseGet = new PixExternalAddressKeyDTO()
                {
                    BelongsToCustomer = null,
                };
            }

            return apiRequest;
        }

        public static async Task<List<PixAddressKeyDTO>> ListAddressKeys()
        {
            // Requests keys in the two listed statuses, with 0 and 30 as the range arguments. A
            // failed request returns null rather than an empty list, so callers must handle null.
            var apiAddressKeys = await ApiAddressKeyActions.List(0, 30, PixAddressKeyStatus.AWAITING_ACTIVATION, PixAddressKeyStatus.ACTIVE);
            if (apiAddressKeys.ResponseRequest)
            {
                return (apiAddressKeys.ResponseList as ObjectListModel<PixAddressKeyDTO>).Data;
            }

            return null;
        }

        public static async Task<List<PixAddressKeyExternalClaimDTO>> ListExternalClaims()
        {
            // Follows the same null-on-failure rule, listing only claims in REQUESTED status.
            var externalClaims = await ApiExternalClaimActions.List(0, 30, PixAddressKeyClaimStatus.REQUESTED);
            if (externalClaims.ResponseRequest)
            {
                return (externalClaims.ResponseList as ObjectListModel<PixAddressKeyExternalClaimDTO>).Data;
            }

            return null;
        }

        /// <summary>
        /// Email and mobile-phone keys need validation; every other type returns false.
        /// </summary>
        public static bool IsNecessaryValidateKey(this PixAddressKeyType pixAddressKeyPixAddressKeyType)
        {
            if (pixAddressKeyPixAddressKeyType == PixAddressKeyType.EMAIL)
            {
                return true;
            }

            if (pixAddressKeyPixAddressKeyType == PixAddressKeyType.MOBILE_PHONE)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Builds a new list on each call, holding the five transfer key types in a fixed order:
        /// CPF, CNPJ, email, mobile phone, EVP.
        /// </summary>
        public static List<PixAddressKeyType?> BuildTypesForAllowedForTransfer()
        {
            var keyTypes = new List<PixAddressKeyType?>()
            {
                PixAddressKeyType.CPF,
                PixAddressKeyType.CNPJ,
                PixAddressKeyType.EMAIL,
                PixAddressKeyType.MOBILE_PHONE,
                PixAddressKeyType.EVP,
            };

            return keyTypes;
        }

        public static bool ValidateMobilePhone(string mobilePhone)
        {
            if (string.IsNullOrEmpty(mobilePhone))
            {
                return false;
            }

            // The number passes through RemoveBrazilAreaCode before Validate sees it.
            var phone = MobilePhoneValidator.RemoveBrazilAreaCode(mobilePhone);
            return MobilePhoneValidator.Validate(phone);
        }

        public static bool ValidateEvpKey(string key)
        {
            if (string.IsNullOrEmpty(key))
            {
                return false;
            }

            // An EVP key must split on '-' into exactly five parts and be 36 characters long,
            // which is the length and grouping of a hyphenated UUID. The characters themselves are
            // not checked.
            var evpKeywordsLength = 5;
            if (key.Split('-').Length != evpKeywordsLength)
            {
                return false;
            }

            var evpKeyLength = 36;
            return key.Length == evpKeyLength;
        }

        /// <summary>
        /// CPF and CNPJ keys go through the CPF/CNPJ mask and phone keys get spaces. Email, EVP and
        /// any other type are returned as stored.
        /// </summary>
        public static string MaskAddressKey(PixAddressKeyDTO pixAddressKeyDTO)
        {
            switch (pixAddressKeyDTO.TypeEnum)
            {
                case PixAddressKeyType.CPF: return CpfCnpjMaskViewModel.Mask(pixAddressKeyDTO.Key);
                case PixAddressKeyType.CNPJ: return CpfCnpjMaskViewModel.Mask(pixAddressKeyDTO.Key);
                case PixAddressKeyType.MOBILE_PHONE: return MaskMobilePhone(pixAddressKeyDTO.Key);
                default: return pixAddressKeyDTO.Key;
            }
        }

        /// <summary>
        /// Works like MaskAddressKey, except that CPF and CNPJ keys go through
        /// MaskExternalCpfCnpjKey, which partly hides CPFs.
        /// </summary>
        public static string MaskExternalAddressKey(PixExternalAddressKeyDTO pixExternalAddressKeyDTO)
        {
            switch (pixExternalAddressKeyDTO.TypeEnum)
            {
                case PixAddressKeyType.CPF: return MaskExternalCpfCnpjKey(pixExternalAddressKeyDTO.Key);
                case PixAddressKeyType.CNPJ: return MaskExternalCpfCnpjKey(pixExternalAddressKeyDTO.Key);
                case PixAddressKeyType.MOBILE_PHONE: return MaskMobilePhone(pixExternalAddressKeyDTO.Key);
                default: return pixExternalAddressKeyDTO.Key;
            }
        }

        public static string MaskMobilePhone(string mobilePhone)
        {
            try
            {
                // Inserts a space at index 3 and then at index 6 of the grown list, so
                // "+5511912345678" becomes "+55 11 912345678". A null or too-short input throws,
                // which is reported through the alert manager, and the input is then returned
                // unchanged.
                var str = mobilePhone.ToCharArray().ToList();
                str.Insert(3, ' ');
                str.Insert(6, ' ');
                return string.Join(string.Empty, str);
            }
            catch (Exception ex)
            {
                Managers.MobileAlertManager.Alert(ex, "PixService.MaskMobilePhone", mobilePhone);
            }

            return mobilePhone;
        }

        public static string MaskExternalCpfCnpjKey(string cpfCnpj)
        {
            // The CPF/CNPJ mask is always applied. Only a value that passes CpfValidator is hidden
            // further: its first three and last two characters are replaced by asterisks. For
            // example, a masked "123.456.789-09" becomes "***.456.789-**", while CNPJ values stay
            // only masked.
            var cpfCnpjMasked = CpfCnpjMaskViewModel.Mask(cpfCnpj);

            if (CpfValidator.Validate(cpfCnpj))
            {
                cpfCnpjMasked = "***" + cpfCnpjMasked.Substring(3);
                cpfCnpjMasked = cpfCnpjMasked.Substring(0, cpfCnpjMasked.Length - 2) + "**";
            }

            return cpfCnpjMasked;
        }

        public static string BuildTransactionOriginDescription(PixTransactionDTO pixTransactionDTO)
        {
            // Each type prefix ends in a space so the origin text can be appended. A type not
            // listed throws ArgumentOutOfRangeException.
            var transactionType = string.Empty;
            switch (pixTransactionDTO.TypeEnum)
            {
                case PixTransactionType.DEBIT: transactionType = "Débito ";
                    break;
                case PixTransactionType.DEBIT_REFUND: transactionType = "Estorno de débito ";
                    break;
                case PixTransactionType.CREDIT: transactionType = "Recebimento ";
                    break;
                case PixTransactionType.CREDIT_REFUND: transactionType = "Estorno de recebimento ";
                    break;
                default: throw new ArgumentOutOfRangeException();
            }

            // With no origin type, the trailing space is trimmed and the prefix alone is returned;
            // for example, a credit with no origin gives "Recebimento".
            if (string.IsNullOrEmpty(pixTransactionDTO.OriginType))
            {
                return transactionType.Trim();
            }

            // All four QR code origins share one text, and an unlisted origin throws. For example,
            // DEBIT with ADDRESS_KEY gives "Débito Pix via Chave".
            switch (pixTransactionDTO.OriginTypeEnum)
            {
                case PixTransactionOriginType.MANUAL: transactionType += "Pix com dados manuais";
                    break;
                case PixTransactionOriginType.ADDRESS_KEY: transactionType += "Pix via Chave";
                    break;
                case PixTransactionOriginType.STATIC_QRCODE:
                case PixTransactionOriginType.DYNAMIC_QRCODE:
                case PixTransactionOriginType.LINK_STATIC_QRCODE:
                case PixTransactionOriginType.LINK_DYNAMIC_QRCODE:
                    transactionType += "Pix via QR Code";
                    break;
                default: throw new ArgumentOutOfRangeException();
            }

            return transactionType;
        }

        /// <summary>
        /// Only checks that the payload is not blank; its content is not parsed.
        /// </summary>
        public static bool IsValidQrCode(string payload)
        {
            return !string.IsNullOrWhiteSpace(payload);
        }

        /// <summary>
        /// Converts the server's UTC time to Brazil time and tests it against the key sync window
        /// in the Pix config; both start and end must be set. Inside the window, it returns true
        /// and suffix says when the change takes effect. Otherwise suffix is null and the result is
        /// false.
        /// </summary>
        public static bool IsOnClosedSyncWindow(DateTime serverUtcTime, out string suffix)
        {
            var brazilDateTime = DateFormat.ToBrazil(serverUtcTime).DateTime;

            var pixConfig = UserSharedSettings.AccountConfig.PixConfig;
            if (pixConfig.AddressKeySyncWindow.StartTime.HasValue &&
                pixConfig.AddressKeySyncWindow.EndTime.HasValue &&
                DateTimeUtils.TimeBetween(brazilDateTime, pixConfig.AddressKeySyncWindow.StartTime.Value, pixConfig.AddressKeySyncWindow.EndTime.Value))
            {
                // A time of day later than the window start gives "amanhã" (tomorrow), and any
                // other time inside the window gives "hoje" (today). Only the end hour is shown;
                // its minutes are dropped.
                if (brazilDateTime.TimeOfDay > pixConfig.AddressKeySyncWindow.StartTime)
                {
                    suffix = $"sua efetivação ocorrerá amanhã às {pixConfig.AddressKeySyncWindow.EndTime.Value.Hours}h e enviaremos uma notificação de confirmação";
                }
                else
                {
                    suffix = $"sua efetivação ocorrerá hoje às {pixConfig.AddressKeySyncWindow.EndTime.Value.Hours}h e enviaremos uma notificação de confirmação";
                }

                return true;
            }

            suffix = null;
            return false;
        }

        /// <summary>
        /// With no key selected, the limit is 50. Otherwise it is the shared combined limit minus
        /// the key length, floored at 0; a combined limit of 100 with a 36-character key leaves 64.
        /// </summary>
        public static int CalculateQrCodeDescriptionMaxLength(string selectedKey)
        {
            if (string.IsNullOrEmpty(selectedKey))
            {
                return 50;
            }
            var staticQrCodeAddressKeyAndDescriptionMaxLength = UserSharedSettings.AccountConfig.PixConfig.StaticQrCodeAddressKeyAndDescriptionMaxLength - selectedKey.Length;

            if (staticQrCodeAddressKeyAndDescriptionMaxLength > 0)
            {
                return staticQrCodeAddressKeyAndDescriptionMaxLength;
            }

            return 0;
        }

        /// <summary>
        /// Adds the Pix debit fee from the config only when the flag is set.
        /// </summary>
        public static decimal CalculateTransferTotalValue(decimal transferredValue, bool shouldChargeDebitFeeForTransfers)
        {
            if (shouldChargeDebitFeeForTransfers)
            {
                return transferredValue + UserSharedSettings.AccountConfig.PixConfig.DebitFeeValue;
            }

            return transferredValue;
        }

        /// <summary>
        /// Compares whole Brazil-time hours inclusively, so with a minimum of 6 and a maximum of
        /// 19, any time from 6:00 to 19:59 counts.
        /// </summary>
        public static bool IsTransferBusinessHour()
        {
            var brt = DateFormat.ToBrazil(DateTime.UtcNow);
            if (brt.Hour >= UserSharedSettings.AccountConfig.PixConfig.MinimumBusinessHourToCreateTransaction &&
                brt.Hour <= UserSharedSettings.AccountConfig.PixConfig.MaximumBusinessHourToCreateTransaction)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Checks run in this order: zero value, balance including the fee, per-transaction
        /// maximum, then daily limit. The first failure sets message and returns false. On success,
        /// message stays empty.
        /// </summary>
        public static bool IsValidTransactionValue(PixExtraDataConfigDTO extraConfig, decimal value, out string message)
        {
            message = string.Empty;
            if (DecimalUtils.IsZero(value))
            {
                message = "Informe um valor maior que R$ 0,00";
                return false;
            }

            var transferValue = value;
            var transactionFee = default(decimal);
            var pixConfig = UserSharedSettings.AccountConfig.PixConfig;
            if (extraConfig.ShouldChargeDebitFeeForTransfers)
            {
                transactionFee = pixConfig.DebitFeeValue;
            }

            // The fee counts against the balance. For example, a balance of 100 with value 99 and
            // fee 1.50 fails, and the message also states the fee.
            if (transferValue + transactionFee > extraConfig.AccountBalance)
            {
                message = "Saldo insuficiente. Por favor, escolha outro valor.";
                if (transactionFee > 0)
                {
                    message += " Taxa de transação de " + ValueFormat.FormatWithCurrencySymbol(transactionFee, false) + ".";
                }

                return false;
            }

            // The per-transaction limit compares the value without the fee. Outside business
            // hours, the message words it as the special-hours limit.
            if (value > extraConfig.MaxDebitValue)
            {
                var messageBuilder = new StringBuilder();
                messageBuilder.Append("Limite por transação ");
                if (!IsTransferBusinessHour())
                {
                    messageBuilder.Append("em horários especiais ");
                }

                messageBuilder.Append("de " + ValueFormat.FormatWithCurrencySymbol(extraConfig.MaxDebitValue, false) + ". Por favor, escolha outro valor.");
                message = messageBuilder.ToString();
                return false;
            }

            // The daily check uses the value without the fee, but the remaining amount shown has
            // the fee subtracted and is floored at zero. For example, a limit of 50 with a fee of
            // 2 shows 48 remaining.
            if (transferValue > extraConfig.AvailableDailyLimit)
            {
                var availableDailyLimitWithoutFee = extraConfig.AvailableDailyLimit - transactionFee;

                if (availableDailyLimitWithoutFee < decimal.Zero)
                {
                    availableDailyLimitWithoutFee = default;
                }

                message = "Restam " + ValueFormat.FormatWithCurrencySymbol(availableDailyLimitWithoutFee, false) + " do seu limite diário e o valor digitado excede seu limite atual.";
                return false;
            }

            return true;
        }
    }
}
