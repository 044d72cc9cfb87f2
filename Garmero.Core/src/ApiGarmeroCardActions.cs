/*
 * Wraps the card endpoints under ApiUrl.apiGarmeroCard: reading and listing cards and statements,
 * creating, renaming, blocking, activating and deleting cards, PIN changes and chargebacks. Every
 * method builds a new ApiGenericRequest, sets a 60 * 1000 TimeOut in the object initializer,
 * awaits one call and returns the request, so the caller reads ResponseRequest, ResponseGet or
 * errors itself. The class holds no state. Paths come either from the (base, id, action)
 * constructor or from direct string concatenation. The Request*Token methods return a
 * CriticalActionGroupModel, while the operations they pair with take a SynchronousCriticalAction
 * whose ObjectId names the card; this class does not link the two calls.
 */
using Garmero.Core.Models;
using Garmero.Core.Models.CriticalAction.Authorization;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Garmero.Core
{
    public class ApiGarmeroCardActions
    {
        /// <summary>
        /// Requests the syncWithExternalCard action for one card. The TimeOut is set in the
        /// initializer, so it is in place before the awaited Get.
        /// </summary>
        public async static Task<ApiGenericRequest> Synchronize(string id)
        {
            var objApiGenericRequest = new ApiGenericRequest(ApiUrl.apiGarmeroCard, id, "syncWithExternalCard")
            {
                TimeOut = 60 * 1000
            };

            await objApiGenericRequest.Get<GarmeroCardModel>();

            // ResponseGet is cast to GarmeroCardModel and flagged Synchronized only when
            // ResponseRequest is true; a failed call skips the cast entirely.
            if (objApiGenericRequest.ResponseRequest)
            {
                var garmeroCardModel = ObjectUtils.Cast<GarmeroCardModel>(objApiGenericRequest.ResponseGet);
                garmeroCardModel.Synchronized = true;
            }

            return objApiGenericRequest;
        }

        /// <summary>
        /// Reads one card through the show action and flags the parsed model Synchronized exactly
        /// as Synchronize does, so both paths yield a card marked the same way.
        /// </summary>
        public async static Task<ApiGenericRequest> Get(string id)
        {
            var objApiGenericRequest = new ApiGenericRequest(ApiUrl.apiGarmeroCard, id, "show")
            {
                TimeOut = 60 * 1000
            };

            await objApiGenericRequest.Get<GarmeroCardModel>();

            if (objApiGenericRequest.ResponseRequest)
            {
                var garmeroCardModel = ObjectUtils.Cast<GarmeroCardModel>(objApiGenericRequest.ResponseGet);
                garmeroCardModel.Synchronized = true;
            }

            return objApiGenericRequest;
        }

        public async static Task<ApiGenericRequest> List(GarmeroCardType? garmeroCardType)
        {
            var objApiGenericRequest = new ApiGenericRequest(ApiUrl.apiGarmeroCard)
            {
                TimeOut = 60 * 1000
            };

            var getParameters = new Dictionary<string, object>();
            // With a null garmeroCardType the dictionary stays empty and no type filter is sent;
            // otherwise the enum member name from ToString is sent as the type value.
            if (garmeroCardType.HasValue)
                getParameters.Add("type", garmeroCardType.Value.ToString());

            await objApiGenericRequest.List<GarmeroCardModel>(getParameters);

            return objApiGenericRequest;
        }

        /// <summary>
        /// Paged overload: offset and limit are always placed in the dictionary as ints under
        /// literal keys, so even offset 0 and limit 0 produce both entries.
        /// </summary>
        public async static Task<ApiGenericRequest> List(int offset, int limit)
        {
            var objApiGenericRequest = new ApiGenericRequest(ApiUrl.apiGarmeroCard)
            {
                TimeOut = 60 * 1000
            };

            var getParameters = new Dictionary<string, object>
            {
                { "offset", offset },
                { "limit", limit }
            };

            await objApiGenericRequest.List<GarmeroCardModel>(getParameters);

            return objApiGenericRequest;
        }

        public async static Task<ApiGenericRequest> Post(Map map)
        {
            var objApiGenericRequest = new ApiGenericRequest(ApiUrl.apiGarmeroCard)
            {
                TimeOut = 60 * 1000
            };

            // Sends map.GetNotNullValues(), as every other Map-taking method here does except
            // ListAcessoStatements.
            await objApiGenericRequest.Post<GarmeroCardModel>(map.GetNotNullValues());

            return objApiGenericRequest;
        }

        public async static Task<ApiGenericRequest> Post(GarmeroCardRequestModel garmeroCardRequestModel)
        {
            var objApiGenericRequest = new ApiGenericRequest(ApiUrl.apiGarmeroCard)
            {
                TimeOut = 60 * 1000
            };

            // PostModel sends the request model object itself instead of a parameter dictionary.
            await objApiGenericRequest.PostModel<GarmeroCardModel>(garmeroCardRequestModel);

            return objApiGenericRequest;
        }

        /// <summary>
        /// Posts an empty body; the card id in the path and the saveReissueRequestDate action are
        /// the only inputs.
        /// </summary>
        public async static Task<ApiGenericRequest> SaveReissueRequestDate(string id)
        {
            var objApiGenericRequest = new ApiGenericRequest(ApiUrl.apiGarmeroCard, id, "saveReissueRequestDate")
            {
                TimeOut = 60 * 1000
            };

            await objApiGenericRequest.Post<GarmeroCardModel>();

            return objApiGenericRequest;
        }

        public async static Task<ApiGenericRequest> UpdateName(string id, string name)
        {
            var apiGlobalProperties = new ApiGlobalParameters();
            var objApiGenericRequest = new ApiGenericRequest(ApiUrl.apiGarmeroCard, id, "updateName")
            {
                TimeOut = 60 * 1000
            };

            var postParameters = new Dictionary<string, object>();

            // A null or empty name leaves the dictionary empty, so the updateName post carries no
            // name key at all.
            if (!string.IsNullOrEmpty(name))
                postParameters.Add(apiGlobalProperties.name, name);

            await objApiGenericRequest.Post<GarmeroCardModel>(postParameters);

            return objApiGenericRequest;
        }

        public async static Task<ApiGenericRequest> Block(string id)
        {
            var objApiGenericRequest = new ApiGenericRequest(ApiUrl.apiGarmeroCard, id, "block")
            {
                TimeOut = 60 * 1000
            };
            await objApiGenericRequest.Post<GarmeroCardModel>();

            return objApiGenericRequest;
        }

        /// <summary>
        /// Uses the Delete verb on the delete action and expects a SuccessModel. The Delete
        /// overload below reaches the same action path by posting a SynchronousCriticalAction
        /// instead.
        /// </summary>
        public async static Task<ApiGenericRequest> RemoveAcesso(string id)
        {
            var objApiGenericRequest = new ApiGenericRequest(ApiUrl.apiGarmeroCard, id, "delete")
            {
                TimeOut = 60 * 1000
            };

            await objApiGenericRequest.Delete<SuccessModel>();

            return objApiGenericRequest;
        }

        public async static Task<ApiGenericRequest> Delete(Models.CriticalAction.Authorization.SynchronousCriticalAction removeRequestModel)
        {
            // The card id is taken from removeRequestModel.ObjectId, so that model must name the
            // target card before this is called.
            var objApiGenericRequest = new ApiGenericRequest(ApiUrl.apiGarmeroCard, removeRequestModel.ObjectId, "delete")
            {
                TimeOut = 60 * 1000
            };

            await objApiGenericRequest.PostModel<SuccessModel>(removeRequestModel);

            return objApiGenericRequest;
        }

        public async static Task<ApiGenericRequest> RequestPasswordRecovery(string id)
        {
            var objApiGenericRequest = new ApiGenericRequest(ApiUrl.apiGarmeroCard, id, "requestPasswordRecovery")
            {
                TimeOut = 60 * 1000
            };

            await objApiGenericRequest.Post<GarmeroCardModel>();

            return objApiGenericRequest;
        }

        /// <summary>
        /// ActivateAcesso and Activate share the activate action: this one posts values from a Map,
        /// while Activate posts the whole SynchronousCriticalAction.
        /// </summary>
        public async static Task<ApiGenericRequest> ActivateAcesso(string id, Map map)
        {
            var objApiGenericRequest = new ApiGenericRequest(ApiUrl.apiGarmeroCard, id, "activate")
            {
                TimeOut = 60 * 1000
            };

            await objApiGenericRequest.Post<GarmeroCardModel>(map.GetNotNullValues());

            return objApiGenericRequest;
        }

        public async static Task<ApiGenericRequest> Activate(Models.CriticalAction.Authorization.SynchronousCriticalAction synchronousCriticalAction)
        {
            var objApiGenericRequest = new ApiGenericRequest(ApiUrl.apiGarmeroCard, synchronousCriticalAction.ObjectId, "activate")
            {
                TimeOut = 60 * 1000
            };

            await objApiGenericRequest.PostModel<GarmeroCardModel>(synchronousCriticalAction);

            return objApiGenericRequest;
        }

        /// <summary>
        /// Same Map handling as ActivateAcesso, but on the activateReissuedCard action.
        /// </summary>
        public async static Task<ApiGenericRequest> ActivateReissuedCard(string id, Map map)
        {
            var objApiGenericRequest = new ApiGenericRequest(ApiUrl.apiGarmeroCard, id, "activateReissuedCard")
            {
                TimeOut = 60 * 1000
            };

            await objApiGenericRequest.Post<GarmeroCardModel>(map.GetNotNullValues());

            return objApiGenericRequest;
        }

        /// <summary>
        /// The id is joined directly onto the base URL, so apiGarmeroCard must end with a separator
        /// for the path to be right.
        /// </summary>
        public async static Task<ApiGenericRequest> Update(string id, Map map)
        {
            var objApiGenericRequest = new ApiGenericRequest(ApiUrl.apiGarmeroCard + id)
            {
                TimeOut = 60 * 1000
            };

            await objApiGenericRequest.Post<GarmeroCardModel>(map.GetNotNullValues());

            return objApiGenericRequest;
        }

        /// <summary>
        /// Searches one card's statements. Offset and limit are always sent, and establishmentName
        /// is normalized so that null, empty and whitespace-only input all become a null value
        /// under the same key.
        /// </summary>
        public async static Task<ApiGenericRequest> ListStatements(string garmeroCardId, string establishmentName, int limit, int offset)
        {
            var objApiGenericRequest = new ApiGenericRequest(ApiUrl.apiGarmeroCard, garmeroCardId, "listStatements")
            {
                TimeOut = 60 * 1000
            };

            var apiGlobalProperties = new ApiGlobalParameters();

            var postParameters = new Dictionary<string, object>
            {
                {apiGlobalProperties.offSet            , offset },
                {apiGlobalProperties.limit             , limit },
                { "establishmentName"                  , string.IsNullOrWhiteSpace(establishmentName) ? null : establishmentName },
            };

            await objApiGenericRequest.List<GarmeroCardStatementItemModel>(postParameters);

            return objApiGenericRequest;
        }

        public async static Task<ApiGenericRequest> GetTransactionWithExternalDetails(string garmeroCardId, string transactionId)
        {
            // The transaction id is folded into the action segment: transactionId "t7" gives the
            // action "transactions/t7", and a null id concatenates as empty, leaving
            // "transactions/".
            var objApiGenericRequest = new ApiGenericRequest(ApiUrl.apiGarmeroCard, garmeroCardId, "transactions/" + transactionId)
            {
                TimeOut = 60 * 1000
            };

            await objApiGenericRequest.Get<GarmeroCardStatementItemModel>();

            return objApiGenericRequest;
        }

        public async static Task<ApiGenericRequest> ListAcessoStatements(string id, Map map)
        {
            var objApiGenericRequest = new ApiGenericRequest(ApiUrl.apiGarmeroCard, id, "listStatements")
            {
                TimeOut = 60 * 1000
            };

            // Unlike the other Map overloads, this passes map.GetValues() rather than
            // GetNotNullValues(), and it parses GarmeroCardAcessoExtractModel items.
            await objApiGenericRequest.List<GarmeroCardAcessoExtractModel>(map.GetValues());

            return objApiGenericRequest;
        }

        public async static Task<ApiGenericRequest> AcessoCardHealthCheck()
        {
            // The health-check segment is appended straight onto the base URL with no card id, and
            // the untyped Get parses no response model.
            var objApiGenericRequest = new ApiGenericRequest(ApiUrl.apiGarmeroCard + "acessoCardHealthCheck")
            {
                TimeOut = 60 * 1000
            };

            await objApiGenericRequest.Get();

            return objApiGenericRequest;
        }

        /// <summary>
        /// The four Request*Token methods differ only in the action name; each posts an empty body
        /// and expects a CriticalActionGroupModel back.
        /// </summary>
        public async static Task<ApiGenericRequest> RequestActivateCardToken(string id)
        {
            var objApiGenericRequest = new ApiGenericRequest(ApiUrl.apiGarmeroCard, id, "requestActivateCardToken")
            {
                TimeOut = 60 * 1000
            };

            await objApiGenericRequest.Post<CriticalActionGroupModel>();

            return objApiGenericRequest;
        }

        public async static Task<ApiGenericRequest> RequestChangePinCardToken(string id)
        {
            var objApiGenericRequest = new ApiGenericRequest(ApiUrl.apiGarmeroCard, id, "requestChangePinCardToken")
            {
                TimeOut = 60 * 1000
            };

            await objApiGenericRequest.Post<CriticalActionGroupModel>();

            return objApiGenericRequest;
        }

        public async static Task<ApiGenericRequest> RequestUnblockCardToken(string id)
        {
            var objApiGenericRequest = new ApiGenericRequest(ApiUrl.apiGarmeroCard, id, "requestUnblockCardToken")
            {
                TimeOut = 60 * 1000
            };

            await objApiGenericRequest.Post<CriticalActionGroupModel>();

            return objApiGenericRequest;
        }

        public async static Task<ApiGenericRequest> RequestDeleteCardToken(string id)
        {
            var objApiGenericRequest = new ApiGenericRequest(ApiUrl.apiGarmeroCard, id, "requestDeleteCardToken")
            {
                TimeOut = 60 * 1000
            };

            await objApiGenericRequest.Post<CriticalActionGroupModel>();

            return objApiGenericRequest;


        }

        /// <summary>
        /// Takes the card id from synchronousCriticalAction.ObjectId and posts the whole action
        /// object to changePin; Unblock below follows the same pattern with the unblock action.
        /// </summary>
        public async static Task<ApiGenericRequest> ChangePin(Models.CriticalAction.Authorization.SynchronousCriticalAction synchronousCriticalAction)
        {
            var objApiGenericRequest = new ApiGenericRequest(ApiUrl.apiGarmeroCard, synchronousCriticalAction.ObjectId, "changePin")
            {
                TimeOut = 60 * 1000
            };

            await objApiGenericRequest.PostModel<GarmeroCardModel>(synchronousCriticalAction);

            return objApiGenericRequest;
        }

        public async static Task<ApiGenericRequest> Unblock(Models.CriticalAction.Authorization.SynchronousCriticalAction synchronousCriticalAction)
        {
            var objApiGenericRequest = new ApiGenericRequest(ApiUrl.apiGarmeroCard, synchronousCriticalAction.ObjectId, "unblock")
            {
                TimeOut = 60 * 1000
            };

            await objApiGenericRequest.PostModel<GarmeroCardModel>(synchronousCriticalAction);

            return objApiGenericRequest;
        }

        public async static Task<ApiGenericRequest> GetHolderInfoForCardRequest()
        {
            // Passes getHolderInfoForCardRequest as the second constructor argument with no card
            // id, and the response is parsed as a GarmeroCardRequestHolderInfo.
            var objApiGenericRequest = new ApiGenericRequest(ApiUrl.apiGarmeroCard, "getHolderInfoForCardRequest")
            {
                TimeOut = 60 * 1000
            };

            await objApiGenericRequest.Get<GarmeroCardRequestHolderInfo>();

            return objApiGenericRequest;
        }


        public async static Task<ApiGenericRequest> RequestChargeback(GarmeroCardStatementChargeBackRequestModel chargeBackRequestModel)
        {
            // The path is built by hand: with GarmeroCardId "c1" and StatementId "s9", it ends in
            // c1/statements/s9/requestChargeback, joined directly after apiGarmeroCard.
            var url = ApiUrl.apiGarmeroCard + chargeBackRequestModel.GarmeroCardId + "/statements/" + chargeBackRequestModel.StatementId + "/requestChargeback";

            var objApiGenericRequest = new ApiGenericRequest(url)
            {
                TimeOut = 60 * 1000
            };

            // Reason and Documents are sent as given under literal keys with no null filtering, so
            // a missing reason still produces a reason entry.
            var postparameters = new Dictionary<string, object>
            {
                {"reason",chargeBackRequestModel.Reason },
                {"documents",chargeBackRequestModel.Documents }
            };

            await objApiGenericRequest.Post<GarmeroCardStatementItemModel>(postparameters);

            return objApiGenericRequest;
        }


        //Request GarmeroCard
        public async static Task<ApiGenericRequest> ValidateRequest()
        {
            // Needs no card id: only the validateRequest segment is passed, and the response is
            // parsed as a GarmeroCardRequestValidationDTO.
            var objApiGenericRequest = new ApiGenericRequest(ApiUrl.apiGarmeroCard, "validateRequest")
            {
                TimeOut = 60 * 1000
            };

            await objApiGenericRequest.Get<Models.GarmeroCard.GarmeroCardRequestValidationDTO>();

            return objApiGenericRequest;
        }
    }
}
