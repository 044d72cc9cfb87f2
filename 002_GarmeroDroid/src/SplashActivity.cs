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
    [Activity(MainLauncher = true, NoHistory = true, Label = "Garmero", Icon = "@drawable/icon_garmero", Theme = "@style/MyTheme.NoWindowTranslucentStatus", ScreenOrientation = ScreenOrientation.Portrait)]
    public class SplashActivity : AppCompatActivity
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            InitializationManager.StartNextStep(this, InitializationStep.SPLASH_SCREEN);
        }
    }
}
