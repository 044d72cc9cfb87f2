// Jobs J48 get help, J47 invite friends, J09 open a push notification, booted from the app's
// start as examples/Start does against the server stand-in.
using System.Linq;
using System.Text.Json.Nodes;
using System.Threading.Tasks;
using Android.Host;
using Android.Views;
using Android.Widget;
using Garmero.Droid;
using Xunit;

namespace Garmero.Tests
{
    /// <summary>
    /// Exercises the Help, Invite friends and push notification jobs by driving the booted app with
    /// text commands and asserting on the screen dumps, toasts, notifications and external intents
    /// they produce, and on what the server recorded. Each test starts from a fresh install and a
    /// seeded, logged-in user, and ends by asserting that the device collected no errors. The Open
    /// helper adds an account manager to the seeded account config before boot, then taps a drawer
    /// entry found by its label. The tests share the collection's AppFixture and server store,
    /// which is why every one begins with Install.
    /// </summary>
    [Collection("Core")]
    public class HelpJobTests
    {
        readonly AppFixture app;

        public HelpJobTests(AppFixture app)
        {
            this.app = app;
        }

        /// <summary>Logs in a new user whose account has its manager, boots and opens a drawer entry.</summary>
        async Task<string> Open(string entry)
        {
            app.Install();
            await app.LogIn(app.SeedUser());
            // Drops the last character of AccountConfig, which this relies on being its closing
            // brace, so the account manager lands inside the same config object; the three closing
            // braces close the manager, the config and the seed object.
            app.Seed("{\"api/v2/account/getAccountConfig\": " + AppFixture.AccountConfig.Remove(AppFixture.AccountConfig.Length - 1)
                + ", \"accountManager\": {\"name\": \"Rita\", \"email\": \"rita@example.com\", \"mobilePhone\": \"(47) 99999-0000\"}}}");
            app.Boot();
            app.Run("menu home");
            // Rows are looked up by their label text so the tap follows the drawer's actual order;
            // a missing label gives IndexOf -1, and that -1 is what gets sent.
            var rows = ((ViewGroup)Device.Find("nav_tab_list")).Children
                .Select(row => ((TextView)row.FindViewById(Resource.Id.texto)).Text).ToList();
            return app.Run("item nav_tab_list " + rows.IndexOf(entry));
        }

        [Fact]
        public async Task J48_HelpListsTheChannelsAndOpensChatAndFaq()
        {
            // The Help screen lists the account manager's email taken from the seeded config,
            // beside the messages channel.
            string screen = await Open("Ajuda");
            Assert.Contains("title TextView \"rita@example.com\"", screen);
            Assert.Contains("title TextView \"Mensagens\"", screen);

            // No e-mail app on the device; the chat opens in the Intercom stand-in, which shows nothing.
            Assert.Contains("toast: \"Você não possui um gerenciador de Email\"", app.Run("item listView 2"));
            // Opening the chat leaves NavigationActivity as the current screen.
            Assert.StartsWith("activity: NavigationActivity", app.Run("item listView 3"));

            // The drawer is opened again from NavigationActivity and its rows re-read before
            // reaching the FAQ entry.
            app.Run("menu home");
            var rows = ((ViewGroup)Device.Find("nav_tab_list")).Children
                .Select(row => ((TextView)row.FindViewById(Resource.Id.texto)).Text).ToList();
            screen = app.Run("item nav_tab_list " + rows.IndexOf("Dúvidas frequentes"));
            // The FAQ is a web view whose toolbar title is the drawer label.
            Assert.StartsWith("activity: WebViewActivity", screen);
            Assert.Contains("appBarLayout Toolbar title \"Dúvidas frequentes\"", screen);
            Assert.Empty(Device.TakeErrors());
        }

        [Fact]
        public async Task J47_InviteAFriendByEmailReachesTheServer()
        {
            await Open("Indique amigos");
            // With a friend already invited the screen lists them and invites more from the top button.
            app.Seed("{\"api/v3/referral/listAlreadyInvited\": [{\"object\": \"referral\", \"id\": \"21\", \"name\": \"Davi Rocha\", \"status\": \"PENDING\"}]}");
            // The list is seeded after Open, so the invite screen is reopened from the drawer to
            // load it.
            app.Run("menu home");
            var rows = ((ViewGroup)Device.Find("nav_tab_list")).Children.Select(row => ((TextView)row.FindViewById(Resource.Id.texto)).Text).ToList();
            Assert.Contains("InviteeName TextView \"Davi Rocha\"", app.Run("item nav_tab_list " + rows.IndexOf("Indique amigos")));
            Assert.StartsWith("activity: InviteFriendsActivity", app.Run("click BtnInviteTop"));
            // Option 0 of the invite choices is the manual form.
            Assert.StartsWith("activity: ManualInviteActivity", app.Run("item InviteOptionsList 0"));

            // Run executes the commands in order and returns the screen after the last one.
            string screen = app.Run("type Name Bia Souza", "type Email bia@example.com", "click BtnInvite");

            Assert.StartsWith("activity: InviteFriendsActivity", screen);
            // Reads the server store's entry for the invite call and takes its data array, so the
            // check is on what actually reached the server.
            var sent = (JsonArray)app.Server.Store.Get("api/v3/referral/inviteFriends", new JsonObject()).Item2["data"];
            Assert.Contains("bia@example.com", sent.ToJsonString());

            // "Contatos no app" lists the clients the server holds.
            app.Seed("{\"api/v3/referral/listCanBeInvited\": [{\"object\": \"referral\", \"id\": \"31\", \"name\": \"Fabio Cliente\", \"email\": \"fabio@example.com\", \"customerAccount\": {\"id\": \"501\"}}]}");
            // Option 2 is the in-app contacts list, filled from the list seeded just above.
            Assert.Contains("ItemName TextView \"Fabio Cliente\"", app.Run("item InviteOptionsList 2"));
            // All of them picked at once are invited, back on the invite options.
            Assert.Contains("toast: \"Convites enviados\"", app.Run("click SelectAllText", "click InviteBtn"));

            // "Mais" opens the system's share sheet with the invitation.
            app.Run("item InviteOptionsList 5");
            // The share option shows up only as an external chooser intent, the most recent one
            // the device recorded.
            Assert.Equal("android.intent.action.CHOOSER", Device.ExternalIntents.Last().Action);
            Assert.Empty(Device.TakeErrors());
        }

