/*
 * Runs a Camera2 still-photo flow on a texture view, with a JPEG ImageReader receiving the
 * pictures. OpenCamera chooses a camera and sizes, then opens the device under
 * mCameraOpenCloseLock. CreateCameraPreviewSession builds a session that feeds both the texture
 * surface and the reader. TakePreview starts autofocus and records a preview model whose id goes
 * to CaptureCallback, and RunPrecaptureSequence and CaptureStillPicture take such an id back.
 * ConfirmPicture or CancelPreview ends a shot, UnlockFocus resumes the repeating PreviewRequest,
 * and a touch on the view starts a tap-to-focus pass that shares mPreviewBuilder and the session.
 */
using Android.Content;
using Android.Graphics;
using Android.Hardware.Camera2;
using Android.Hardware.Camera2.Params;
using Android.Media;
using Android.Views;
using Garmero.Core;
using Garmero.Core.Managers;
using Java.Lang;
using Java.Util.Concurrent;
using System;
using System.Collections.Generic;
using System.Linq;
using Garmero.Droid.Utils.Phone;
using CameraError = Android.Hardware.Camera2.CameraError;
using Exception = System.Exception;
using Math = Java.Lang.Math;
using Object = Java.Lang.Object;

namespace Garmero.Droid
{
    public class GarmeroPictureCamera : BaseGarmeroCamera, IGarmeroPictureCamera, View.IOnTouchListener
    {
        /// <summary>
        /// Receives JPEG images from mImageReader; it is built with the path function passed to the
        /// constructor.
        /// </summary>
        private readonly GarmeroPictureCameraImageAvailableListener mOnImageAvailableListener;
        private readonly IGarmeroPictureCameraListener mGarmeroCameraListener;
        private readonly int mMediaQuality;

        public readonly GarmeroPictureCameraCaptureListener CaptureCallback;
        /// <summary>
        /// Holds every preview started by TakePreview, in order; cancelled ones stay in the list
        /// with Deleted set.
        /// </summary>
        public readonly List<GarmeroPictureCameraPreviewModel> Previews;

        /// <summary>
        /// Built once per opened device and cleared by CloseCamera, so a reopened device gets a
        /// fresh builder.
        /// </summary>
        private CaptureRequest.Builder mStillCaptureBuilder;
        private CameraCharacteristics mCharacteristics;
        private ImageReader mImageReader;
        private Surface mSurface;
        private string mCameraId;
        /// <summary>
        /// True from TakePreview until UnlockFocus; while it is set, touches start no focus pass.
        /// </summary>
        private bool mPreviewTaked;
        private Size mPhotoSize;
        private GarmeroPictureCameraPreviewModel mPreview;

        public CaptureRequest PreviewRequest;
        public bool ManualFocusEngaged;
        /// <summary>
        /// Holds a GarmeroPictureCameraState cast to int: WAITING_LOCK after TakePreview,
        /// WAITING_PRECAPTURE after RunPrecaptureSequence and PREVIEW after UnlockFocus.
        /// </summary>
        public int State;

        protected override IGarmeroCamera BaseGarmeroCameraCallback => mGarmeroCameraListener;

        /// <summary>
        /// When false, ConfirmPicture leaves focus locked, and the caller must call UnlockFocus to
        /// resume the preview.
        /// </summary>
        public bool ShouldUnlockFocusOnPictureConfirmation = true;
        public GarmeroPictureCamera(GarmeroCameraTextureView textureView, IGarmeroPictureCameraListener garmeroCameraListener, Func<string> pathFunction) : base(textureView)
        {
            mGarmeroCameraListener = garmeroCameraListener;
            mMediaQuality = GarmeroCameraMediaQuality.MEDIA_QUALITY_MEDIUM;

            CaptureCallback = new GarmeroPictureCameraCaptureListener(this);
            mOnImageAvailableListener = new GarmeroPictureCameraImageAvailableListener(pathFunction);

            mTextureView.SetOnTouchListener(this);
            Previews = new List<GarmeroPictureCameraPreviewModel>();

            garmeroCameraListener.OnCameraCreated(this);
        }

