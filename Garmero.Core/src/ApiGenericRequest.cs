/*
 * Wraps a GarmeroRequest to run POST, GET, DELETE and list calls and turn their JSON replies into
 * typed results. Each typed call sets RequestMethod, awaits GarmeroRequest.Execute, then runs
 * ParseRequestResponse. That step copies the success flag, content and error details and
 * deserializes the content into the one response property that RequestMethod selects. GetResponse
 * later reads the property chosen by the same RequestMethod, so it reflects the most recent call.
 * The static OnUnauthorizedResponse handler is shared by all instances but is copied into each
 * GarmeroRequest at construction, so changing it afterwards does not reach existing instances.
 */
using Garmero.Core.Managers;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Net;
using System.Threading.Tasks;

namespace Garmero.Core
{
    public class ApiGenericRequest
    {

        private static Action<GarmeroRequest> _onUnauthorizedResponse;

        public static Action<GarmeroRequest> OnUnauthorizedResponse { get => _onUnauthorizedResponse;
            set => _onUnauthorizedResponse = value;
        }

        public bool ResponseRequest { get; set; }
        public string ErrorMessage { get; set; }
        public string ErrorCode { get; set; }
        public object ResponsePost { get; set; }
        public object ResponseGet { get; set; }
        public object ResponseList { get; set; }
        public DeleteModel ResponseDelete { get; set; }
        public object ResponseGenericDelete { get; set; }
        public ErrorsModel ResponseError { get; set; }
        public string ResponseContent { get; set; }
        /// <summary>
        /// True only when ErrorCode equals this code. ErrorCode is written only when a call fails
        /// and is never cleared, so after a later successful call it can still hold the code from
        /// an earlier failure.
        /// </summary>
        public bool IsActionAlreadyExecuted
        {
            get
            {
                return ErrorCode == "action_already_executed";
            }
        }

        /// <summary>
        /// Reads and writes go straight to GarmeroRequest, which must already be set.
        /// </summary>
        public bool UseMobileApiToken
        {
            get
            {
                return GarmeroRequest.UseMobileApiToken;
            }
            set
            {
                GarmeroRequest.UseMobileApiToken = value;
            }
        }

        public RequestMethod RequestMethod { get; set; }

        public double TimeOut
        {
            get
            {
                return GarmeroRequest.TimeOut;
            }
            set
            {
                GarmeroRequest.TimeOut = value;
            }
        }

        /// <summary>
        /// Read-only pass-through to the wrapped request, so it shows the status of the last
        /// executed call.
        /// </summary>
        public System.Net.HttpStatusCode ResponseStatusCode
        {
            get
            {
                return GarmeroRequest.ResponseStatusCode;
            }
        }

        public GarmeroRequest GarmeroRequest { get; set; }

        /// <summary>
        /// Passed to GarmeroRequest.CreateRequest by the resource constructor; the constructor that
        /// takes an existing GarmeroRequest sets it to false and passes it nowhere.
        /// </summary>
        public bool SecureAwait { get; set; } = true;

        public ApiGenericRequest(string resource) : this(resource, true) { }

        /// <summary>
        /// Plain concatenation with a slash only before the action: "orders/", "42", "cancel" gives
        /// "orders/42/cancel", so resource must already end with a separator.
        /// </summary>
        public ApiGenericRequest(string resource, string domainId, string action) : this(resource + domainId + "/" + action, true) { }

        public ApiGenericRequest(string resource, string action) : this(resource + action, true) { }

        /// <summary>
        /// The request must exist before the shared unauthorized handler is copied into it; the
        /// resource is then recorded with App.TrackRequest.
        /// </summary>
        public ApiGenericRequest(string resource, bool secureAwait)
        {
            SecureAwait = secureAwait;
            GarmeroRequest = GarmeroRequest.CreateRequest(resource, SecureAwait);
            GarmeroRequest.OnUnauthorizedResponseEvent = OnUnauthorizedResponse;
            App.TrackRequest(resource);
        }

        /// <summary>
        /// Reuses a prepared request without tracking it, and replaces whatever unauthorized
        /// handler it had with the shared static one.
        /// </summary>
        public ApiGenericRequest(GarmeroRequest garmeroRequest)
        {
            SecureAwait = false;
            GarmeroRequest = garmeroRequest;
            GarmeroRequest.OnUnauthorizedResponseEvent = OnUnauthorizedResponse;
        }

        /// <summary>
        /// RequestMethod is left unchanged and only the untyped parse runs, so nothing is
        /// deserialized; GetResponse afterwards returns the property for whatever RequestMethod
        /// held before.
        /// </summary>
        public async Task Post(Dictionary<string, object> parameters)
        {
            ErrorMessage = "";
            ResponseRequest = false;
            GarmeroRequest.ContentType = "application/x-www-form-urlencoded";
            await GarmeroRequest.Execute(RequestMethod.POST, parameters);
            this.ParseRequestResponse();
        }

