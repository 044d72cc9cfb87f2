/*
 * Sends one request to the server and keeps its outcome on the instance. A factory sets the
 * resource and how the client is obtained. Each Execute overload picks the method and body, and
 * all of them go through Send, which resets the outcome, gets an HttpClient, sends, and stores
 * status, time, body and success. A failed reply is parsed into the error members, while an
 * exception leaves a user text built from its message. ToPairs turns parameters into text pairs
 * for both query strings and forms.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;

namespace Garmero.Core
{
    /// <summary>
    /// One HTTP exchange with the server: built by CreateRequest, sent by one of the Execute
    /// forms, then read back through Content, RequestSuccessfully and the error members.
    /// </summary>
    public class GarmeroRequest
    {
        /// <summary>
        /// Header that carries the user's api key, or the mobile api token before log-in.
        /// </summary>
        public const string ACCESS_TOKEN_HEADER = "access_token";

        /// <summary>
        /// 30000 ms is 30 seconds; Send passes TimeOut to ApiHttpClientRequest cast to int.
        /// </summary>
        private const double DEFAULT_TIME_OUT = 30000;

        /// <summary>
        /// Set only by CreateFacebookRequest; for CreateRequest it stays null, so Execute(method)
        /// then sends no parameters.
        /// </summary>
        private Dictionary<string, object> mCreationParameters;

        public string Resource { get; set; }
        public bool SecureAwait { get; set; }
        /// <summary>
        /// Holds the parameters of the last dictionary-based Execute; the JSON overload leaves it
        /// unchanged.
        /// </summary>
        public IDictionary<string, object> Parameters { get; set; }
        /// <summary>
        /// Replaced on every Send by the client ApiHttpClientRequest returns; ReadFile also uses it
        /// to download files given as http addresses.
        /// </summary>
        public HttpClient HttpClient { get; set; }
        /// <summary>
        /// Invoked from Send on a 401 reply, with this request as the argument.
        /// </summary>
        public Action<GarmeroRequest> OnUnauthorizedResponseEvent { get; set; }
        public bool UseMobileApiToken { get; set; }

        /// <summary>
        /// Milliseconds.
        /// </summary>
        public double TimeOut { get; set; } = DEFAULT_TIME_OUT;
        public string ContentType { get; set; }

        public HttpStatusCode ResponseStatusCode { get; private set; }
        public bool RequestSuccessfully { get; private set; }
        public string Content { get; private set; }
        public string ErrorCode { get; private set; }
        public string ErrorMessage { get; private set; }
        public ErrorsModel ResponseError { get; private set; }

        /// <summary>
        /// Server time of the reply (UTC), from its Date header; the device time when it has none.
        /// </summary>
        public DateTime ResponseDateTime { get; private set; }

        public static GarmeroRequest CreateRequest(string resource, bool secureAwait)
        {
            return new GarmeroRequest
            {
                Resource = resource,
                SecureAwait = secureAwait
            };
        }

        /// <summary>
        /// The parameters are kept and sent as a form by the later Execute(POST); made before
        /// log-in, so it goes with the mobile api token.
        /// </summary>
        public static GarmeroRequest CreateFacebookRequest(string resource, Dictionary<string, object> parameters)
        {
            return new GarmeroRequest
            {
                Resource = resource,
                mCreationParameters = parameters,
                UseMobileApiToken = true,
                ContentType = "application/x-www-form-urlencoded"
            };
        }

        /// <summary>
        /// The logged user's api key; nothing when no user is logged.
        /// </summary>
        public static List<Tuple<string, string>> GetDefaultHeaders()
        {
            var headers = new List<Tuple<string, string>>();

            if (SharedCurrentUser.Logged)
            {
                headers.Add(Tuple.Create(ACCESS_TOKEN_HEADER, SharedCurrentUser.ApiKey));
            }

            return headers;
        }

        public static string MobileApiToken => App.DebugMode ? Global.DEBUG_MOBILE_API_TOKEN : Global.MOBILE_API_TOKEN;

        /// <summary>
        /// Sends the parameters given at creation, if any.
        /// </summary>
        public Task Execute(RequestMethod method)
        {
            return Execute(method, mCreationParameters);
        }

        /// <summary>
        /// GET and DELETE put the parameters in the query string; POST sends them as a form.
        /// </summary>
        public Task Execute(RequestMethod method, Dictionary<string, object> parameters)
        {
            Parameters = parameters;

            if (method == RequestMethod.POST)
            {
                // The body is built lazily inside Send's try, so a failure while building it is
                // caught and becomes ErrorMessage like a send failure.
                return Send(HttpMethod.Post, Resource, () => Task.FromResult<HttpContent>(new FormUrlEncodedContent(ToPairs(parameters))));
            }

            // Any method other than POST, DELETE and GENERIC_DELETE is sent as GET, with its
            // parameters in the query.
            var httpMethod = method == RequestMethod.DELETE || method == RequestMethod.GENERIC_DELETE ? HttpMethod.Delete : HttpMethod.Get;

            return Send(httpMethod, AddQuery(Resource, parameters), null);
        }

        public Task Execute(JsonObject jsonObject)
        {
            // The text from jsonObject.Build goes out as UTF-8 application/json; Parameters is not
            // updated here.
            return Send(HttpMethod.Post, Resource, () => Task.FromResult<HttpContent>(new StringContent(jsonObject.Build(), Encoding.UTF8, "application/json")));
        }

        /// <summary>
        /// Multipart upload: plain values as text parts, files (field -> local path or http
        /// address) as file parts.
        /// </summary>
        public Task Execute(Dictionary<string, object> parameters, Dictionary<string, string> files)
        {
            Parameters = parameters;

            // The builder is async because a file may have to be downloaded first; any read
            // failure is caught by Send.
            return Send(HttpMethod.Post, Resource, async () =>
            {
                var content = new MultipartFormDataContent();

                foreach (var pair in ToPairs(parameters))
                {
                    // Each plain value becomes its own text part under its name; a list gives
                    // several parts with the same name.
                    content.Add(new StringContent(pair.Value), pair.Key);
                }

                foreach (var file in files ?? new Dictionary<string, string>())
                {
                    // The part's file name is the last segment of the path or address, e.g.
                    // receipt.pdf for /data/receipt.pdf.
                    content.Add(new ByteArrayContent(await ReadFile(file.Value)), file.Key, Path.GetFileName(file.Value));
                }

                return (HttpContent)content;
            });
        }

        private async Task Send(HttpMethod method, string resource, Func<Task<HttpContent>> buildContent)
        {
            RequestSuccessfully = false;
            Content = null;
            ErrorCode = null;
            ErrorMessage = null;
            ResponseError = null;
            ResponseStatusCode = 0;

            try
            {
                // A request sent with the mobile api token needs no user key, so it does not wait
                // for a log-in.
                if (UseMobileApiToken)
                {
                    // The client comes from RequestWithoutHeaders, and the mobile token is then
                    // put in the access_token header.
                    HttpClient = await ApiHttpClientRequest.RequestWithoutHeaders(false, (int)TimeOut);
                    HttpClient.DefaultRequestHeaders.Add(ACCESS_TOKEN_HEADER, MobileApiToken);
                }
                else
                {
                    // The usual path gets its client from ApiHttpClientRequest.Request with
                    // SecureAwait and the time-out in whole milliseconds.
                    HttpClient = await ApiHttpClientRequest.Request(SecureAwait, (int)TimeOut);
                }

                using (var request = new HttpRequestMessage(method, resource))
                {
                    if (buildContent != null)
                    {
                        request.Content = await buildContent();
                    }

                    // Everything needed later is copied into properties before the response is
                    // disposed.
                    using (var response = await HttpClient.SendAsync(request))
                    {
                        ResponseStatusCode = response.StatusCode;
                        ResponseDateTime = response.Headers.Date?.UtcDateTime ?? DateTime.UtcNow;
                        Content = response.Content == null ? null : await response.Content.ReadAsStringAsync();
                        // Any 2xx status counts as success, whatever the body says.
                        RequestSuccessfully = response.IsSuccessStatusCode;
                    }
                }

                if (RequestSuccessfully)
                {
                    TokenAppService.SaveTimeDifferenceBetweenDeviceAndGarmeroIfNecessary(ResponseDateTime);
                    return;
                }

                ReadError();

                // ReadError runs first, so a 401 handler already finds ErrorCode, ErrorMessage and
                // ResponseError set.
                if (ResponseStatusCode == HttpStatusCode.Unauthorized)
                {
                    OnUnauthorizedResponseEvent?.Invoke(this);
                }
            }
            catch (Exception ex)
            {
                // Network, time-out and body-building failures land here. Status and Content keep
                // whatever was set before the throw, and the message comes from the exception
                // text, not from the server.
                RequestSuccessfully = false;
                ErrorMessage = ErrorMessageParser.GetMessage(ex.Message);
                App.Println("GarmeroRequest " + resource + ": " + ex.Message);
            }
        }

        /// <summary>
        /// Error body: { "errors": [ { "code": ..., "message": ... } ] }; the first error gives
        /// ErrorCode and ErrorMessage.
        /// </summary>
        private void ReadError()
        {
            ResponseError = JsonUtils.TryDeserializeObject<ErrorsModel>(Content);

            // When parsing yields no error list, ErrorCode stays null and the message falls back
            // to the status text, e.g. a 404 gives Registro não encontrado.
            var firstError = ResponseError?.Errors?.FirstOrDefault();

            ErrorCode = firstError?.Code;
            ErrorMessage = string.IsNullOrEmpty(firstError?.Message) ? ErrorMessageParser.GetMessage(ResponseStatusCode) : firstError.Message;
        }

        private async Task<byte[]> ReadFile(string path)
        {
            // Only absolute http or https addresses are downloaded; anything else is read with
            // File.ReadAllBytes exactly as given.
            if (Uri.TryCreate(path, UriKind.Absolute, out var uri) && (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps))
            {
                return await HttpClient.GetByteArrayAsync(uri);
            }

            return File.ReadAllBytes(path);
        }

        private static string AddQuery(string resource, Dictionary<string, object> parameters)
        {
            var pairs = ToPairs(parameters);

            // With no usable pairs the resource is returned untouched, with no trailing question
            // mark.
            if (pairs.Count == 0)
            {
                return resource;
            }

            // Keys and values are percent-encoded, e.g. q with value "a b" gives q=a%20b.
            var query = string.Join("&", pairs.Select(pair => Uri.EscapeDataString(pair.Key) + "=" + Uri.EscapeDataString(pair.Value)));

            // A resource that already has a query is extended with & rather than getting a second
            // ?.
            return resource + (resource.Contains("?") ? "&" : "?") + query;
        }

        /// <summary>
        /// Null values are left out; a list gives one pair per item under the same name.
        /// </summary>
        private static List<KeyValuePair<string, string>> ToPairs(Dictionary<string, object> parameters)
        {
            var pairs = new List<KeyValuePair<string, string>>();

            foreach (var parameter in parameters ?? new Dictionary<string, object>())
            {
                // Strings, dictionaries and JSON tokens are enumerable but are kept as one value;
                // other collections, e.g. ids [1, 2], give ids=1 and ids=2.
                if (parameter.Value is IEnumerable items && !(parameter.Value is string) && !(parameter.Value is IDictionary) && !(parameter.Value is Newtonsoft.Json.Linq.JToken))
                {
                    foreach (var item in items)
                    {
                        AddPair(pairs, parameter.Key, item);
                    }
                }
                else
                {
                    AddPair(pairs, parameter.Key, parameter.Value);
                }
            }

            return pairs;
        }

        private static void AddPair(List<KeyValuePair<string, string>> pairs, string key, object value)
        {
            var text = ToText(value);

            if (text != null)
            {
                pairs.Add(new KeyValuePair<string, string>(key, text));
            }
        }

        private static string ToText(object value)
        {
            switch (value)
            {
                case null:
                    return null;
                case string text:
                    return text;
                case bool flag:
                    return flag ? "true" : "false";
                case Enum enumValue:
                    return enumValue.ToString();
                case DateTime dateTime:
                    // No time zone or fractional seconds are written, whatever the DateTime's
                    // Kind.
                    return dateTime.ToString("yyyy-MM-dd'T'HH:mm:ss", CultureInfo.InvariantCulture);
                case Newtonsoft.Json.Linq.JValue jValue:
                    // A JSON value is formatted by its inner value, so a JValue holding null is
                    // left out.
                    return ToText(jValue.Value);
                case IFormattable formattable:
                    // The invariant culture keeps the decimal point, e.g. 10.5 stays 10.5 rather
                    // than 10,5 on a pt-BR device.
                    return formattable.ToString(null, CultureInfo.InvariantCulture);
                default:
                    // Anything else, such as a model or a dictionary, is sent as its JSON text.
                    return JsonConvert.SerializeObject(value);
            }
        }
    }
}