        /// <summary>
        /// Uses the first camera id that has a stream configuration map and returns right after. If
        /// none qualifies, mCameraId and the sizes keep their earlier values.
        /// </summary>
        private void SetUpCameraOutputs(int width, int height)
        {
            var manager = (CameraManager)GarmeroAndroid.Context.GetSystemService(Context.CameraService);

            try
            {
                var cameraId = GarmeroCameraHelper.GetFrontCameraId(manager);

                for (var i = 0; i < manager.GetCameraIdList().Length; i++)
                {
                    var actualCameraId = manager.GetCameraIdList()[i];

                    // When a front camera exists and is requested, every pass uses its id.
                    if (cameraId.IsNotNull() && ShouldUseFrontCamera)
                    {
                        actualCameraId = cameraId;
                    }

                    mCharacteristics = manager.GetCameraCharacteristics(actualCameraId);

                    // For the back camera, front-facing ids are skipped; a camera that reports no
                    // facing is accepted.
                    if (!ShouldUseFrontCamera)
                    {
                        var facing = (Integer)mCharacteristics.Get(CameraCharacteristics.LensFacing);
                        if (facing != null && facing == Integer.ValueOf((int)LensFacing.Front))
                        {
                            continue;
                        }
                    }

                    var map = (StreamConfigurationMap)mCharacteristics.Get(CameraCharacteristics.ScalerStreamConfigurationMap);

                    if (map != null)
                    {
                        mPhotoSize = GarmeroCameraHelper.GetPictureSize(Size.FromArray2(map.GetOutputSizes((int)ImageFormatType.Jpeg)), mMediaQuality);
                        // The reader holds at most two images at the chosen photo size, and its
                        // callbacks run on mBackgroundHandler.
                        mImageReader = ImageReader.NewInstance(mPhotoSize.Width, mPhotoSize.Height, ImageFormatType.Jpeg, /*maxImages*/2);
                        mImageReader.SetOnImageAvailableListener(mOnImageAvailableListener, mBackgroundHandler);

                        mSensorOrientation = (int)mCharacteristics.Get(CameraCharacteristics.SensorOrientation);

                        // When the window has more pixels than the photo, the preview is matched
                        // to the photo dimensions, otherwise to the window. If that gives null,
                        // ChooseOptimalSize looks for the photo's exact aspect covering the
                        // window.
                        if ((mWindowSize.Height * mWindowSize.Width) > (mPhotoSize.Width * mPhotoSize.Height))
                        {
                            mPreviewSize = GarmeroCameraHelper.GetOptimalPreviewSize(Size.FromArray2(map.GetOutputSizes(Class.FromType(typeof(SurfaceTexture)))), mPhotoSize.Width, mPhotoSize.Height);
                        }
                        else
                        {
                            mPreviewSize = GarmeroCameraHelper.GetOptimalPreviewSize(Size.FromArray2(map.GetOutputSizes(Class.FromType(typeof(SurfaceTexture)))), mWindowSize.Width, mWindowSize.Height);
                        }

                        if (mPreviewSize == null)
                        {
                            mPreviewSize = GarmeroCameraHelper.ChooseOptimalSize(Size.FromArray2(map.GetOutputSizes(Class.FromType(typeof(SurfaceTexture)))), mWindowSize.Width, mWindowSize.Height, mPhotoSize);
                        }

                        mCameraId = actualCameraId;

                        return;
                    }
                }
            }
            catch (CameraAccessException e)
            {
                e.PrintStackTrace();
            }
            catch
            {
                CustomToast.Create("Erro na câmera.");
            }
        }

        /// <summary>
        /// Sizes must be set before ConfigureTransform runs, and the device opened is the mCameraId
        /// chosen by SetUpCameraOutputs. On success the open-close lock is still held when this
        /// method returns.
        /// </summary>
        public override void OpenCamera(int width, int height)
        {
            SetUpCameraOutputs(width, height);
            ConfigureTransform(width, height);
            var manager = (CameraManager)GarmeroAndroid.Context.GetSystemService(Context.CameraService);
            var lockAcquired = false;

            try
            {
                // Waits up to 3.5 seconds; a timeout throws a RuntimeException, which the catch
                // below handles like any Java exception from the open call.
                if (!mCameraOpenCloseLock.TryAcquire(3500, TimeUnit.Milliseconds))
                {
                    throw new RuntimeException("Time out waiting to lock camera opening.");
                }
                lockAcquired = true;

                manager.OpenCamera(mCameraId, mStateCallback, mBackgroundHandler);
            }
            catch (Java.Lang.Exception e) // InterruptedException
            {
                // The lock is released first because CloseCamera acquires it again and would
                // otherwise wait on the permit this method holds.
                if (lockAcquired)
                    mCameraOpenCloseLock.Release();
                CloseCamera();
                App.Println($"GarmeroCamera.OpenCamera()");
            }
        }

