/*
 * Opens a notification's target after the user taps it, but only if the tap belongs to the account
 * that is logged in now. If the app is in the foreground with a NavigationActivity open, it hands
 * the intent to that activity in-process. Otherwise it launches the activity named by the click
 * action inside this package and carries over all the original extras. The service stops itself
 * after each start command and asks not to be restarted.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Garmero.Core;

namespace Garmero.Droid
{
    [Service]
    public class CheckNavigationActivityService : Service
    {
        IBinder binder;

        public override StartCommandResult OnStartCommand(Intent intent, StartCommandFlags flags, int startId)
        {
            // These extras are written by FirebaseNotificationReceiver when it builds the
            // notification's content intent; notificationId falls back to 0 if absent.
            string user = intent.GetStringExtra("userKey");
            string clickAction = intent.GetStringExtra("clickAction");
            int notificationId = intent.GetIntExtra("notificationId", 0);

            // A tap on a notification issued for another account, or made after logout, is dropped
            // without opening anything.
            if (SharedCurrentUser.Logged && user == SharedCurrentUser.ApiKey)
            {
                NavigationActivity activity = BaseCompatActivity.GetOpenedActivity<NavigationActivity>();

                // Both conditions must hold for in-process routing; a foreground app without an
                // open NavigationActivity still takes the launch path.
                if (BaseCompatActivity.IsAppOnForeground() && activity.IsNotNull())
                {
                    FirebaseUtils.CheckIntent(intent, activity);
                }
                else
                {
                    Intent newIntent = new Intent(clickAction);
                    // SetPackage limits the implicit click-action intent to this app's own
                    // components.
                    newIntent.SetPackage(PackageName);
                    newIntent.PutExtras(intent.Extras);
                    // The notification id is the request code, so pending intents for different
                    // notifications are kept apart; Send fires this one-shot intent at once.
                    PendingIntent.GetActivity(GarmeroAndroid.Context, notificationId, newIntent, PendingIntentFlags.OneShot | PendingIntentFlags.Immutable).Send();
                }
            }

            // Reached on every path, including the ignored wrong-user case.
            StopSelf();

            return StartCommandResult.NotSticky;
        }

        public override IBinder OnBind(Intent intent)
        {
            // Each bind creates a new binder and overwrites the field.
            binder = new CheckNavigationActivityServiceBinder(this);
            return binder;
        }
    }

    public class CheckNavigationActivityServiceBinder : Binder
    {
        readonly CheckNavigationActivityService service;

        public CheckNavigationActivityServiceBinder(CheckNavigationActivityService service)
        {
            this.service = service;
        }

        public CheckNavigationActivityService GetSelectActivityService()
        {
            return service;
        }
    }
}
