/*
 * Hosts TokenAppCodeFragment in an activity that slides in from the left and closes to the right.
 * Start launches it. Both the home button and back close it the same way, and back skips the base
 * handling.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Garmero.Droid.Views.AccountConfiguration.CriticalAction.TokenApp.Fragments;

namespace Garmero.Droid.Views.AccountConfiguration.CriticalAction.TokenApp.Activities
{
    [Activity]
    public class TokenAppCodeActivity : BaseCompatActivity
    {
        protected override int LayoutResource => Resource.Layout.activity_token_app_code;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            this.OpenFromTheLeft();
            SetTitle(Resource.String.token_app_code_title);

            // Only on first creation: on recreation the fragment manager restores the existing
            // fragment, and adding another would stack a second copy.
            if (savedInstanceState == null)
                SupportFragmentManager.BeginTransaction()
                    .Add(Resource.Id.fragmentFrame, new TokenAppCodeFragment())
                    .CommitNowAllowingStateLoss();
        }

        public override void OnHomeButtonClick()
        {
            this.CloseActivityToRight();
        }

        public override void OnBackPressed()
        {
            this.CloseActivityToRight();
        }

        public static void Start(Activity activity)
        {
            activity.StartActivity(typeof(TokenAppCodeActivity));
        }
    }
}
