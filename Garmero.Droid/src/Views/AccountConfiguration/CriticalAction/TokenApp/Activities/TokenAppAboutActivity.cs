/*
 * Shows the token app about layout in its own activity. Start launches it from another activity. A
 * back press closes it through CloseActivity before the base back handling runs.
 */
using Android.App;
using Android.Content;
using Garmero.Droid.Views.AccountConfiguration.CriticalAction.TokenApp.Fragments;

namespace Garmero.Droid.Views.AccountConfiguration.CriticalAction.TokenApp.Activities
{
    [Activity]
    public class TokenAppAboutActivity : BaseCompatActivity
    {
        protected override int LayoutResource => Resource.Layout.activity_token_app_about;

        public override void OnBackPressed()
        {
            this.CloseActivity();

            base.OnBackPressed();
        }

        public static void Start(Activity activity)
        {
            activity.StartActivity(typeof(TokenAppAboutActivity));
        }
    }
}
