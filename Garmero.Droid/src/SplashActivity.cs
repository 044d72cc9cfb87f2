using Android.App;
using Android.Content.PM;
using Android.OS;
using AndroidX.AppCompat.App;

namespace Garmero.Droid
{
    /// <summary>
    /// The app's launcher. It shows no screen of its own: it hands over at once to the
    /// initialization steps, which open onboarding, log-in, reauthentication or the home screen.
    /// </summary>
    // A tap on a push notification while the app is in the background comes here through the
    // push's click action (CheckNavigationActivityService), with the push data as extras.
    [IntentFilter(new[] { "OPEN" }, Categories = new[] { Android.Content.Intent.CategoryDefault })]
    [Activity(MainLauncher = true, NoHistory = true, Label = "Garmero", Icon = "@drawable/icon_garmero", Theme = "@style/MyTheme.NoWindowTranslucentStatus", ScreenOrientation = ScreenOrientation.Portrait)]
    public class SplashActivity : AppCompatActivity
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            InitializationManager.StartNextStep(this, InitializationStep.SPLASH_SCREEN, Intent.Extras);
        }
    }
}
