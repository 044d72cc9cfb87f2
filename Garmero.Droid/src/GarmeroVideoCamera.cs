/*
 * Records video with Camera2. OpenCamera picks the front camera, or else the first one listed,
 * sizes the preview, takes the open/close lock and opens the device with the base class's
 * mStateCallback. StartRecording closes the preview session, prepares a MediaRecorder that writes
 * to a path from pathFunction, and opens a record session that feeds both the texture and the
 * recorder; StopRecording ends the file and goes back to preview. CloseCamera releases the
 * session, the device and the recorder under the same lock and reports through OnCameraClose.
 * mIsRecording keeps a start while recording and a stop while idle from doing anything.
 */
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Graphics;
using Android.Hardware.Camera2;
using Android.Hardware.Camera2.Params;
using Android.Media;
using Android.Util;
using Android.Views;
using Garmero.Core;
using Garmero.Core.Managers;
using Garmero.Droid.Utils.Phone;
using Java.Lang;
using Java.Util.Concurrent;
using Exception = System.Exception;

namespace Garmero.Droid
{
    /// <summary>
    /// Video camera on Camera2 with a MediaRecorder: shows the preview on the texture view and
    /// records to a new file from pathFunction. Front camera first, since the document video is a
    /// selfie video.
    /// </summary>
    public class GarmeroVideoCamera : BaseGarmeroCamera
    {
        /// <summary>
        /// 2 * 1000 * 1000 = 2,000,000 bits per second.
        /// </summary>
        private const int VIDEO_BIT_RATE = 2 * 1000 * 1000;
        private const int VIDEO_FRAME_RATE = 30;

        /// <summary>
        /// Set when a camera could not be opened, so the app stops offering in-app recording.
        /// </summary>
        public static bool CameraOpeningHasFailed { get; set; }

        private readonly IGarmeroCamera mCallback;
        private readonly Func<string> mPathFunction;

        private MediaRecorder mMediaRecorder;
        private string mCameraId;

        public string mFilePath;
        public bool mIsRecording;
        public bool mIsFromFrontCamera;

        protected override IGarmeroCamera BaseGarmeroCameraCallback => mCallback;

        public GarmeroVideoCamera(GarmeroCameraTextureView textureView, IGarmeroCamera callback, Func<string> pathFunction) : base(textureView)
        {
            mCallback = callback;
            mPathFunction = pathFunction;
            // Set in the constructor, so the front camera is preferred before any OpenCamera call.
            ShouldUseFrontCamera = true;
        }

        public override void OpenCamera(int width, int height)
        {
            base.OpenCamera(width, height);

            var manager = (CameraManager)GarmeroAndroid.Context.GetSystemService(Context.CameraService);
            var lockAcquired = false;

            try
            {
                var frontCameraId = GarmeroCameraHelper.GetFrontCameraId(manager);
                var cameraIds = manager.GetCameraIdList();
                // A front camera is preferred; with the fallback to the first listed id,
                // mIsFromFrontCamera stays false.
                mCameraId = frontCameraId ?? (cameraIds.Length > 0 ? cameraIds[0] : null);
                mIsFromFrontCamera = frontCameraId != null;

                // A device without a camera cannot record here.
                if (mCameraId == null)
                {
                    CameraOpeningHasFailed = true;
                    mCallback?.OnCameraClose();
                    return;
                }

                var characteristics = manager.GetCameraCharacteristics(mCameraId);
                var map = (StreamConfigurationMap)characteristics.Get(CameraCharacteristics.ScalerStreamConfigurationMap);
                if (map != null)
                {
                    // The preview size is picked from the sizes the camera offers for
                    // SurfaceTexture output, against mWindowSize; when the map is null
                    // mPreviewSize is left as it was, and a null size makes StartSession and
                    // StartRecording return without doing anything.
                    mPreviewSize = GarmeroCameraHelper.GetOptimalPreviewSize(Size.FromArray2(map.GetOutputSizes(Class.FromType(typeof(SurfaceTexture)))), mWindowSize.Width, mWindowSize.Height);
                }

                var sensorOrientation = characteristics.Get(CameraCharacteristics.SensorOrientation);
                // The sensor orientation feeds ConfigureTransform below and GetOrientationHint
                // when recording.
                if (sensorOrientation != null) mSensorOrientation = (int)sensorOrientation;

                ConfigureTransform(width, height);

                // Waits up to 3.5 seconds for the lock; a timeout throws into the catch, which
                // marks the failure and closes the camera.
                if (!mCameraOpenCloseLock.TryAcquire(3500, TimeUnit.Milliseconds))
                {
                    throw new RuntimeException("Time out waiting to lock camera opening.");
                }
                // Records that this call holds the lock, so the catch knows whether to release it.
                lockAcquired = true;

                manager.OpenCamera(mCameraId, mStateCallback, mBackgroundHandler);
            }
            catch (Exception e)
            {
                // Released before CloseCamera, which acquires the same lock itself.
                if (lockAcquired)
                    mCameraOpenCloseLock.Release();
                MobileAlertManager.Alert(e, $"{nameof(GarmeroVideoCamera)}.{nameof(OpenCamera)}");
                CameraOpeningHasFailed = true;
                CloseCamera();
            }
        }

