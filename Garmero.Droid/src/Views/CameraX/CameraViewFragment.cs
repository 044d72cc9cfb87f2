/*
 * Shows a CameraX preview inside a fragment and takes still photos, with an optional overlay view
 * on top. The camera starts only once Start has chosen a lens and the view's post callback has
 * recorded the display; whichever of the two runs last calls SetUpCamera. SetUpCamera fetches the
 * camera provider asynchronously on the main thread, then OpenCamera binds preview and capture.
 * CameraProvider doubles as the started flag: it is set when the provider arrives and cleared by
 * CloseCamera, which also stops the capture executor and the display listener. Results and
 * lifecycle events go out through the public callback properties.
 */
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Hardware.Camera2;
using Android.Hardware.Display;
using Android.OS;
using Android.Util;
using Android.Views;
using Android.Webkit;
using Android.Widget;
using AndroidX.Camera.Core;
using AndroidX.Camera.Lifecycle;
using AndroidX.Camera.View;
using AndroidX.Core.Content;
using AndroidX.Lifecycle;
using Garmero.Droid.Views.CameraX.Exceptions;
using Garmero.Droid.Views.CameraX.Implementations;
using Java.IO;
using Java.Lang;
using Java.Nio;
using Java.Util.Concurrent;
using System;
using System.Linq;
using DisplayListenerImpl = Garmero.Droid.Views.CameraX.Implementations.DisplayListenerImpl;
using Fragment = AndroidX.Fragment.App.Fragment;

namespace Garmero.Droid.Views.CameraX
{
    public class CameraViewFragment : Fragment
    {
        private PreviewView PreviewView;
        private FrameLayout OverlayContainer;
        private View OverlayView;
        private Preview Preview;
        private ImageCapture ImageCapture;
        private ProcessCameraProvider CameraProvider;
        private DisplayListenerImpl DisplayListener;
        private IExecutorService CameraExecutor;
        private LensFacing? CurrentFacing;
        /// <summary>
        /// -1 matches no real display, so rotation events are ignored until the post callback
        /// stores the preview's display id.
        /// </summary>
        private int DisplayId = -1;
        public Action<LensFacing> CameraOpened;
        public Action<System.Exception> OnCameraClosed { get; set; }
        public Action CameraFailed { get; set; }
        public Action CaptureStarted { get; set; }
        public Action<Java.Lang.Exception> CaptureError { get; set; }
        public Action<Java.IO.File> CaptureCompleted { get; set; }
        /// <summary>
        /// Becomes true only once the provider future has delivered, not as soon as Start returns.
        /// </summary>
        public bool IsStarted => CameraProvider != null;
        /// <summary>
        /// Set by the post callback once the view is laid out and PreviewView.Display can be read.
        /// </summary>
        private bool IsPosted;

        private DisplayManager DisplayManager => RequireContext().GetSystemService(Context.DisplayService) as DisplayManager;

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            return inflater.Inflate(Resource.Layout.Fragment_Camera, container, false);
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);
            PreviewView = view.FindViewById<PreviewView>(Resource.Id.previewView);
            OverlayContainer = view.FindViewById<FrameLayout>(Resource.Id.overlayContainer);
            CameraExecutor = Executors.NewSingleThreadExecutor();
            DisplayListener = new DisplayListenerImpl
            {
                DisplayChanged = (sender, args) =>
                {
                    // Only a change to the preview's own display, once capture exists, updates the
                    // capture rotation so new photos follow the device orientation.
                    if (args.Event == Implementations.DisplayChangedEvent.Changed && args.DisplayId == DisplayId && ImageCapture != null)
                    {
                        ImageCapture.TargetRotation = (int)view.Display.Rotation;
                    }
                }
            };
            DisplayManager.RegisterDisplayListener(DisplayListener, null);

