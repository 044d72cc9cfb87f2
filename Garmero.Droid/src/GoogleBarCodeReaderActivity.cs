/*
 * An activity locked to landscape that reads ITF barcodes with Google Mobile Vision and returns
 * the value to its caller as an activity result. If the detector is not operational, Google Play
 * Services is unavailable, or the camera fails to start, it instead returns USE_ZXING set to true
 * and closes. Start asks for camera permission through PermissionActivity and then launches the
 * activity for a result. The surface callbacks start and stop the CameraSource, and the detector
 * delivers its batches to ReceiveDetections. A Java timer re-requests focus on the camera surface
 * every 400 ms.
 */
using System;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Gms.Vision;
using Android.Gms.Vision.Barcodes;
using static Android.Gms.Vision.Detector;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using AndroidX.Fragment.App;
using Garmero.Core;
using Garmero.Core.Managers;
using Garmero.Droid.Managers;
using Garmero.Droid.Utils;
using TimerTask = Java.Util.TimerTask;

namespace Garmero.Droid
{
    [Activity(Theme = "@style/Theme.AppCompat.Light.DarkActionBar", ScreenOrientation = ScreenOrientation.Landscape)]
    public class GoogleBarCodeReaderActivity : FragmentActivity, ISurfaceHolderCallback, IProcessor
    {
        /// <summary>
        /// Set once a valid barcode has been returned, so later detection batches are ignored.
        /// </summary>
        private bool mBarcodeDetected;
        private View mReaderLine;
        private Java.Util.Timer mRepetingtime;
        private SurfaceView mSurfaceView;
        /// <summary>
        /// Request code passed to StartActivityForResult; the result extras are keyed by USE_ZXING
        /// or BARCODE_VALUE.
        /// </summary>
        public static readonly int REQUEST_CODE = 795;
        public static readonly string USE_ZXING = "use_zxing";
        public static readonly string BARCODE_VALUE = "barcode_value";
        private BarcodeDetector mBarcodeDetector;
        private CameraSource mCameraSource;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            SetContentView(Resource.Layout.fragment_qrcode_googleapi);
            ActionBar?.Hide();

            Window.AddFlags(WindowManagerFlags.KeepScreenOn);

            // The detector is restricted to the ITF format.
            mBarcodeDetector = new BarcodeDetector.Builder(this)
                .SetBarcodeFormats(BarcodeFormat.Itf)
                .Build();

            // The fallback runs before any camera, timer or view wiring, and return skips all of
            // that.
            if (!mBarcodeDetector.IsOperational || !AndroidUtils.IsGooglePlayServicesAvaiable())
            {
                UseZXing();
                return;
            }

            mSurfaceView = FindViewById<SurfaceView>(Resource.Id.surfaceViewGoogleApi);
            mReaderLine = FindViewById<View>(Resource.Id.viewLinhaLeitor);

            mRepetingtime = new Java.Util.Timer();
            // Fires at once and then every 400 ms. Toggling Focusable off and back on before
            // RequestFocus makes the surface view request focus again on each tick. This runs on
            // the UI thread because it changes view state.
            mRepetingtime.ScheduleAtFixedRate(new TimerTaskImpl(() => RunOnUiThread(() =>
            {
                mSurfaceView.Focusable = false;
                mSurfaceView.FocusableInTouchMode = false;
                mSurfaceView.Focusable = true;
                mSurfaceView.FocusableInTouchMode = true;
                mSurfaceView.RequestFocus();
            })), 0, 400);

            mCameraSource = new CameraSource.Builder(this, mBarcodeDetector)
                .SetAutoFocusEnabled(true)
                .SetFacing(CameraFacing.Back)
                .Build();

            // Registering the callback makes SurfaceCreated start the camera, and setting the
            // processor routes detections to ReceiveDetections.
            mSurfaceView.Holder.AddCallback(this);
            mBarcodeDetector.SetProcessor(this);

            var closeButton = FindViewById<ImageView>(Resource.Id.qrcodereader_iv_close);
            // A failure to set the icon is reported but does not stop setup; the click handler
            // below is still attached.
            try
            {
                closeButton.SetImageDrawable(DrawableUtils.GetDrawable(Resource.Drawable.ic_arrow_back_24dp, ColorUtils.WHITE));
            }
            catch (Java.Lang.Exception e)
            {
                MobileAlertManager.Alert(e, "GoogleBarCodeReaderActivity.OnCreate", "Falha ao setar icone de fechar da tela");
            }