        [Fact]
        public async Task J09_APushShowsANotificationThatOpensItsScreen()
        {
            app.Install();
            await app.LogIn(app.SeedUser());
            app.Boot();

            // The push carries sender garmero; the next test shows a push without it produces no
            // notification.
            string screen = app.Run("push gcm.notification.sender=garmero google.message_id=m1 gcm.notification.title=Antecipe gcm.notification.body=Disponível "
                + "gcm.notification.color=#0030B9 gcm.notification.clickAction=OPEN action=RECEIVABLE_ANTICIPATION_AVAILABLE");
            Assert.Contains("notification: \"Antecipe\" \"Disponível\"", screen);

            // Tapping the notification routes by its action, RECEIVABLE_ANTICIPATION_AVAILABLE, to
            // the anticipations screen and removes the notification from the device.
            screen = app.Run("notification 0");
            Assert.Contains("appBarLayout Toolbar title \"Antecipações\"", screen);
            Assert.Empty(Device.Notifications);

            // The account manager asks for access: the dialog's "yes" authorizes it on the server.
            app.Seed("{\"api/v2/userImpersonationRequest\": [{\"id\": \"7\"}]}");
            // objectId 7 matches the seeded request id; the push and the tap on the new
            // notification run in a single call.
            app.Run("push gcm.notification.sender=garmero google.message_id=m2 gcm.notification.title=Acesso gcm.notification.color=#0030B9 "
                + "gcm.notification.clickAction=OPEN action=USER_IMPERSONATION_REQUEST objectId=7", "notification 0");
            // Screen gives the current screen without running a command.
            Assert.Contains("tv_title TextView \"Autorizar acesso\"", app.Screen);
            Assert.Contains("Acesso autorizado com sucesso", app.Run("click positive"));
            // The server store must now hold the authorize action for the request.
            Assert.Contains("\"actions\":[\"authorize\"]", app.Server.Store.Get("api/v2/userImpersonationRequest", new JsonObject()).Item2.ToJsonString());
            Assert.Empty(Device.TakeErrors());
        }

        [Fact]
        public async Task J09_APushFromAnotherSenderOrDeliveredTwiceShowsNothingMore()
        {
            app.Install();
            await app.LogIn(app.SeedUser());
            app.Boot();
            // The base push has no sender field, so showing nothing is expected.
            const string push = "push google.message_id=r1 gcm.notification.title=Oi gcm.notification.color=#0030B9 action=PAYMENT_CREATED";

            app.Run(push);
            Assert.Empty(Device.Notifications);
            // With a sender, the same message id delivered twice must give only one notification.
            app.Run(push + " gcm.notification.sender=garmero", push + " gcm.notification.sender=garmero");
            Assert.Single(Device.Notifications);
            Assert.Empty(Device.TakeErrors());
        }

        [Fact]
        public async Task J47_AnInviteWithoutContactOrWithABadEmailIsNotSent()
        {
            await Open("Indique amigos");
            // The bottom button also leads to the invite options, and a name alone is typed.
            app.Run("click BtnInviteBottom", "item InviteOptionsList 0", "type Name Bia");

            Assert.Contains("toast: \"Informe ao menos um meio de contato\"", app.Run("click BtnInvite"));
            // A malformed email keeps the form open and raises a check-email toast.
            Assert.StartsWith("activity: ManualInviteActivity", app.Run("type Email bia@", "click BtnInvite"));
            Assert.Contains("toast: \"Verifique E-mail\"", app.Screen);
            // A phone beside the bad email doesn't let it through.
            Assert.StartsWith("activity: ManualInviteActivity", app.Run("type Phone 11987654321", "click BtnInvite"));
            // Nothing with the typed name may reach the server's invite entry after these refused
            // attempts.
            Assert.DoesNotContain("Bia", app.Server.Store.Get("api/v3/referral/inviteFriends", new JsonObject()).Item2.ToJsonString());
            Assert.Empty(Device.TakeErrors());
        }
    }
}