        /// <summary>
        /// Blocks until the open-close lock is free, then closes the session, the device and the
        /// reader in that order. Any exception is swallowed.
        /// </summary>
        public override void CloseCamera()
        {
            try
            {
                mCameraOpenCloseLock.Acquire();

                if (mCameraCaptureSession != null)
                {
                    mCameraCaptureSession.Close();
                    mCameraCaptureSession = null;
                }

                if (mCameraDevice != null)
                {
                    mCameraDevice.Close();
                    mCameraDevice = null;
                }

                // Dropped so that CaptureStillPicture builds a new request from the next device.
                mStillCaptureBuilder = null;

                if (mImageReader != null)
                {
                    mImageReader.Close();
                    mImageReader = null;
                }
                mCameraOpenCloseLock.Release();
            }
            catch
            {
            }
        }

        /// <summary>
        /// Needs an open mCameraDevice, plus mPreviewSize and mImageReader from SetUpCameraOutputs.
        /// The preview builder targets only the texture surface, but the session gets both surfaces
        /// so still captures can target the reader later. On failure the error is reported and the
        /// camera is closed.
        /// </summary>
        public override void CreateCameraPreviewSession()
        {
            try
            {
                SurfaceTexture texture = mTextureView.SurfaceTexture;

                if (texture == null)
                {
                    throw new IllegalStateException("texture is null");
                }

                // Sets the texture's buffers to the chosen preview size before its surface is
                // created.
                texture.SetDefaultBufferSize(mPreviewSize.Width, mPreviewSize.Height);

                mSurface = new Surface(texture);

                mPreviewBuilder = mCameraDevice.CreateCaptureRequest(CameraTemplate.Preview);
                mPreviewBuilder.AddTarget(mSurface);

                var surfaces = new List<Surface>()
                {
                    mSurface,
                    mImageReader.Surface
                };

                mCameraDevice.CreateCaptureSession(surfaces, new GarmeroPictureCameraCaptureSessionCallback(this), null);
            }
            catch (Java.Lang.Exception e)
            {
                MobileAlertManager.Alert(e, $"{nameof(GarmeroPictureCamera)} - {nameof(CreateCameraPreviewSession)}", MobileAlertManager.ValidateParameters(mTextureView, mPreviewSize, mSurface, mPreviewBuilder, mCameraDevice));
                CloseCamera();
            }
        }

        /// <summary>
        /// Does nothing without a session. Otherwise a new preview with a fresh id is appended to
        /// Previews and handed to CaptureCallback. Then one capture triggers autofocus in
        /// continuous-picture mode, with State at WAITING_LOCK.
        /// </summary>
        public void TakePreview()
        {
            try
            {
                if (ObjectUtils.IsNull(mCameraCaptureSession))
                    return;

                mPreview = GarmeroPictureCameraPreviewModel.Create();
                Previews.Add(mPreview);
                CaptureCallback.SetPreviewId(mPreview.Id);

                mPreviewBuilder.Set(CaptureRequest.ControlAfTrigger, (int)ControlAFTrigger.Start);
                mPreviewBuilder.Set(CaptureRequest.ControlAfMode, Integer.ValueOf((int)ControlAFMode.ContinuousPicture));

                State = (int)GarmeroPictureCameraState.WAITING_LOCK;
                // The tag differs from the FOCUS_TAG used by OnTouch, so results of the two kinds
                // of capture carry different tags.
                mPreviewBuilder.SetTag(GarmeroPictureCameraTag.TAKE_PHOTO_TAG);
                mCameraCaptureSession.Capture(mPreviewBuilder.Build(), CaptureCallback, mBackgroundHandler);

                mPreviewTaked = true;
            }
            catch (Exception e)
            {
                MobileAlertManager.Alert(e, $"{nameof(GarmeroPictureCamera)}.{nameof(TakePreview)}", MobileAlertManager.ValidateParameters(mPreview, Previews, CaptureCallback, mPreviewBuilder, mCameraCaptureSession));
            }
        }