            // Posting waits until the view is attached; if Start already ran, CurrentFacing is set
            // and the camera is opened from here.
            view.Post(() =>
            {
                DisplayId = PreviewView.Display.DisplayId;
                IsPosted = true;

                if (CurrentFacing.HasValue)
                {
                    SetUpCamera();
                }
            });
        }

        private void SetUpCamera()
        {
            ApplyOverlay();

            // CloseCamera shuts the executor down, so a restart needs a new one.
            if (CameraExecutor == null || CameraExecutor.IsShutdown)
            {
                CameraExecutor = Executors.NewSingleThreadExecutor();
            }

            var cameraProviderFuture = ProcessCameraProvider.GetInstance(RequireContext());

            // The listener runs on the main executor, where the use cases are bound to the
            // lifecycle.
            cameraProviderFuture.AddListener(new RunnableImpl(() =>
            {
                // CameraProvider available now
                CameraProvider = (ProcessCameraProvider)cameraProviderFuture.Get();

                if (CameraProvider == null)
                {
                    CameraFailed?.Invoke();
                    return;
                }

                OpenCamera();
            }), ContextCompat.GetMainExecutor(RequireContext()));
        }

        /// <summary>
        /// Needs CurrentFacing and CameraProvider to be set; SwitchCamera also calls it to rebind
        /// with a new lens.
        /// </summary>
        private void OpenCamera()
        {
            var metrics = new DisplayMetrics();
            PreviewView.Display.GetRealMetrics(metrics);

            // Preview and capture share this aspect ratio and rotation so the photo frames what
            // the preview shows.
            int aspectRatio = CameraHelper.FindMostSuitableAspectRatio(metrics.WidthPixels, metrics.HeightPixels);
            var rotation = PreviewView.Display.Rotation;

            CameraSelector cameraSelector = new CameraSelector.Builder()
                .RequireLensFacing((int)CurrentFacing.Value)
                .Build();

            // Preview
            Preview = new Preview.Builder()
                .SetTargetAspectRatio(aspectRatio)
                .SetTargetRotation((int)rotation)
                .Build();

            // image capture
            ImageCapture = new ImageCapture.Builder()
                .SetCaptureMode(ImageCapture.CaptureModeMinimizeLatency)
                .SetTargetAspectRatio(aspectRatio)
                .SetTargetRotation((int)rotation)
                .Build();

            // Unbinding first drops the previous lens's use cases, so switching cameras replaces
            // the bindings rather than adding to them.
            CameraProvider.UnbindAll();

            // Attach use cases to the camera with the same lifecycle owner
            CameraProvider.BindToLifecycle((ILifecycleOwner)this, cameraSelector, Preview, ImageCapture);

            // Connect the preview use case to the previewView
            Preview.SetSurfaceProvider(PreviewView.SurfaceProvider);

            CameraOpened?.Invoke((LensFacing)CurrentFacing);
        }

        private void CloseCamera()
        {
            CameraProvider?.UnbindAll();
            // Clearing CameraProvider is what turns IsStarted false, which lets Start run again.
            CameraProvider = null;
            CameraExecutor?.Shutdown();
            DisplayManager?.UnregisterDisplayListener(DisplayListener);
        }

        public override void OnResume()
        {
            base.OnResume();

            // Verify if user revoked permission while using the app
            if (!CameraHelper.HasPermission() && CameraProvider != null)
            {
                CloseCamera();
                OnCameraClosed?.Invoke(new PermissionNotGranted());
            }
        }

        public override void OnDestroyView()
        {
            base.OnDestroyView();
            CloseCamera();
            // A null argument marks a normal teardown, as opposed to the permission case.
            OnCameraClosed?.Invoke(null);
        }

        public void CaptureImage(File photoFile)
        {
            if (CameraProvider == null)
            {
                throw new UnsupportedOperationException("Camera not started yet. Please use CameraViewFragment.Start");
            }

            // Front-camera shots are saved flipped horizontally.
            var metadata = new ImageCapture.Metadata
            {
                ReversedHorizontal = CurrentFacing == LensFacing.Front
            };

            var outputOptions = new ImageCapture.OutputFileOptions.Builder(photoFile)
                .SetMetadata(metadata)
                .Build();

            // CameraX runs these callbacks on CameraExecutor, not the main thread, so
            // CaptureCompleted and CaptureError handlers must move any UI work themselves.
            // CaptureCompleted receives the requested photoFile.
            ImageCapture.TakePicture(outputOptions, CameraExecutor, new ImageSavedCallbackImpl
            {
                ImageSaved = (fileResult) =>
                {
                    CaptureCompleted?.Invoke(photoFile);
                },
                Error = (exception) =>
                {
                    CaptureError?.Invoke(exception);
                }
            });

            // Fires right after the request is queued, before the file is written.
            CaptureStarted?.Invoke();
        }

        /// <summary>
        /// With no argument it toggles: Back becomes Front, and any other facing becomes Back.
        /// Asking for the current facing does nothing.
        /// </summary>
        public void SwitchCamera(LensFacing? lensFacing = null)
        {
            if (!IsStarted)
            {
                throw new UnsupportedOperationException("Camera not started yet");
            }

            if (lensFacing == CurrentFacing)
            {
                return;
            }

            if (lensFacing == null)
            {
                CurrentFacing = CurrentFacing == LensFacing.Back ? LensFacing.Front : LensFacing.Back;
            }
            else
            {
                CurrentFacing = lensFacing;
            }

            OpenCamera();
        }

        public void AddOverlay(View view)
        {
            // Stored so SetUpCamera can apply it later if the camera is not running yet.
            OverlayView = view;

            if (CameraProvider != null)
            {
                ApplyOverlay();
            }
        }

        private void ApplyOverlay()
        {
            if (OverlayView == null)
            {
                return;
            }

            // Clearing first keeps a single overlay in the container.
            OverlayContainer.RemoveAllViews();
            OverlayContainer.AddView(OverlayView);
        }

        /// <summary>
        /// Throws without camera permission or when the camera is already started. The lens
        /// defaults to the back camera when the device has one.
        /// </summary>
        public void Start(LensFacing? lensFacing = null)
        {
            if (!CameraHelper.HasPermission())
            {
                throw new UnsupportedOperationException("Please request Camera permission before start the camera");
            }

            if (IsStarted)
            {
                throw new UnsupportedOperationException("Camera already started!");
            }

            CurrentFacing = lensFacing ?? FindBackCameraOrDefault();

            // If the view has not been posted yet, the post callback starts the camera instead.
            if (IsPosted)
            {
                SetUpCamera();
            }
        }

        /// <summary>
        /// Throws LensFacingNotAvailable when the device reports no facings; otherwise it prefers
        /// Back, then the first one reported.
        /// </summary>
        private LensFacing FindBackCameraOrDefault()
        {
            var availableLensFacings = CameraHelper.FindAvailableLensFacings();

            if (!availableLensFacings.Any())
            {
                throw new LensFacingNotAvailable("No facings available on the device.");
            }

            if (availableLensFacings.Exists(facing => facing == LensFacing.Back))
            {
                return LensFacing.Back;
            }

            return availableLensFacings.First();
        }

        public void Stop()
        {
            CloseCamera();
        }
    }
}