        public override void CreateCameraPreviewSession()
        {
            // A preview session with no callback after it is configured.
            StartSession(CameraTemplate.Preview, null);
        }

        /// <summary>
        /// onStarted runs on the main thread once the recorder is running.
        /// </summary>
        public void StartRecording(Action onStarted)
        {
            // Returns silently with no device, no preview size or a recording already running;
            // onStarted is not called.
            if (mCameraDevice == null || mPreviewSize == null || mIsRecording)
            {
                return;
            }

            try
            {
                // The record session needs the recorder's surface as well, so the preview session
                // is closed and a new one is built.
                CloseSession();

                // Each recording asks pathFunction for a new path, which StopRecording later
                // leaves complete.
                mFilePath = mPathFunction();

                mMediaRecorder = new MediaRecorder();
                // MediaRecorder needs this order: sources first, then output format, then output
                // file and encoders, with Prepare last.
                mMediaRecorder.SetAudioSource(AudioSource.Mic);
                mMediaRecorder.SetVideoSource(VideoSource.Surface);
                mMediaRecorder.SetOutputFormat(OutputFormat.Mpeg4);
                mMediaRecorder.SetOutputFile(mFilePath);
                mMediaRecorder.SetVideoEncodingBitRate(VIDEO_BIT_RATE);
                mMediaRecorder.SetVideoFrameRate(VIDEO_FRAME_RATE);
                // The video size equals the preview size, so the recorder gets frames the size the
                // session produces.
                mMediaRecorder.SetVideoSize(mPreviewSize.Width, mPreviewSize.Height);
                mMediaRecorder.SetVideoEncoder(VideoEncoder.H264);
                mMediaRecorder.SetAudioEncoder(AudioEncoder.Aac);
                // The hint is computed from the display rotation and the sensor orientation.
                mMediaRecorder.SetOrientationHint(GetOrientationHint());
                mMediaRecorder.Prepare();

                StartSession(CameraTemplate.Record, () =>
                {
                    // The recorder starts only after the record session is configured, and
                    // mIsRecording becomes true only here, so a StopRecording before this point
                    // returns early.
                    mMediaRecorder.Start();
                    mIsRecording = true;
                    // The session callback runs on the background handler, so onStarted is posted
                    // to the UI thread.
                    ViewUtils.RunOnUiThread(() => onStarted?.Invoke());
                });
            }
            catch (Exception e)
            {
                MobileAlertManager.Alert(e, $"{nameof(GarmeroVideoCamera)}.{nameof(StartRecording)}");
                // The failure is reported and the recorder released; mIsRecording stays false.
                ReleaseMediaRecorder();
            }
        }

        /// <summary>
        /// Ends the file at mFilePath and goes back to the plain preview.
        /// </summary>
        public void StopRecording()
        {
            if (!mIsRecording)
            {
                return;
            }

            // The flag is cleared before stopping, so a second call returns at once.
            mIsRecording = false;

            try
            {
                // Stop can throw, for example when hardly any data was recorded; it is caught so
                // that the recorder is still released.
                mMediaRecorder?.Stop();
            }
            catch (Exception e)
            {
                MobileAlertManager.Alert(e, $"{nameof(GarmeroVideoCamera)}.{nameof(StopRecording)}");
            }

            ReleaseMediaRecorder();

            // The preview is reopened only while the device is still open.
            if (mCameraDevice != null)
            {
                CreateCameraPreviewSession();
            }
        }

