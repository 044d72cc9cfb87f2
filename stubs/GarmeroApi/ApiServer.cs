// Stands in for the app's REST server: routes every api/... request to the in-memory Store.
using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Primitives;

namespace GarmeroApi
{
    public static class ApiServer
    {
        public const string UserPath = "api/v2/user";
        public const string KeyHeader = "access_token";
        static readonly RSA PasswordKey = RSA.Create(2048);

        /// <summary>
        /// The public half of the key the app encrypts passwords with (base64 of its RSA key XML), for
        /// the app's GARMERO_PASSWORD_PUBLIC_KEY setting; also served at GET /passwordPublicKey.
        /// </summary>
        public static readonly string PasswordPublicKey =
            Convert.ToBase64String(Encoding.ASCII.GetBytes(PasswordKey.ToXmlString(false)));

        static readonly RSA TokenAppKey = RSA.Create(2048);

        /// <summary>
        /// The private half of the key the server seals token-app secret keys with (base64 of its RSA
        /// key XML), for the app's GARMERO_TOKEN_APP_PRIVATE_KEY setting; also served at GET
        /// /tokenAppPrivateKey. A "secretKey" the server holds (base32) goes out sealed with it.
        /// </summary>
        public static readonly string TokenAppPrivateKey =
            Convert.ToBase64String(Encoding.ASCII.GetBytes(TokenAppKey.ToXmlString(true)));

        static readonly string[] PasswordFields = { "password", "passwordConfirm", "currentPassword", "newPassword", "newPasswordConfirm" };

        static readonly JsonSerializerOptions Json = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

        /// <summary>
        /// Paths the app calls before log-in, with its mobile api token instead of a user key.
        /// </summary>
        static readonly string[] PublicPaths =
        {
            UserPath + "/show", UserPath + "/save", UserPath + "/authenticateWithGoogle", UserPath + "/forgotPassword",
            UserPath + "/validateEmailInUse", UserPath + "/getMobileInicializationAbTests", "api/v3/user/authorizeMfa",
            "api/v2/facebookJsonAuth", "api/v2/abTest", "api/v2/mobileAlert", "api/v2/revenueService", "api/v2/postalCode",
            "api/v2/businessActivity", "api/v2/externalOnboarding/validateBirthDate"
        };

        /// <summary>
        /// Starts the server on url (port 0 picks a free one; read the bound address from Urls). Its
        /// Store is in Services, for tests that seed records.
        /// </summary>
        public static WebApplication Start(string url, string seedFile = null)
        {
            var builder = WebApplication.CreateBuilder();
            builder.Logging.SetMinimumLevel(LogLevel.Warning);
            builder.WebHost.UseUrls(url);
            var store = new Store(seedFile);
            builder.Services.AddSingleton(store);
            var app = builder.Build();
            app.Run(context => Handle(context, store));
            app.StartAsync().GetAwaiter().GetResult();
            return app;
        }

        static async Task Handle(HttpContext context, Store store)
        {
            var request = context.Request;
            string path = request.Path.Value.Trim('/');
            string method = request.Method;
            bool post = method == "POST" || method == "PUT";
            JsonObject fields = post ? await ReadBody(request) : new JsonObject();
            foreach (var pair in request.Query)
                fields[pair.Key] = Value(pair.Value);
            foreach (string name in PasswordFields.Where(n => fields[n] != null))
                fields[name] = Decrypt(fields[name].ToString());

            if (path == "passwordPublicKey")
            {
                await context.Response.WriteAsync(PasswordPublicKey);
                return;
            }

            if (path == "tokenAppPrivateKey")
            {
                await context.Response.WriteAsync(TokenAppPrivateKey);
                return;
            }

            (int Status, JsonNode Reply) result;
            if (post && path == UserPath + "/save")
                result = store.SignUp(UserPath, fields);
            else if (post && path == UserPath + "/show")
                result = store.LogIn(UserPath, fields);
            else if (post && path == "api/v3/user/authorizeMfa")
                result = store.AuthorizeMfa(UserPath, fields);
            else if (post && path == UserPath + "/validateEmailInUse")
                result = store.EmailFree(UserPath, fields);
            else if (!store.IsKnownKey(request.Headers[KeyHeader].ToString())
                && !PublicPaths.Any(p => path == p || path.StartsWith(p + "/")))
                result = (401, Store.Error("unauthorized", "Sessão expirada. Entre novamente."));
            else if (post && path == UserPath + "/changePassword")
                result = store.ChangePassword(UserPath, request.Headers[KeyHeader].ToString(), fields);
            else if (method == "GET")
                result = store.Get(path, fields);
            else if (method == "DELETE")
                result = store.Delete(path, fields);
            else if (post)
                result = store.Post(path, fields);
            else
                result = (405, Store.Error("method_not_allowed", "Operação não suportada."));

            Seal(result.Reply);
            context.Response.StatusCode = result.Status;
            context.Response.ContentType = "application/json; charset=utf-8";
            await context.Response.WriteAsync(result.Reply.ToJsonString(Json));
        }

        /// <summary>
        /// A password the app encrypted with PasswordPublicKey; one sent in plain text (a seed's) stays.
        /// </summary>
        static string Decrypt(string value)
        {
            try
            {
                return Encoding.UTF8.GetString(PasswordKey.Decrypt(Convert.FromBase64String(value), RSAEncryptionPadding.Pkcs1));
            }
            catch (Exception ex) when (ex is FormatException || ex is CryptographicException)
            {
                return value;
            }
        }

        /// <summary>
        /// Each "secretKey" in a reply (the replies are copies of the records) is sent sealed with TokenAppKey.
        /// </summary>
        static void Seal(JsonNode node)
        {
            if (node is JsonArray list)
                foreach (var item in list)
                    Seal(item);
            if (!(node is JsonObject record))
                return;
            foreach (var pair in record.ToList())
                if (pair.Key == "secretKey" && pair.Value is JsonValue value && value.TryGetValue(out string secret))
                    record[pair.Key] = Convert.ToBase64String(TokenAppKey.Encrypt(Encoding.UTF8.GetBytes(secret), RSAEncryptionPadding.Pkcs1));
                else
                    Seal(pair.Value);
        }

        /// <summary>
        /// A name sent more than once gives a list.
        /// </summary>
        static JsonNode Value(StringValues values) =>
            values.Count > 1 ? new JsonArray(values.Select(v => (JsonNode)v).ToArray()) : Store.FormValue(values.ToString());

        /// <summary>
        /// Form-urlencoded and multipart fields (a file part keeps its file name), or a JSON object.
        /// </summary>
        static async Task<JsonObject> ReadBody(HttpRequest request)
        {
            var fields = new JsonObject();
            if (request.HasFormContentType)
            {
                var form = await request.ReadFormAsync();
                foreach (var pair in form)
                    fields[pair.Key] = Value(pair.Value);
                foreach (var file in form.Files)
                    fields[file.Name] = file.FileName;
                return fields;
            }

            string text = await new StreamReader(request.Body).ReadToEndAsync();
            return string.IsNullOrWhiteSpace(text) ? fields : JsonNode.Parse(text) as JsonObject ?? fields;
        }
    }
}
