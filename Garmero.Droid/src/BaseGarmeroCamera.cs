/*
 * Holds the Camera2 state that subclasses and the listener classes share, through public fields.
 * OpenCamera(width, height) here only records the size, so the no-argument overload can reopen at
 * the last size; subclasses override it to do the real opening. OnCameraOpen stores the device and
 * then tells the activity callback on the UI thread. CloseCamera only passes the close on to that
 * callback. ConfigureTransform builds a matrix from the preview size and the display rotation, and
 * it does nothing until mPreviewSize is set.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Hardware.Camera2;
using Android.Media;
using Android.OS;
using Android.Provider;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using Garmero.Core;
using Garmero.Droid.Utils.Phone;
using Java.Lang;
using Java.Util;
using Java.Util.Concurrent;
using Math = Java.Lang.Math;

namespace Garmero.Droid
{
    /// <summary>
    /// Base for Camera2 preview wrappers around a GarmeroCameraTextureView. The constructor starts
    /// a background looper and either opens the camera at once or waits for the texture's surface
    /// to become available.
    /// </summary>
    public abstract class BaseGarmeroCamera : Java.Lang.Object
    {
        #region Public Properties
        /// <summary>
        /// One permit, so at most one holder at a time.
        /// </summary>
        public Java.Util.Concurrent.Semaphore mCameraOpenCloseLock = new Java.Util.Concurrent.Semaphore(1);

        /// <summary>
        /// Stays null until something sets it, and ConfigureTransform returns early while it is
        /// null.
        /// </summary>
        public Size mPreviewSize;

        public CameraCaptureSession mCameraCaptureSession;

        public CaptureRequest.Builder mPreviewBuilder;

        public CameraDevice mCameraDevice;

        public Handler mBackgroundHandler;

        public bool ShouldUseFrontCamera;

        protected const int SENSOR_ORIENTATION_DEFAULT_DEGREES = 90;

        protected const int SENSOR_ORIENTATION_INVERSE_DEGREES = 270;

        /// <summary>
        /// The two tables differ by 180 degrees for every rotation. For example, Rotation0 is 90
        /// here and 270 in INVERSE_ORIENTATIONS, and Rotation90 is 0 here and 180 there.
        /// </summary>
        protected readonly Dictionary<SurfaceOrientation, int> DEFAULT_ORIENTATIONS = new Dictionary<SurfaceOrientation, int>
        {
            { SurfaceOrientation.Rotation0, 90 },
            { SurfaceOrientation.Rotation90, 0 },
            { SurfaceOrientation.Rotation180, 270 },
            { SurfaceOrientation.Rotation270, 180 }
        };

        protected readonly Dictionary<SurfaceOrientation, int> INVERSE_ORIENTATIONS = new Dictionary<SurfaceOrientation, int>
        {
            { SurfaceOrientation.Rotation0, 270 },
            { SurfaceOrientation.Rotation90, 180 },
            { SurfaceOrientation.Rotation180, 90 },
            { SurfaceOrientation.Rotation270, 0 }
        };
        #endregion

        #region Protected Properties
        protected GarmeroCameraSurfaceTextureListener mSurfaceTextureListener;
        protected GarmeroCameraStateListener mStateCallback;

        protected GarmeroCameraTextureView mTextureView;

        protected HandlerThread mBackgroundThread;

        protected Size mWindowSize;

        protected int mSensorOrientation;

        /// <summary>
        /// The last size passed to OpenCamera(width, height). Both stay 0 if it was never called.
        /// </summary>
        protected int mWidth;
        protected int mHeight;
        #endregion

        #region Constructors
        public BaseGarmeroCamera(GarmeroCameraTextureView textureView)
        {
            mTextureView = textureView;

            // The screen size is read once, at construction time.
            Point wsize = new Point();
            ScreenUtils.GetDisplay().GetSize(wsize);
            mWindowSize = new Size(wsize.X, wsize.Y);

            mStateCallback = new GarmeroCameraStateListener(this);
            mSurfaceTextureListener = new GarmeroCameraSurfaceTextureListener(this);

            // Runs before the open, so mBackgroundHandler already exists when OpenCamera runs.
            StartBackgroundThread();

            if (mTextureView.IsAvailable)
            {
                OpenCamera(mTextureView.Width, mTextureView.Height);
            }
            else
            {
                // When no surface exists yet, the listener is attached and gets notified once the
                // surface becomes available.
                mTextureView.SurfaceTextureListener = mSurfaceTextureListener;
            }
        }
        #endregion

        #region Abstract Methods
        protected abstract IGarmeroCamera BaseGarmeroCameraCallback { get; }
        #endregion

        #region Methods
        protected void StartBackgroundThread()
        {
            mBackgroundThread = new HandlerThread("CameraBackground");
            mBackgroundThread.Start();
            mBackgroundHandler = new Handler(mBackgroundThread.Looper);
        }

        protected void StopBackgroundThread()
        {
            try
            {
                // QuitSafely lets messages that are already due finish, and Join blocks until the
                // thread ends. Any exception, including a null thread, is swallowed, and the
                // fields keep their old values.
                mBackgroundThread.QuitSafely();
                mBackgroundThread.Join();
                mBackgroundThread = null;
                mBackgroundHandler = null;
            }
            catch
            {
            }
        }

        public virtual void OpenCamera()
        {
            // Reuses the size from the last call, which is 0 by 0 if there was none.
            this.OpenCamera(mWidth, mHeight);
        }

        public virtual void OpenCamera(int width, int height)
        {
            this.mWidth = width;
            this.mHeight = height;
        }

        public void ConfigureTransform()
        {
            if (mTextureView.IsNotNull())
            {
                ConfigureTransform(mTextureView.Width, mTextureView.Height);
            }
        }

        public void ConfigureTransform(int viewWidth, int viewHeight)
        {
            if (mTextureView == null || mPreviewSize == null)
            {
                return;
            }

            SurfaceOrientation rotation = ScreenUtils.GetDisplay().Rotation;
            Matrix matrix = new Matrix();
            RectF viewRect = new RectF(0, 0, viewWidth, viewHeight);
            // The preview width and height are swapped, so the buffer rect uses the view's rotated
            // frame.
            RectF bufferRect = new RectF(0, 0, mPreviewSize.Height, mPreviewSize.Width);
            float centerX = viewRect.CenterX();
            float centerY = viewRect.CenterY();
            // SurfaceOrientation values are 0 to 3. Rotation90 (1) rotates by 90*(1-2) = -90, and
            // Rotation270 (3) rotates by 90.
            if (SurfaceOrientation.Rotation90 == rotation || SurfaceOrientation.Rotation270 == rotation)
            {
                bufferRect.Offset(centerX - bufferRect.CenterX(), centerY - bufferRect.CenterY());
                matrix.SetRectToRect(viewRect, bufferRect, Matrix.ScaleToFit.Fill);
                // The larger ratio fills the view and crops the overflow. For example, a 2000x1000
                // view with a 1600x1200 preview gives max(1000/1200, 2000/1600) = 1.25.
                float scale = Math.Max(
                    (float)viewHeight / mPreviewSize.Height,
                    (float)viewWidth / mPreviewSize.Width);
                matrix.PostScale(scale, scale, centerX, centerY);
                matrix.PostRotate(90 * ((int)rotation - 2), centerX, centerY);
            }
            else if (SurfaceOrientation.Rotation180 == rotation)
            {
                // Rotation180 only turns the image; Rotation0 leaves the identity matrix.
                matrix.PostRotate(180, centerX, centerY);
            }

            // SetTransform touches the view, so it is posted to the UI thread.
            ViewUtils.RunOnUiThread(() =>
            {
                mTextureView.SetTransform(matrix);
            });
        }

        public virtual void CloseCamera()
        {
            // Closes neither mCameraDevice nor the session; it only notifies.
            BaseGarmeroCameraCallback.OnCameraClose();
        }

        public virtual void OnCameraOpen(CameraDevice cameraDevice)
        {
            // Stored before the callback, so the activity can read mCameraDevice inside
            // OnCameraOpen.
            mCameraDevice = cameraDevice;

            ViewUtils.RunOnUiThread(() =>
            {
                BaseGarmeroCameraCallback.OnCameraOpen(this);
            });
        }

        public virtual void CreateCameraPreviewSession()
        {
        }
        #endregion
    }
}