        public override void CloseCamera()
        {
            try
            {
                // Blocks until no open is in progress.
                mCameraOpenCloseLock.Acquire();

                CloseSession();

                if (mCameraDevice != null)
                {
                    mCameraDevice.Close();
                    mCameraDevice = null;
                }

                mIsRecording = false;
                ReleaseMediaRecorder();
            }
            catch (Exception e)
            {
                MobileAlertManager.Alert(e, $"{nameof(GarmeroVideoCamera)}.{nameof(CloseCamera)}");
            }
            finally
            {
                // Released in finally, so the lock is freed even when closing throws.
                mCameraOpenCloseLock.Release();
            }

            StopBackgroundThread();

            // Called on every close, including after OpenCamera fails.
            mCallback?.OnCameraClose();
        }

        /// <summary>
        /// One session feeds the preview texture and, while recording, the recorder too.
        /// </summary>
        private void StartSession(CameraTemplate template, Action onConfigured)
        {
            var texture = mTextureView.SurfaceTexture;
            // The texture is null until the view's surface exists; nothing happens then, and
            // onConfigured never runs.
            if (texture == null || mPreviewSize == null)
            {
                return;
            }

            // Sizes the texture buffers to the preview size chosen in OpenCamera.
            texture.SetDefaultBufferSize(mPreviewSize.Width, mPreviewSize.Height);

            var previewSurface = new Surface(texture);
            var surfaces = new List<Surface> { previewSurface };

            mPreviewBuilder = mCameraDevice.CreateCaptureRequest(template);
            mPreviewBuilder.AddTarget(previewSurface);

            // With the record template the recorder's surface is both a session output and a
            // request target, so the recorder must be prepared first, as StartRecording does.
            if (template == CameraTemplate.Record)
            {
                surfaces.Add(mMediaRecorder.Surface);
                mPreviewBuilder.AddTarget(mMediaRecorder.Surface);
            }

            // The session is configured asynchronously on the background handler, and the result
            // arrives in SessionCallback.
            mCameraDevice.CreateCaptureSession(surfaces, new SessionCallback(this, onConfigured), mBackgroundHandler);
        }

        private void CloseSession()
        {
            if (mCameraCaptureSession != null)
            {
                mCameraCaptureSession.Close();
                mCameraCaptureSession = null;
            }
        }

        private void ReleaseMediaRecorder()
        {
            mMediaRecorder?.Release();
            mMediaRecorder = null;
        }

        private int GetOrientationHint()
        {
            var rotation = ScreenUtils.GetDisplay().Rotation;

            // The display rotation (0 to 3) indexes the table chosen by the sensor orientation.
            return mSensorOrientation == SENSOR_ORIENTATION_INVERSE_DEGREES ? INVERSE_ORIENTATIONS[rotation] : DEFAULT_ORIENTATIONS[rotation];
        }

        private class SessionCallback : CameraCaptureSession.StateCallback
        {
            private readonly GarmeroVideoCamera mCamera;
            private readonly Action mOnConfigured;

            public SessionCallback(GarmeroVideoCamera camera, Action onConfigured)
            {
                mCamera = camera;
                mOnConfigured = onConfigured;
            }

            public override void OnConfigured(CameraCaptureSession session)
            {
                // The device may have been closed while the session was being configured.
                if (mCamera.mCameraDevice == null)
                {
                    return;
                }

                mCamera.mCameraCaptureSession = session;
                mCamera.mPreviewBuilder.Set(CaptureRequest.ControlMode, (int)ControlMode.Auto);
                // The repeating request keeps frames going to every target, including the recorder
                // under the record template.
                session.SetRepeatingRequest(mCamera.mPreviewBuilder.Build(), null, mCamera.mBackgroundHandler);

                // Runs only after the repeating request is set, so the recorder starts while
                // frames are arriving.
                mOnConfigured?.Invoke();
            }

            public override void OnConfigureFailed(CameraCaptureSession session)
            {
                // The failure is only tracked; onConfigured does not run, so a recording never
                // starts and mIsRecording stays false.
                MobileAlertManager.TrackAction("GarmeroVideoCamera.OnConfigureFailed", session?.ToString());
            }
        }
    }
}
