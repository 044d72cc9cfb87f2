// Stands in for the Segment analytics client's models (namespace Segment.Model): a property bag and
// the per-call options; they only hold what they are given.
using System.Collections.Generic;

namespace Segment.Model
{
    public class Dict : Dictionary<string, object>
    {
        public new Dict Add(string key, object value)
        {
            base.Add(key, value);
            return this;
        }
    }

    public class Options
    {
        public string AnonymousId { get; private set; }

        public Options SetAnonymousId(string anonymousId)
        {
            AnonymousId = anonymousId;
            return this;
        }
    }
}
