using Android.App;
using Android.Content;
using Android.OS;

namespace Garmero.Droid
{
    /// <summary>
    /// Shown when location is on but the device position could not be found for a card
    /// transaction. "Try again" closes with OK so the caller runs the transaction again; back or
    /// cancel closes without it.
    /// </summary>
    [Activity(Theme = "@style/MyTheme.NoWindowTranslucentStatus")]
    public class LocationNotFoundActivity : BaseCompatActivity
    {
        public const int REQUEST_CODE = 846;

        protected override int LayoutResource => Resource.Layout.location_not_found_activity;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            OverridePendingTransition(
                Resource.Animation.anim_fade_in,
                Resource.Animation.anim_stationary);

            FindViewById<GarmeroButton>(Resource.Id.location_not_found_try_again_button).OnClick = () =>
            {
                SetResult(Result.Ok);
                Close();
            };

            FindViewById<GarmeroButton>(Resource.Id.location_not_found_cancel_button).OnClick = OnBackPressed;
        }

        public override void OnBackPressed()
        {
            SetResult(Result.Canceled);
            Close();
        }

        private void Close()
        {
            Finish();
            OverridePendingTransition(
                Resource.Animation.anim_fade_in,
                Resource.Animation.anim_stationary);
        }

        public static void Start(BaseCompatActivity activity)
        {
            var intent = new Intent(activity, typeof(LocationNotFoundActivity));
            activity.StartActivityForResult(intent, REQUEST_CODE);
        }
    }
}
