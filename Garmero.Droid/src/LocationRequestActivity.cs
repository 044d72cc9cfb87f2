/*
 * Shows a screen over a blurred screenshot of the previous view and keeps it open until device
 * location is on, then finishes with Result.Ok for the caller's REQUEST_CODE. The button, the
 * back-button dialog, the settings return in OnActivityResult, the OnLocationRequestResult
 * callback and the ProvidersListener can each end the screen through FinishWithResultOk. The
 * listener is created in OnCreate and stopped in OnDestroy.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Provider;
using Android.Views;
using Android.Widget;
using Garmero.Core.Managers;

namespace Garmero.Droid
{
    [Activity(Theme = "@style/MyTheme.NoWindowTranslucentStatus", LaunchMode = Android.Content.PM.LaunchMode.SingleInstance)]
    public class LocationRequestActivity : BaseCompatActivity
    {
        /// <summary>
        /// Request code used by Start; the caller matches it in its own OnActivityResult to read
        /// the Ok result set by FinishWithResultOk.
        /// </summary>
        public const int REQUEST_CODE = 844;

        private ProvidersListener mProviderListener;

        protected override int LayoutResource => Resource.Layout.activity_location_request;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            // Read before base.OnCreate runs, so the view comes from whatever CurrentActivity
            // returned before this activity's own base setup; it is screenshotted for the blurred
            // background.
            var lastView = CurrentActivity?.View;
            base.OnCreate(savedInstanceState);

            OverridePendingTransition(
                Resource.Animation.anim_fade_in,
                Resource.Animation.anim_stationary);

            SetBlurredImage(lastView);

            mProviderListener = new ProvidersListener();
            // FinishWithResultOk is handed to the listener as its first callback, so the listener
            // can close this screen; it is stopped in OnDestroy.
            mProviderListener.Start(FinishWithResultOk, null);

            FindViewById<GarmeroButton>(Resource.Id.requestLocationRequestButton)
                .OnClick = RequestGps;
        }

        private void RequestGps()
        {
            // With Google Play Services the in-app location settings request is shown, and its
            // outcome comes back through OnLocationRequestResult. Otherwise the system location
            // settings screen opens under request code 888, which OnActivityResult checks.
            if (AndroidUtils.IsGooglePlayServicesAvaiable())
            {
                LocationUtils.DisplayRequestLocationSettings(this);
            }
            else
            {
                StartActivityForResult(new Intent(Settings.ActionLocationSourceSettings), 888);
            }
        }

        private void SetBlurredImage(View lastView)
        {
            var blurredImage = FindViewById<ImageView>(Resource.Id.blurredLastViewRequestLocationImage);    
            var blurParent = blurredImage.GetParentView();
            // Deferred with Post so the parent's Width and Height are read after layout instead of
            // during OnCreate. A failed screenshot or blur is reported and leaves the image empty,
            // and the screen still works.
            blurParent.Post(() =>
            {
                blurredImage.LayoutParameters = new FrameLayout.LayoutParams(blurParent.Width, blurParent.Height);

                try
                {
                    blurredImage.SetImageBitmap(BitmapUtils.Blur(this, BitmapUtils.GetScreenshot(lastView), 15));
                }
                catch(System.Exception e)
                {
                    MobileAlertManager.Alert(e, nameof(LocationRequestActivity) + ".BlurParent.Post");
                }
            });
        }

        public override void OnLocationRequestResult(bool success)
        {
            base.OnLocationRequestResult(success);

            if (success)
            {
                FinishWithResultOk();
            }
        }

        protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);

            if (requestCode == 888 && resultCode == Result.Ok)
            {
                // Location is checked again here, so Ok from the settings screen alone does not
                // finish the activity.
                if (LocationUtils.IsLocationEnabled())
                {
                    FinishWithResultOk();
                }
            }
        }
        
        private void FinishWithResultOk()
        {
            // The result is set before Finish so the caller receives Result.Ok.
            SetResult(Result.Ok);
            Finish();
            this.OverridePendingTransition(
                Resource.Animation.anim_fade_in,
                Resource.Animation.anim_stationary);
        }

        public override void OnBackPressed()
        {
            // Base is not called, so Back alone never finishes the activity. Only the negative
            // button finishes it, without setting a result.
            var dialog = MaterialDialogManager.Create(this, Resource.String.warning, "A localização do dispositivo é necessária para finalizar a transação. Deseja habilita-la?");
            dialog.SetPositiveButton(Resource.String.next, (sender, args) => RequestGps());
            dialog.SetNegativeButton(Resource.String.cancel, (sender, args) =>
            {
                Finish();
                OverridePendingTransition(
                    Resource.Animation.anim_fade_in,
                    Resource.Animation.anim_stationary);
            });
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            mProviderListener?.Stop();
        }

        public static void Start(Activity activity)
        {
            var intent = new Intent(activity, typeof(LocationRequestActivity));
            activity.StartActivityForResult(intent, REQUEST_CODE);
        }
    }
}
