/*
 * Carries an object id serialized as "id", with a group id and a token; subclasses such as
 * PixRefundRequest inherit these fields and constructors.
 */
using Newtonsoft.Json;

namespace Garmero.Core.Models.CriticalAction.Authorization
{
    public class SynchronousCriticalAction
    {
        [JsonProperty("id")]
        public string ObjectId { get; set; }
        public string GroupId { get; set; }
        public string Token { get; set; }

        public SynchronousCriticalAction() { }
        public SynchronousCriticalAction(string objectId)
        {
            this.ObjectId = objectId;
        }
    }
}