        /// <summary>
        /// The object is serialized, parsed into a JObject and sent as JSON; JObject.Parse throws
        /// if the serialized form is not a JSON object, and that exception escapes because it
        /// happens outside ParseRequestResponse. The typed result is discarded here and must be
        /// read through GetResponse.
        /// </summary>
        public async Task PostModel<T>(object requestObject)
        {
             await this.Post<T>(new JsonObject(JObject.Parse(JsonUtils.SerializeToRequest(requestObject))));
        }

        public async Task<T> Post<T>()
        {
            ErrorMessage = "";
            ResponseRequest = false;
            RequestMethod = RequestMethod.POST;
            await GarmeroRequest.Execute(RequestMethod.POST);
            this.ParseRequestResponse<T>();
            // On failure ResponsePost is not updated and may still hold an earlier value, so
            // callers should check ResponseRequest before trusting the result.
            return (T)ResponsePost;
        }

        public async Task Post(JsonObject jsonObject)
        {
            ErrorMessage = "";
            ResponseRequest = false;
            await GarmeroRequest.Execute(jsonObject);
            this.ParseRequestResponse();
        }

        public async Task<T> Post<T>(JsonObject jsonObject)
        {
            ErrorMessage = "";
            ResponseRequest = false;
            RequestMethod = RequestMethod.POST;
            await GarmeroRequest.Execute(jsonObject);
            this.ParseRequestResponse<T>();
            return (T)ResponsePost;
        }

        public async Task<T> Post<T>(Dictionary<string, object> parameters)
        {
            ErrorMessage = "";
            ResponseRequest = false;
            RequestMethod = RequestMethod.POST;
            GarmeroRequest.ContentType = "application/x-www-form-urlencoded";
            await GarmeroRequest.Execute(RequestMethod.POST, parameters);
            this.ParseRequestResponse<T>();
            return (T)ResponsePost;
        }

        /// <summary>
        /// Entries whose type is neither PARAMETER nor FILE are dropped. Keys cannot collide,
        /// because both target dictionaries are filled from a single source dictionary.
        /// </summary>
        public async Task<T> Post<T>(Dictionary<string, RequestTypeAndValue> dic)
        {
            ErrorMessage = "";
            ResponseRequest = false;
            RequestMethod = RequestMethod.POST;
            Dictionary<string, object> normalValues = new Dictionary<string, object>();
            Dictionary<string, string> files = new Dictionary<string, string>();
            // PARAMETER entries go as plain values, FILE entries as files.
            foreach (var entry in dic)
            {
                if (entry.Value.Type == ValueTypeEnum.PARAMETER)
                {
                    normalValues.Add(entry.Key, entry.Value.Value);
                }
                else if (entry.Value.Type == ValueTypeEnum.FILE)
                {
                    files.Add(entry.Key, entry.Value.Value);
                }
            }

             await GarmeroRequest.Execute(normalValues, files);
            this.ParseRequestResponse<T>();
            return (T)ResponsePost;
        }

        /// <summary>
        /// Unlike the POST methods, the GET methods do not reset ErrorMessage, so a message from an
        /// earlier failure survives a successful GET.
        /// </summary>
        public async Task Get()
        {
            await GarmeroRequest.Execute(RequestMethod.GET);
            this.ParseRequestResponse();
        }

        /// <summary>
        /// The id is sent as the "id" parameter through the dictionary overload.
        /// </summary>
        public async Task<T> Get<T>(string id)
        {
            Dictionary<string, object> dic = new Dictionary<string, object>{
                    {"id", id},
                };
            return await this.Get<T>(dic);
        }

        public async Task<T> Get<T>()
        {
            RequestMethod = RequestMethod.GET;
            await GarmeroRequest.Execute(RequestMethod.GET);
            this.ParseRequestResponse<T>();
            return (T)ResponseGet;
        }

        public async Task Get(Dictionary<string, object> parameters)
        {
            await GarmeroRequest.Execute(RequestMethod.GET, parameters);
            this.ParseRequestResponse();
        }

        public async Task<T> Get<T>(Dictionary<string, object> parameters)
        {
            RequestMethod = RequestMethod.GET;
            await GarmeroRequest.Execute(RequestMethod.GET, parameters);
            this.ParseRequestResponse<T>();
            return (T)ResponseGet;
        }

        public async Task<DeleteModel> Delete(long id)
        {
            return await Delete(id.ToString(), null);
        }

        public async Task<DeleteModel> Delete(string id)
        {
            return await Delete(id, null);
        }

        /// <summary>
        /// A caller-supplied dictionary is modified in place, and Add throws if it already contains
        /// "id". The reply is always read as a DeleteModel, whatever the endpoint returns.
        /// </summary>
        public async Task<DeleteModel> Delete(string id, Dictionary<string, object> parameters)
        {
            parameters = parameters ?? new Dictionary<string, object>();
            parameters.Add("id", id);
            RequestMethod = RequestMethod.DELETE;
            await GarmeroRequest.Execute(RequestMethod.DELETE, parameters);
            this.ParseRequestResponse<DeleteModel>();
            return ResponseDelete;
        }

