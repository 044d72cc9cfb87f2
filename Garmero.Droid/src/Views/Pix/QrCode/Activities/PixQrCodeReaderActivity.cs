/*
 * Reads a Pix QR code with the camera and opens the payment summary for it. A Google Vision
 * detector limited to QR codes gets frames from a CameraSource that draws onto the SurfaceView.
 * Its detections pass through ReceiveDetections, ProcessBarcode and OnResult to OnBarCodeDetected,
 * which looks the code up and starts PixSummaryActivity. ZXing's scanner reads the code instead
 * when the detector or Play Services are unavailable, or when the camera fails to start, and its
 * result enters the same OnResult. The mQrCodeDetected flag, shared by both paths, lets only one
 * code be handled at a time.
 */
using System;
using Android.App;
using Android.Content;
using Android.Gms.Vision;
using Android.Gms.Vision.Barcodes;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Garmero.Core;
using Garmero.Core.Managers;
using Garmero.Core.Models.Pix.QrCode;
using Garmero.Core.Services;
using Garmero.Droid.Views.LayoutParams;
using Garmero.Droid.Views.Pix.QrCode.Activities.Pay;
using ZXing;
using ZXing.Mobile;

namespace Garmero.Droid.Views.Pix.QrCode.Activities
{
    [Activity(Theme = "@style/MyTheme.NoWindowTranslucentStatus")]
    public class PixQrCodeReaderActivity : BaseCompatActivity, ISurfaceHolderCallback, Detector.IProcessor
    {
        public const int REQUEST_CODE = 4331;

        protected override int LayoutResource => Resource.Layout.PixQrCodeReaderActivity;

        SurfaceView mSurfaceView;
        BarcodeDetector mBarcodeDetector;
        CameraSource mCameraSource;

        /// <summary>
        /// Set when a valid code is accepted, and cleared five seconds after the lookup finishes
        /// and on each resume, so repeated frames of one code don't start several lookups.
        /// </summary>
        private bool mQrCodeDetected;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            ActivityUtils.OpenFromTheLeft(this);

            SetToolbarTitle(Resource.String.pagar_com_pix);

            Window.AddFlags(WindowManagerFlags.KeepScreenOn);

            mBarcodeDetector = new BarcodeDetector.Builder(this)
                    .SetBarcodeFormats(Android.Gms.Vision.Barcodes.BarcodeFormat.QrCode)
                    .Build();

            // Returning here leaves mSurfaceView and mCameraSource null. ResumeScan's null check
            // on the camera source is what keeps OnResume from touching them afterwards.
            if (!mBarcodeDetector.IsOperational || !AndroidUtils.IsGooglePlayServicesAvaiable())
            {
                OpenZxingFallback();
                return;
            }

            mSurfaceView = FindViewById<SurfaceView>(Resource.Id.surfaceView);

            mCameraSource = new CameraSource.Builder(this, mBarcodeDetector)
                  .SetAutoFocusEnabled(true)
                  .SetFacing(CameraFacing.Back)
                  .Build();

            // The camera starts only once the surface exists, in SurfaceCreated, and detections
            // reach ReceiveDetections only because this activity is set as the detector's
            // processor.
            mSurfaceView.Holder.AddCallback(this);
            mBarcodeDetector.SetProcessor(this);

            AfterPosted += () =>
            {
                var overlayText = FindViewById<TextView>(Resource.Id.overlayText);

                // Sizes scale with the preview height: a 1000 px surface gives the text an 86 px
                // top margin and 100 px of padding on each side.
                overlayText.SetMarginTopInPx((int)(mSurfaceView.Height * 0.086));

                var overlayTextSideMargin = (int)(mSurfaceView.Height * 0.10);
                overlayText.SetPadding(overlayTextSideMargin, 0, overlayTextSideMargin, 0);
            };
        }

        void OnBarCodeDetected(string rawValue)
        {
            // Runs the lookup on the main thread so it can start an activity. If the lookup
            // returns null no screen opens, but the flag is still reset below.
            GarmeroMainThread.InvokeOnMainThreadAsync(async () =>
            {
                var pixDecodedQrCodeDTO = await PixHelper.FindQrCode(this, rawValue);
                if (pixDecodedQrCodeDTO != null)
                {
                    PixSummaryActivity.Start(this, rawValue, pixDecodedQrCodeDTO);
                }

                ActionUtils.RunAfter(() =>
                {
                    mQrCodeDetected = false;
                }, TimeSpan.FromSeconds(5));
            });
        }

        public void Release()
        {

        }

        public void SurfaceChanged(ISurfaceHolder holder, [GeneratedEnum] Format format, int width, int height)
        {

        }

        public void SurfaceCreated(ISurfaceHolder holder)
        {
            try
            {
                // Stop comes before Start so that a source already started by ResumeScan is
                // restarted on this holder. If either call throws a Java exception, the error is
                // reported and ZXing takes over.
                mCameraSource.Stop();
                mCameraSource.Start(mSurfaceView.Holder);
            }
            catch (Java.Lang.Exception ex)
            {
                MobileAlertManager.Alert(ex, "QrCodeReaderActivity.SurfaceCreated");
                OpenZxingFallback();
            }
        }

        public void SurfaceDestroyed(ISurfaceHolder holder)
        {
            mCameraSource.Stop();
        }

        protected override void OnResume()
        {
            base.OnResume();
            ResumeScan();
        }

        void ResumeScan()
        {
            // Skips the start while the surface is still being created and leaves it to
            // SurfaceCreated. With no camera source, as after the ZXing fallback, only the flag is
            // cleared.
            if (mCameraSource != null && mSurfaceView.Holder != null && !mSurfaceView.Holder.IsCreating)
            {
                mCameraSource.Start(mSurfaceView.Holder);
            }

            mQrCodeDetected = false;
        }

        public override void OnHomeButtonClick()
        {
            base.OnHomeButtonClick();
            OnBackPressed();
        }

        public override void OnBackPressed()
        {
            base.OnBackPressed();
            ActivityUtils.CloseActivityToRight(this);
        }

        public static void Start(Activity activity)
        {
            // The reader is launched for result with REQUEST_CODE from the callback given to
            // PermissionActivity for the camera permission.
            PermissionActivity.Create(ActionPermission.SCAN_QR_CODE, AppPermission.CAMERA, _ =>
            {
                var intent = new Intent(activity, typeof(PixQrCodeReaderActivity));
                activity.StartActivityForResult(intent, REQUEST_CODE);
            });
        }

        public void ReceiveDetections(Detector.Detections detections)
        {
            var deletions = detections.GetDetectedItems();
            if (deletions.Size() > 0)
            {
                var result = deletions.ValueAt(0).JavaCast<Barcode>();

                ProcessBarcode(result);
            }
        }

        /// <summary>
        /// Without the Play Services reader the ZXing scanner reads the code; a cancelled scan
        /// closes this screen.
        /// </summary>
        private async void OpenZxingFallback()
        {
            MobileBarcodeScanner.Initialize(Application);

            var result = await new MobileBarcodeScanner().Scan();

            if (result != null)
                OnResult(result);
            else
                Finish();
        }

        void ProcessBarcode(Barcode barcode) => OnResult(barcode.ToZXingResult());

        void OnResult(ZXing.Result result)
        {
            // Three gates: the text must pass PixService's Pix check, no other code may be in
            // progress, and no PixSummaryActivity may already be open.
            if (PixService.IsValidQrCode(result.Text) && !mQrCodeDetected && !IsActivityOpened<PixSummaryActivity>())
            {
                mQrCodeDetected = true;

                OnBarCodeDetected(result.Text);
            }
        }
    }
}
