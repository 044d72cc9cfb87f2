/*
 * Reads and submits account documents at ApiUrl.apiDocumentation. Get loads the document groups,
 * Post submits one document together with a list of temporary file strings, and
 * GetNumberOfDocumentsSent reads the numberOfDocumentsSent segment. Each method returns its
 * awaited request.
 */
using Newtonsoft.Json.Linq;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Garmero.Core
{
    public static class ApiDocumentActions
    {
        public static async Task<ApiGenericRequest> Get()
        {
            ApiGenericRequest objApiGenericRequest = new ApiGenericRequest(ApiUrl.apiDocumentation);
            await objApiGenericRequest.Get<DocumentGroupsModel>();
            return objApiGenericRequest;
        }

        public static async Task<ApiGenericRequest> Post(DocumentModel documentModel, List<string> temporaryFileList)
        {
            ApiGlobalParameters globalParam = new ApiGlobalParameters();
            ApiGenericRequest objApiGenericRequest = new ApiGenericRequest(ApiUrl.apiDocumentation);

            var json = new JsonObject();
            json.AddAttribute(globalParam.documentId, documentModel.Id);
            json.AddAttribute(globalParam.documentGroupType, documentModel.GroupType);
            json.AddAttribute(globalParam.documentType, documentModel.Type);
            json.AddAttribute(globalParam.documentGroupId, documentModel.GroupId);
            // The whole list is sent as a single attribute.
            json.AddAttribute(globalParam.temporaryFileList, temporaryFileList);
            
            // The video phrase is added only when the model reports IsVideoDocument.
            if(documentModel.IsVideoDocument)
            {
                json.AddAttribute(globalParam.videoDocumentPhrase, documentModel.VideoPhrase);
            }

            await objApiGenericRequest.Post<DocumentModel>(json);
            return objApiGenericRequest;
        }

        public static async Task<ApiGenericRequest> GetNumberOfDocumentsSent()
        {
            ApiGenericRequest objApiGenericRequest = new ApiGenericRequest(ApiUrl.apiDocumentation, "numberOfDocumentsSent");
            // The response is kept as a raw JObject instead of a model, so callers must pick
            // fields out by name.
            await objApiGenericRequest.Get<JObject>();
            return objApiGenericRequest;
        }
    }
}
