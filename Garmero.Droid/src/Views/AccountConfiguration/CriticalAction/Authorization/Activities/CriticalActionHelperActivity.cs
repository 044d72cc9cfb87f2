/*
 * Shows an explanatory screen about critical actions that slides up from the bottom. The first
 * time it is shown, which depends on a shared setting that is cleared at once, its button opens
 * the critical action screen. On every later visit the same button only closes the helper. A link
 * sends the user to the informations tab of the main navigation and closes both this helper and
 * the critical action screen.
 */
using Android.Content;
using Android.OS;
using Android.Content.PM;
using Android.Views;
using Android.Widget;
using Garmero.Droid.Utils;

namespace Garmero.Droid.Views.AccountConfiguration.CriticalAction.Authorization.Activities
{
    [Android.App.Activity(ScreenOrientation = ScreenOrientation.Unspecified, WindowSoftInputMode = SoftInput.AdjustResize, Theme = "@style/MyTheme.NoWindowTranslucentStatus")]
    public class CriticalActionHelperActivity : BaseCompatActivity
    {
        protected override int LayoutResource => Resource.Layout.activity_critical_action_helper;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            OverridePendingTransition(Resource.Animation.go_to_down, Resource.Animation.stay);

            Button participateButton = FindViewById<Button>(Resource.Id.about_critical_action_participate_button);

            // Switches the main navigation to informations before closing, so the user lands on
            // that tab once both activities are gone.
            FindViewById<TextView>(Resource.Id.about_critical_action_not_know_label).Click += (sender, e) =>
            {
                GarmeroAndroid.NavigationActivityInstance.ChangeFragment(Core.SideBarTabId.INFORMATIONS);
                CloseActivity<CriticalActionActivity>();
                ActivityUtils.CloseActivity(this);
            };

            if (Core.UserSharedSettings.CanShowCriticalActionHelper)
            {
                participateButton.Text = GetString(Resource.String.about_critical_action_participate_label);
                // The flag is cleared when the screen opens, not when the button is tapped, so
                // even dismissing this first view switches later visits to the OK variant.
                Core.UserSharedSettings.CanShowCriticalActionHelper = false;
                participateButton.Click += (sender, e) =>
                {
                    StartActivityForResult(new Intent(this, typeof(CriticalActionActivity)), 0);
                };

                return;
            }

            participateButton.Text = GetString(Resource.String.my_account_critical_action_ok);
            participateButton.Click += (sender, e) =>
            {
                ActivityUtils.CloseActivity(this);
            };
        }

        public override void OnBackPressed()
        {
            ActivityUtils.CloseActivity(this);
            base.OnBackPressed();
        }

        /// <summary>
        /// A required update closes the helper after passing the update flag on to the screens
        /// below it.
        /// </summary>
        public override void OnNecessaryUpdate()
        {
            base.OnNecessaryUpdate();
            SetNecessaryUpdate();
            OnBackPressed();
        }

        public static void Start(Android.App.Activity activity)
        {
            // Started without a request code, so no result comes back to the caller.
            activity.StartActivity(typeof(CriticalActionHelperActivity));
        }
    }
}