            closeButton.Click += (sender, e) => { OnBackPressed(); };

            var interrogationImage = FindViewById<ImageView>(Resource.Id.qrcodereader_iv_interrogation);
            interrogationImage.Click += (sender, e) =>
            {
                var dialog = MaterialDialogManager.Create(this, Resource.Style.QRCodeDialogStyle);
                dialog.SetView(Resource.Layout.dialog_barcode_reader);
                var buttonYes = dialog.FindViewById<TextView>(Resource.Id.buttonSimNovamente);

                buttonYes.SetOnClickListener(new SafeOnClickListener(() =>
                {
                    // Dismisses the help dialog before opening the tutorial screen.
                    dialog.Dismiss();
                    FragmentViewActivity.Start(this, SideBarTabId.TUTORIAL_INSTANT_PAYMENT, -1);
                }));
            };
        }

        /// <summary>
        /// Skips empty batches and any batch after the first success. Items whose raw value fails
        /// IsBarCode are skipped, and a passing item sets the result under BARCODE_VALUE and closes
        /// the activity.
        /// </summary>
        public void ReceiveDetections(Detections detections)
        {
            if ((detections.DetectedItems.Size() == 0) || mBarcodeDetected) return;

            for (var i = 0; i < detections.DetectedItems.Size(); i++)
            {
                var barcode = ObjectUtils.Cast<Barcode>(detections.DetectedItems.ValueAt(i));

                if (!barcode.RawValue.IsBarCode()) continue;

                mBarcodeDetected = true;
                ActivityUtils.SetResult(this, Result.Ok, BundleUtils.Create(BARCODE_VALUE, barcode.RawValue));
                OnBackPressed();
            }
        }

        /// <summary>
        /// Left empty; the IProcessor interface requires this member.
        /// </summary>
        public void Release()
        {
        }

        public void SurfaceChanged(ISurfaceHolder holder, Format format, int width, int height)
        {
        }

        /// <summary>
        /// Binds the camera to the surface holder; if that throws, the error is reported and the
        /// ZXing fallback result is returned.
        /// </summary>
        public void SurfaceCreated(ISurfaceHolder holder)
        {
            try
            {
                mCameraSource.Start(mSurfaceView.Holder);
            }
            catch (Java.Lang.Exception e)
            {
                MobileAlertManager.Alert(e, "GoogleBarCodeReaderActivity.SurfaceCreated");
                UseZXing();
            }
        }

        /// <summary>
        /// Stops the camera when the surface goes away; SurfaceCreated starts it again if the
        /// surface is recreated.
        /// </summary>
        public void SurfaceDestroyed(ISurfaceHolder holder)
        {
            mCameraSource.Stop();
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();

            // Null-conditional because the fallback path in OnCreate returns before the timer is
            // created.
            mRepetingtime?.Cancel();
        }

        /// <summary>
        /// Posted to the UI thread because it is also reached from detection and fallback paths. It
        /// runs the base back handling, closes the activity, then requests portrait orientation.
        /// </summary>
        public override void OnBackPressed()
        {
            RunOnUiThread(() =>
            {
                base.OnBackPressed();
                this.CloseActivity();
                RequestedOrientation = ScreenOrientation.Portrait;
            });
        }

        /// <summary>
        /// Returns Ok with USE_ZXING set to true and closes the activity.
        /// </summary>
        private void UseZXing()
        {
            ActivityUtils.SetResult(this, Result.Ok, BundleUtils.Create(USE_ZXING, true));
            OnBackPressed();
        }

        /// <summary>
        /// The activity is launched with REQUEST_CODE from inside the permission callback.
        /// </summary>
        public static void Start(Activity activity)
        {
            PermissionActivity.Create(
                ActionPermission.SCAN_BOLETO,
                AppPermission.CAMERA,
                (hasPermission) =>
                {
                    var intent = new Intent(activity, typeof(GoogleBarCodeReaderActivity));
                    activity.StartActivityForResult(intent, REQUEST_CODE);
                }
            );
        }
    }
}
