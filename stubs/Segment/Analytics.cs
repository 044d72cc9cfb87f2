// Stands in for the Segment analytics client (namespace Segment): it keeps the client it was
// initialised with, and nothing is ever sent.
using System.Collections.Generic;
using Segment.Model;

namespace Segment
{
    public static class Analytics
    {
        public static Client Client { get; private set; }

        public static void Initialize(string writeKey)
        {
            Client = new Client(writeKey);
        }
    }

    public class Client
    {
        public Client(string writeKey)
        {
            WriteKey = writeKey;
        }

        public string WriteKey { get; }

        public void Identify(string userId, IDictionary<string, object> traits, Options options)
        {
        }

        public void Track(string userId, string eventName, IDictionary<string, object> properties, Options options)
        {
        }

        public void Alias(string previousId, string userId, Options options)
        {
        }
    }
}
