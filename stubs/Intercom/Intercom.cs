// Stands in for the Intercom SDK's client (Binding.Intercom.Android.Intercom). Plain: nothing is
// sent, the messenger shows nothing, and there are no unread conversations.
using Android.App;
using Binding.Intercom.Android.Identity;

namespace Binding.Intercom.Android
{
    public class Intercom : Java.Lang.Object
    {
        private static readonly Intercom client = new Intercom();

        private Intercom()
        {
        }

        public static Intercom Client() => client;

        public static void Initialize(Application application, string apiKey, string appId)
        {
        }

        public int UnreadConversationCount => 0;

        public void RegisterIdentifiedUser(Registration userRegistration)
        {
        }

        public void RegisterUnidentifiedUser()
        {
        }

        public void DisplayMessenger()
        {
        }

        public void Logout()
        {
        }
    }
}
