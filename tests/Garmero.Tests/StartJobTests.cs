// Jobs from the app's start (J01 first screen, J02 log-in, J06 navigation, J07 home), booted as
// examples/Start does against the server stand-in.
using System.Linq;
using System.Threading.Tasks;
using Android.Graphics.Drawables;
using Android.Host;
using Android.Views;
using Android.Widget;
using Garmero.Droid;
using Xunit;

namespace Garmero.Tests
{
    /// <summary>
    /// Tests the start flows: which screen a fresh or logged-in install boots to, email and
    /// password login with its validation, drawer navigation and logout, and the home values. Each
    /// test starts with Install, so it gets fresh app state on the shared collection fixture. All
    /// but the failed-login test end by asserting that the device recorded no errors.
    /// </summary>
    [Collection("Core")]
    public class StartJobTests
    {
        readonly AppFixture app;

        public StartJobTests(AppFixture app)
        {
            this.app = app;
        }

        [Fact]
        public async Task J01_StartOpensOnboardingThenLoginThenNavigation()
        {
            app.Install();
            // A fresh install opens onboarding, back leads to login, and a second boot goes
            // straight to login.
            Assert.StartsWith("activity: ExternalOnboardingHostActivity", app.Boot());
            Assert.StartsWith("activity: LoginActivity", app.Run("back"));
            Assert.StartsWith("activity: LoginActivity", app.Boot());

            await app.LogIn(app.SeedUser());
            // Once a user is logged in, boot goes straight to navigation.
            Assert.StartsWith("activity: NavigationActivity", app.Boot());
            Assert.Empty(Device.TakeErrors());
        }

        [Fact]
        public void J02_LogInWithEmailAndPassword()
        {
            app.Install();
            string email = app.SeedUser();
            app.Boot();
            app.Run("back");

            // Logs in through the form with the seeded user's email and the fixture's shared
            // password.
            string screen = app.Run("type emailText " + email, "type passwordText " + AppFixture.Password, "click btnLogin");

            Assert.StartsWith("activity: NavigationActivity", screen);
            // The drawer header shows the logged-in email.
            Assert.Contains(email, app.Run("menu home"));
            Assert.Empty(Device.TakeErrors());
        }

        [Fact]
        public void J02_EmptyPasswordIsRefusedAndWrongPasswordStaysOnLogin()
        {
            app.Install();
            string email = app.SeedUser();
            app.Boot();
            app.Run("back");

            app.Run("type emailText " + email, "click btnLogin");
            // An empty password is refused locally: no dialog opens, and the password field gets
            // the warning stroke colour.
            Assert.Empty(Device.Dialogs);
            Assert.Equal(ColorUtils.WARNING, ((GradientDrawable)Device.Find("passwordText").Background).StrokeColor);

            string screen = app.Run("type passwordText errada", "click btnLogin");
            // A wrong password keeps the login screen, shows the login error dialog and marks the
            // email field.
            Assert.StartsWith("activity: LoginActivity", screen);
            Assert.Contains("tv_title TextView \"Erro no login\"", screen);
            Assert.Equal(ColorUtils.WARNING, ((GradientDrawable)Device.Find("emailText").Background).StrokeColor);
        }

        [Fact]
        public async Task J06_DrawerOpensASectionAndLogsOut()
        {
            app.Install();
            await app.LogIn(app.SeedUser());
            app.Boot();

            string drawer = app.Run("menu home");
            Assert.Contains("\"Clientes\"", drawer);
            Assert.Contains("\"Meu dinheiro\"", drawer);
            var rows = ((ViewGroup)Device.Find("nav_tab_list")).Children
                .Select(row => ((TextView)row.FindViewById(Resource.Id.texto)).Text).ToList();

            // Sections are reached by their label's index, as with the other drawer rows.
            string screen = app.Run("item nav_tab_list " + rows.IndexOf("Clientes"));
            Assert.Contains("appBarLayout Toolbar title \"Clientes\"", screen);
            Assert.Contains("listViewCustomersText", screen);

            app.Run("menu home", "item nav_tab_list " + rows.IndexOf("Sair"));
            // Logging out asks for confirmation; the positive answer returns to login.
            Assert.StartsWith("activity: LoginActivity", app.Run("click positive"));
            Assert.Empty(Device.TakeErrors());
        }

        [Fact]
        public async Task J07_HomeShowsTheBalanceAndTotalsTheServerHolds()
        {
            app.Install();
            await app.LogIn(app.SeedUser());
            app.Seed("{\"api/v2/home\": {\"accountBalance\": 1234.56, \"registerStatus\": " + AppFixture.RegisterStatus + ", \"dashboardStatistics\": "
                + "{\"overdueCustomers\": 2, \"overduePayments\": 3, \"overduePaymentsValue\": 450.5, \"payingCustomers\": 4, \"receivedPayments\": 5, \"receivedPaymentsValue\": 980}}}");

            string screen = app.Boot();

            // Values use Brazilian formatting: 1234.56 becomes "R$ 1.234,56", 450.5 becomes
            // "450,50" and 980 becomes "980,00", while the count of 5 stays "5".
            Assert.Contains("account_balance TextView \"R$ 1.234,56\"", screen);
            Assert.Contains("value TextView \"450,50\"", screen);
            Assert.Contains("value TextView \"980,00\"", screen);
            Assert.Contains("payments TextView \"5\"", screen);
            Assert.Empty(Device.TakeErrors());
        }
    }
}
