/*
 * Holds one notification picked in the payment wizard and turns it into a Newtonsoft JObject whose
 * keys are the camel-case forms of its six properties.
 */
using Newtonsoft.Json.Linq;

namespace Garmero.Core
{
    /// <summary>
    /// One notification chosen in the payment wizard.
    /// </summary>
    public class WizardNotification
    {
        public string Event { get; set; }
        public string Type { get; set; }
        public string Receiver { get; set; }
        public string Schedule { get; set; }
        public bool Disabled { get; set; }
        public int? Offset { get; set; }

        public JObject ToJsonObject()
        {
            return new JObject
            {
                ["event"] = Event,
                ["type"] = Type,
                ["receiver"] = Receiver,
                ["schedule"] = Schedule,
                ["disabled"] = Disabled,
                ["offset"] = Offset
            };
        }
    }
}