        /// <summary>
        /// Resumes the preview, then flags the last preview as deleted and removes its file if it
        /// has one.
        /// </summary>
        public void CancelPreview()
        {
            try
            {
                UnlockFocus();
                if (mPreview != null)
                {
                    mPreview.Deleted = true;
                    mPreview.JavaFile?.Delete();
                }
            }
            catch (Exception e)
            {
                MobileAlertManager.Alert(e, $"{nameof(GarmeroPictureCamera)}.{nameof(CancelPreview)}", MobileAlertManager.ValidateParameters(mGarmeroCameraListener, mPreview, mPreview?.JavaFile));
            }
        }

        /// <summary>
        /// Requires a preview from TakePreview, since mPreview is dereferenced without a null
        /// check.
        /// </summary>
        public void ConfirmPicture()
        {
            mGarmeroCameraListener.OnFileConfirmed(mPreview.JavaFile);

            if (ShouldUnlockFocusOnPictureConfirmation)
                UnlockFocus();
        }

        /// <summary>
        /// Points CaptureCallback at previewId, then sends one capture with the auto-exposure
        /// precapture trigger and State at WAITING_PRECAPTURE. Only CameraAccessException is
        /// caught.
        /// </summary>
        public void RunPrecaptureSequence(string previewId)
        {
            try
            {
                CaptureCallback.SetPreviewId(previewId);

                mPreviewBuilder.Set(CaptureRequest.ControlAePrecaptureTrigger, (int)ControlAEPrecaptureTrigger.Start);
                State = (int)GarmeroPictureCameraState.WAITING_PRECAPTURE;

                mCameraCaptureSession.Capture(mPreviewBuilder.Build(), CaptureCallback, mBackgroundHandler);
            }
            catch (CameraAccessException e)
            {
                e.PrintStackTrace();
            }
        }

        /// <summary>
        /// Returns early without an open device. The repeating preview is stopped before the still
        /// request is sent, and only UnlockFocus restarts it. The callback receives previewId and
        /// the image listener.
        /// </summary>
        public void CaptureStillPicture(string previewId)
        {
            try
            {
                if (mCameraDevice == null)
                {
                    return;
                }

                if (mStillCaptureBuilder == null)
                {
                    mStillCaptureBuilder = mCameraDevice.CreateCaptureRequest(CameraTemplate.StillCapture);
                }

                // The reader's surface is one of the session's outputs from
                // CreateCameraPreviewSession, which Camera2 requires of a request target.
                mStillCaptureBuilder.AddTarget(mImageReader.Surface);

                mStillCaptureBuilder.Set(CaptureRequest.ControlAfMode, (int)ControlAFMode.ContinuousPicture);

                int rotation = (int)ScreenUtils.GetDisplay()?.Rotation;
                mStillCaptureBuilder.Set(CaptureRequest.JpegOrientation, GetOrientation(rotation.Cast<SurfaceOrientation>()));

                var captureCallback = new GarmeroPictureCameraCaptureStillPictureSessionCallback(this, previewId, mOnImageAvailableListener);

                mCameraCaptureSession.StopRepeating();
                mCameraCaptureSession.Capture(mStillCaptureBuilder.Build(), captureCallback, null);
            }
            catch (CameraAccessException e)
            {
                e.PrintStackTrace();
            }
        }

        /// <summary>
        /// Adds the DEFAULT_ORIENTATIONS entry for the display rotation, the sensor orientation and
        /// SENSOR_ORIENTATION_INVERSE_DEGREES, wrapped into 0 to 359 when the sum is non-negative.
        /// </summary>
        private int GetOrientation(SurfaceOrientation rotation)
        {
            return (DEFAULT_ORIENTATIONS[rotation] + mSensorOrientation + SENSOR_ORIENTATION_INVERSE_DEGREES) % 360;
        }

        /// <summary>
        /// Works only when a session exists. It sends one capture with AF mode Auto, sets State to
        /// PREVIEW, restarts the repeating PreviewRequest and clears mPreviewTaked so touches can
        /// focus again.
        /// </summary>
        public void UnlockFocus()
        {
            try
            {
                if (mCameraCaptureSession != null)
                {
                    mPreviewBuilder.Set(CaptureRequest.ControlAfMode, Integer.ValueOf((int)ControlAFMode.Auto));

                    mCameraCaptureSession.Capture(mPreviewBuilder.Build(), CaptureCallback, mBackgroundHandler);

                    State = (int) GarmeroPictureCameraState.PREVIEW;
                    mCameraCaptureSession.SetRepeatingRequest(PreviewRequest, CaptureCallback, mBackgroundHandler);
                    mPreviewTaked = false;
                }
            }
            catch (CameraAccessException e)
            {
                e.PrintStackTrace();
            }
        }

