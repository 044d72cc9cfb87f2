/*
 * Extension that turns a critical action's untyped PendingObject into a typed model. The action's
 * TypeEnum picks which model the JObject is deserialized into (transfer, bank account, bill,
 * commercial info or card recharge), and the caller's T must match that model for the call to
 * return true.
 */
using Garmero.Core.Models.AccountConfiguration.Information.Commercial;
using Garmero.Core.Models.CriticalAction.Authorization;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Garmero.Core
{
    public static class CriticalActionService
    {
        public static bool TryGetPendingObject<T>(this CriticalActionModel criticalActionModel, out T responseObject)
        {
            object pendingObject = null;
            var criticalActionType = criticalActionModel.TypeEnum;

            // Null JSON values and JSON properties without a matching member are skipped instead
            // of failing deserialization.
            var jsonSerializerSettings = new JsonSerializerSettings()
            {
                NullValueHandling = NullValueHandling.Ignore,
                MissingMemberHandling = MissingMemberHandling.Ignore
            };

            var jsonSerializer = JsonSerializer.Create(jsonSerializerSettings);

            if (ObjectUtils.TryCast(criticalActionModel.PendingObject, out JObject jObject))
            {
                // The checks are independent ifs, so a type present in several sets is
                // deserialized again by each later match and the last one wins; a type in none
                // leaves pendingObject null.
                if (CriticalActionTypeMethods.TransferTypes.Contains(criticalActionType))
                {
                    pendingObject = jObject.ToObject<TransferModel>(jsonSerializer);
                }

                if (CriticalActionTypeMethods.BankAccountTypes.Contains(criticalActionType))
                {
                    pendingObject = jObject.ToObject<Models.AccountConfiguration.Information.BankAccount.BankAccountInfoModel>(jsonSerializer);
                }

                if (CriticalActionTypeMethods.BillTypes.Contains(criticalActionType))
                {
                    pendingObject = jObject.ToObject<BillModel>(jsonSerializer);
                }

                if (criticalActionType == CriticalActionType.COMMERCIAL_INFO_UPDATE)
                {
                    pendingObject = jObject.ToObject<CommercialInfoDTO>(jsonSerializer);
                }

                if (criticalActionType == CriticalActionType.GARMERO_CARD_RECHARGE)
                {
                    pendingObject = jObject.ToObject<GarmeroCardRechargeModel>(jsonSerializer);
                }

                responseObject = ObjectUtils.TryCast<T>(pendingObject);
            }
            else
            {
                // A PendingObject that is not a JObject, such as null, yields default and
                // therefore false.
                responseObject = default;
            }

            // True only when a non-null object came out of the cast to T.
            return responseObject != null;
        }
    }
}
