/*
 * Sends the user's response to a net promoter score prompt. Ignore posts only the prompt id to the
 * ignore action. Update posts the id, the score and optional observations to the update action.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Garmero.Core
{
    public static class ApiNetPromoterActions
    {
        public static async Task<ApiGenericRequest> Ignore(long id)
        {
            ApiGenericRequest objApiGenericRequest = new ApiGenericRequest(ApiUrl.apiNetPromoterScore + "ignore");

            var apiGlobalParameters = new ApiGlobalParameters();

            var postDictionary = new Dictionary<string, object>
            {
                { apiGlobalParameters.id, id }
            };

            // Uses the untyped Post, whereas Update reads its reply as a NetPromoterScoreModel.
            await objApiGenericRequest.Post(postDictionary);

            return objApiGenericRequest;
        }

        public static async Task<ApiGenericRequest> Update(long id, int score, string observations)
        {
            ApiGenericRequest objApiGenericRequest = new ApiGenericRequest(ApiUrl.apiNetPromoterScore + "update");

            var apiGlobalParameters = new ApiGlobalParameters();

            Dictionary<string, object> postDictionary = new Dictionary<string, object>();
            postDictionary.Add(apiGlobalParameters.id, id);
            postDictionary.Add(apiGlobalParameters.score, score);
            // Emoji and symbols are stripped first, and the observations key is left out when
            // nothing remains. A note made only of emoji is therefore not sent at all.
            observations = observations.RemoveEmojiAndSymbolFromString();
            if (!string.IsNullOrEmpty(observations))
            {
                postDictionary.Add(apiGlobalParameters.observations, observations);
            }

            await objApiGenericRequest.Post<NetPromoterScoreModel>(postDictionary);

            return objApiGenericRequest;
        }
    }
}