        /// <summary>
        /// Returns false, leaving the touch unconsumed, for anything but a down press, with no
        /// session or device, or while a preview is held. Once ManualFocusEngaged is true, presses
        /// are consumed without refocusing, and nothing in this class clears it.
        /// </summary>
        public bool OnTouch(View v, MotionEvent e)
        {
            try
            {
                if (e.Action != MotionEventActions.Down || mCameraCaptureSession == null || mPreviewTaked || mCameraDevice == null)
                {
                    return false;
                }

                if (ManualFocusEngaged)
                {
                    System.Console.WriteLine("Manual focus already engaged");
                    return true;
                }

                var cameraArea = (Rect)mCharacteristics.Get(CameraCharacteristics.SensorInfoActiveArraySize);

                // The axes are swapped: the touch X fraction scales the active array's height into
                // y, and the Y fraction scales its width into x. Example: a 1080x1920 view touched
                // at (540, 960) with a 4000x3000 array gives y = 1500 and x = 2000.
                var y = (int)((e.GetX() / (float)v.Width) * cameraArea.Height());
                var x = (int)((e.GetY() / (float)v.Height) * cameraArea.Width());
                var halfTouchWidth = 150;
                var halfTouchHeight = 150;

                // The focus area is 300x300, starting 150 left of and above the point, clamped at
                // 0 on those two edges only. It uses one below the maximum weight, and for the
                // example above it starts at (1850, 1350).
                var focusAreaTouch = new MeteringRectangle(Math.Max(x - halfTouchWidth, 0),
                                                             Math.Max(y - halfTouchHeight, 0),
                                                             halfTouchWidth * 2,
                                                             halfTouchHeight * 2,
                                                             MeteringRectangle.MeteringWeightMax - 1);

                var captureCallback = new GarmeroPictureCameraCaptureListener(this);

                try
                {
                    // A failure to stop the repeating preview is ignored, so the focus pass still
                    // runs.
                    mCameraCaptureSession.StopRepeating();
                }
                catch
                {
                }

                // Cancel any existing AF trigger (repeated touches, etc.)
                mPreviewBuilder.Set(CaptureRequest.ControlAfTrigger, (int)ControlAFTrigger.Cancel);
                // AF mode Off with the cancel trigger ends any earlier focus run before the new
                // region and trigger are applied.
                mPreviewBuilder.Set(CaptureRequest.ControlAfMode, Integer.ValueOf((int)ControlAFMode.Off));
                mCameraCaptureSession.Capture(mPreviewBuilder.Build(), captureCallback, mBackgroundHandler);

                // Active 3A region
                if (IsMeteringAreaAFSupported())
                {
                    mPreviewBuilder.Set(CaptureRequest.ControlAfRegions, new MeteringRectangle[] { focusAreaTouch });
                }

                mPreviewBuilder.Set(CaptureRequest.ControlMode, (int)ControlMode.Auto);
                mPreviewBuilder.Set(CaptureRequest.ControlAfMode, (int)ControlAFMode.Auto);
                mPreviewBuilder.Set(CaptureRequest.ControlAfTrigger, (int)ControlAFTrigger.Start);
                mPreviewBuilder.SetTag(GarmeroPictureCameraTag.FOCUS_TAG);
                // The repeating preview is not restarted here; it stays stopped until UnlockFocus.
                mCameraCaptureSession.Capture(mPreviewBuilder.Build(), captureCallback, mBackgroundHandler);

                ManualFocusEngaged = true;

                return true;
            }
            catch
            {
            }

            // Any exception still reports the touch as consumed.
            return true;
        }

        /// <summary>
        /// True when the camera allows at least one autofocus region.
        /// </summary>
        private bool IsMeteringAreaAFSupported()
        {
            return (int)mCharacteristics.Get(CameraCharacteristics.ControlMaxRegionsAf) >= 1;
        }

        public void OnPrewiewReady()
        {
            ViewUtils.RunOnUiThread(() => mGarmeroCameraListener.OnPreviewReady());
        }
    }
}