        public async Task<T> Delete<T>(string id)
        {
            Dictionary<string, object> dic = new Dictionary<string, object>{
                    {"id", id},
                };
            // GENERIC_DELETE only chooses ResponseGenericDelete and T as the deserialization
            // target; the HTTP verb is still DELETE.
            RequestMethod = RequestMethod.GENERIC_DELETE;
            await GarmeroRequest.Execute(RequestMethod.DELETE, dic);
            this.ParseRequestResponse<T>();
            return (T)ResponseGenericDelete;
        }

        public async Task<T> Delete<T>()
        {
            RequestMethod = RequestMethod.GENERIC_DELETE;
            await GarmeroRequest.Execute(RequestMethod.DELETE);
            this.ParseRequestResponse<T>();
            return (T)ResponseGenericDelete;
        }

        public async Task<ObjectListModel<T>> List<T>()
        {
            // Null parameters are handed straight to Execute.
            return await this.List<T>(null);
        }

        public async Task<ObjectListModel<T>> List<T>(Dictionary<string, object> parameters)
        {
            // LIST is sent as a GET, and T is the item type: the body is read as
            // ObjectListModel<T>.
            RequestMethod = RequestMethod.LIST;
            await GarmeroRequest.Execute(RequestMethod.GET, parameters);
            this.ParseRequestResponse<T>();
            return (ObjectListModel<T>)ResponseList;
        }

        /// <summary>
        /// ResponseRequest and ResponseContent are overwritten on every call, but the error fields
        /// only on failure, so a success keeps the previous ErrorCode, ErrorMessage and
        /// ResponseError.
        /// </summary>
        private void ParseRequestResponse()
        {
            ResponseRequest = GarmeroRequest.RequestSuccessfully;
            ResponseContent = GarmeroRequest.Content;
            if (!GarmeroRequest.RequestSuccessfully)
            {
                ErrorCode = GarmeroRequest.ErrorCode;
                ErrorMessage = GarmeroRequest.ErrorMessage;
                ResponseError = GarmeroRequest.ResponseError;
            }
        }

        /// <summary>
        /// Any exception, whether from copying the result or from deserializing, is caught. It sets
        /// ErrorMessage through ErrorMessageParser, forces ResponseRequest to false, and raises a
        /// mobile alert with the request log. Null JSON values and unknown members are ignored, so
        /// missing fields keep their defaults. A RequestMethod with no case leaves every response
        /// property untouched.
        /// </summary>
        private void ParseRequestResponse<T>()
        {
            try
            {
                ParseRequestResponse();
                if (!GarmeroRequest.RequestSuccessfully)
                {
                    return;
                }
                JsonSerializerSettings settings = new JsonSerializerSettings()
                {
                    NullValueHandling = NullValueHandling.Ignore,
                    MissingMemberHandling = MissingMemberHandling.Ignore
                };
                switch (RequestMethod)
                {
                    case RequestMethod.POST:
                        ResponsePost = JsonConvert.DeserializeObject<T>(GarmeroRequest.Content, settings);
                        break;
                    case RequestMethod.GET:
                        ResponseGet = JsonConvert.DeserializeObject<T>(GarmeroRequest.Content, settings);
                        break;
                    case RequestMethod.LIST:
                        ResponseList = JsonConvert.DeserializeObject<ObjectListModel<T>>(GarmeroRequest.Content, settings);
                        break;
                    case RequestMethod.DELETE:
                        ResponseDelete = JsonConvert.DeserializeObject<DeleteModel>(GarmeroRequest.Content, settings);
                        break;
                    case RequestMethod.GENERIC_DELETE:
                        ResponseGenericDelete = JsonConvert.DeserializeObject<T>(GarmeroRequest.Content, settings);
                        break;
                }
            }
            catch (Exception e)
            {
                ErrorMessage = ErrorMessageParser.GetMessage(e.Message);
                ResponseRequest = false;
                MobileAlertManager.Alert("ApiGenericRequest.ParseRequestResponse", "Erro ao parsear resposta " + e.Message + " \n" + App.GetRequestLog());
            }
        }

        /// <summary>
        /// Returns false when the last call failed or when TryCast yields null, for example because
        /// the stored object is not a T.
        /// </summary>
        public bool GetResponse<T>(out T response)
        {
            response = ObjectUtils.TryCast<T>(GetResponse());
            return ResponseRequest && response != null;
        }

        /// <summary>
        /// Returns null when the call failed or when RequestMethod matches no case; otherwise it
        /// returns the property that ParseRequestResponse&lt;T&gt; filled for that method.
        /// </summary>
        public object GetResponse()
        {
            if (ResponseRequest)
            {
                switch (RequestMethod)
                {
                    case RequestMethod.POST:
                        return ResponsePost;
                    case RequestMethod.GET:
                        return ResponseGet;
                    case RequestMethod.LIST:
                        return ResponseList;
                    case RequestMethod.DELETE:
                        return ResponseDelete;
                    case RequestMethod.GENERIC_DELETE:
                        return ResponseGenericDelete;
                    default:
                        break;
                }
            }
            return null;
        }
    }
}
