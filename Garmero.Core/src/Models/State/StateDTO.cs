/*
 * Holds a state's Name and Uf. FullName joins them with a dash and is not serialized.
 */
using Newtonsoft.Json;

namespace Garmero.Core.Models.State
{
    public class StateDTO
    {
        public string Name { get; set; }

        public string Uf { get; set; }

        [JsonIgnore]
        public string FullName => Name + " - " + Uf;
    }
}
