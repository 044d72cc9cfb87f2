/*
 * Holds the signed-in user's identifiers and an API key. The key is kept in memory and in
 * serialized form only as returned by CryptographyUtils.EncryptApiKey. Newtonsoft serializes the
 * private field while the public ApiKey property is ignored, and reading ApiKey decrypts the field
 * on every access.
 */
using Garmero.Core.Managers;
using Newtonsoft.Json;

namespace Garmero.Core {

    public class CurrentUserModel {
        [JsonProperty]
        private string _apiKey;
        public string CustomerId { get; set; }
        public string Id { get; set; }

        /// <summary>
        /// Null or empty input clears the field, and an empty field reads back as null, so "" and
        /// null are treated alike.
        /// </summary>
        [JsonIgnore]
        public string ApiKey {
            get {
                if (string.IsNullOrEmpty(_apiKey))
                    return null;

                return CryptographyUtils.DecryptApiKey(_apiKey);
            }
            set {

                if (string.IsNullOrEmpty(value)) {
                    _apiKey = null;
                    return;
                }

                _apiKey = CryptographyUtils.EncryptApiKey(value);
            }
        }

        public string Email { get; set; }
        public bool IsSysAdmin { get; set; }

        /// <summary>
        /// The initializer assigns through the ApiKey setter, so the key is transformed before it
        /// reaches the private field.
        /// </summary>
        private static CurrentUserModel Create(string customerId, string userId, string apiKey, string userEmail, bool isSysAdmin) {
            return new CurrentUserModel() {
                Id = userId,
                CustomerId = customerId,
                ApiKey = apiKey,
                Email = userEmail,
                IsSysAdmin = isSysAdmin
            };
        }

        public static CurrentUserModel Create(LoginRegisterModel loginRegisterModel) {
            return Create(loginRegisterModel.CustomerId, loginRegisterModel.UserId, loginRegisterModel.ApiKey, loginRegisterModel.UserEmail, loginRegisterModel.IsSysAdmin);
        }

        /// <summary>
        /// Prefers Id, falls back to CustomerId, and alerts and returns null when both are null or
        /// empty; SharedSettings.DumpAllSettings uses the result to name the user store.
        /// </summary>
        public string GetIdentifier() {
            if (!string.IsNullOrEmpty(Id))
                return Id;

            if (!string.IsNullOrEmpty(CustomerId))
                return CustomerId;

            MobileAlertManager.Alert("AppUserModel.GetUniqueId", "UniqueId not found");
            return null;
        }
    }
}
