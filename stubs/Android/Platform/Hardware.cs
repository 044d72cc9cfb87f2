// Stands in for Mono.Android's Android.Hardware, Android.Hardware.Camera2 (+Params),
// Android.Hardware.Display and Android.Hardware.Fingerprints: a device without cameras. The camera
// list is empty, opening a camera fails, and no frame or capture result is ever delivered.
using System;
using System.Collections.Generic;

namespace Android.Hardware
{
    public class Camera : Java.Lang.Object
    {
        public class Size : Java.Lang.Object
        {
            public Size(Camera camera, int width, int height)
            {
                Width = width;
                Height = height;
            }

            public int Width { get; set; }
            public int Height { get; set; }
        }
    }
}

namespace Android.Hardware.Fingerprints
{
    public enum FingerprintState
    {
        ErrorHwUnavailable = 1,
        ErrorUnableToProcess = 2,
        ErrorTimeout = 3,
        ErrorNoSpace = 4,
        ErrorCanceled = 5,
        ErrorLockout = 7
    }
}

namespace Android.Hardware.Display
{
    public class DisplayManager : Java.Lang.Object
    {
        public interface IDisplayListener : Android.Runtime.IJavaObject
        {
            void OnDisplayAdded(int displayId);

            void OnDisplayChanged(int displayId);

            void OnDisplayRemoved(int displayId);
        }

        private readonly List<IDisplayListener> mListeners = new List<IDisplayListener>();

        public IReadOnlyList<IDisplayListener> Listeners => mListeners;

        /// <summary>
        /// The handler is ignored, and no display event is ever sent, so registered listeners are
        /// only kept in the list.
        /// </summary>
        public void RegisterDisplayListener(IDisplayListener listener, Android.OS.Handler handler)
        {
            if (listener != null && !mListeners.Contains(listener))
                mListeners.Add(listener);
        }

        public void UnregisterDisplayListener(IDisplayListener listener)
        {
            mListeners.Remove(listener);
        }
    }
}

namespace Android.Hardware.Camera2
{
    public enum CameraError
    {
        InUse = 1,
        MaxCamerasInUse = 2,
        Disabled = 3,
        Device = 4,
        Service = 5
    }

    public enum CameraTemplate
    {
        Preview = 1,
        StillCapture = 2,
        Record = 3
    }

    public enum LensFacing
    {
        Front = 0,
        Back = 1,
        External = 2
    }

    public enum ControlAEPrecaptureTrigger
    {
        Idle = 0,
        Start = 1,
        Cancel = 2
    }

    public enum ControlAEState
    {
        Inactive = 0,
        Searching = 1,
        Converged = 2,
        Locked = 3,
        FlashRequired = 4,
        Precapture = 5
    }

    public enum ControlAFMode
    {
        Off = 0,
        Auto = 1,
        Macro = 2,
        ContinuousVideo = 3,
        ContinuousPicture = 4
    }

    public enum ControlAFState
    {
        Inactive = 0,
        PassiveScan = 1,
        PassiveFocused = 2,
        ActiveScan = 3,
        FocusedLocked = 4,
        NotFocusedLocked = 5
    }

    public enum ControlAFTrigger
    {
        Idle = 0,
        Start = 1,
        Cancel = 2
    }

    public enum ControlMode
    {
        Off = 0,
        Auto = 1
    }

    public class CameraAccessException : Java.Lang.Exception
    {
        public CameraAccessException(string message) : base(message) { }
    }

    /// <summary>A key of a camera metadata map, known by its name.</summary>
    public abstract class CameraMetadataKey : Java.Lang.Object
    {
        protected CameraMetadataKey(string name)
        {
            Name = name;
        }

        public string Name { get; }

        public override string ToString() => Name;
    }

    public sealed class CameraCharacteristics : Java.Lang.Object
    {
        public sealed class Key : CameraMetadataKey
        {
            internal Key(string name) : base(name) { }
        }

        public static Key ControlMaxRegionsAf { get; } = new Key("android.control.maxRegionsAf");
        public static Key LensFacing { get; } = new Key("android.lens.facing");
        public static Key ScalerStreamConfigurationMap { get; } = new Key("android.scaler.streamConfigurationMap");
        public static Key SensorInfoActiveArraySize { get; } = new Key("android.sensor.info.activeArraySize");
        public static Key SensorOrientation { get; } = new Key("android.sensor.orientation");

        private readonly Dictionary<Key, Java.Lang.Object> mValues = new Dictionary<Key, Java.Lang.Object>();

        private CameraCharacteristics() { }

        /// <summary>
        /// No value is ever stored, so every key answers null; the private constructor means none
        /// is made here, and CameraManager.GetCameraCharacteristics always throws.
        /// </summary>
        public Java.Lang.Object Get(Key key) => key != null && mValues.TryGetValue(key, out var value) ? value : null;
    }

    /// <summary>No camera on the stand-in: the id list is empty and opening any camera fails.</summary>
    public class CameraManager : Java.Lang.Object
    {
        public virtual string[] GetCameraIdList() => new string[0];

        public virtual CameraCharacteristics GetCameraCharacteristics(string cameraId)
        {
            throw new Java.Lang.IllegalArgumentException("câmera indisponível: " + cameraId);
        }

        public virtual void OpenCamera(string cameraId, CameraDevice.StateCallback callback, Android.OS.Handler handler)
        {
            // Any id throws CameraAccessException here; Android throws IllegalArgumentException
            // for an id that matches no camera.
            throw new CameraAccessException("câmera indisponível");
        }
    }

    public abstract class CameraDevice : Java.Lang.Object
    {
        public abstract class StateCallback : Java.Lang.Object
        {
            public abstract void OnOpened(CameraDevice camera);

            public abstract void OnDisconnected(CameraDevice camera);

            public abstract void OnError(CameraDevice camera, CameraError error);
        }

        public abstract void Close();

        public abstract CaptureRequest.Builder CreateCaptureRequest(CameraTemplate templateType);

        public abstract void CreateCaptureSession(IList<Android.Views.Surface> outputs, CameraCaptureSession.StateCallback callback, Android.OS.Handler handler);
    }

    public abstract class CameraCaptureSession : Java.Lang.Object
    {
        public abstract class StateCallback : Java.Lang.Object
        {
            public abstract void OnConfigured(CameraCaptureSession session);

            public abstract void OnConfigureFailed(CameraCaptureSession session);
        }

        public abstract class CaptureCallback : Java.Lang.Object
        {
            public virtual void OnCaptureCompleted(CameraCaptureSession session, CaptureRequest request, TotalCaptureResult result)
            {
            }

            public virtual void OnCaptureFailed(CameraCaptureSession session, CaptureRequest request, CaptureFailure failure)
            {
            }

            public virtual void OnCaptureProgressed(CameraCaptureSession session, CaptureRequest request, CaptureResult partialResult)
            {
            }
        }

        public abstract int Capture(CaptureRequest request, CaptureCallback listener, Android.OS.Handler handler);

        public abstract int SetRepeatingRequest(CaptureRequest request, CaptureCallback listener, Android.OS.Handler handler);

        public abstract void StopRepeating();

        public abstract void Close();
    }

    public sealed class CaptureRequest : Java.Lang.Object
    {
        public sealed class Key : CameraMetadataKey
        {
            internal Key(string name) : base(name) { }
        }

        public static Key ControlAePrecaptureTrigger { get; } = new Key("android.control.aePrecaptureTrigger");
        public static Key ControlAfMode { get; } = new Key("android.control.afMode");
        public static Key ControlAfRegions { get; } = new Key("android.control.afRegions");
        public static Key ControlAfTrigger { get; } = new Key("android.control.afTrigger");
        public static Key ControlMode { get; } = new Key("android.control.mode");
        public static Key JpegOrientation { get; } = new Key("android.jpeg.orientation");

        private readonly Dictionary<Key, object> mValues;
        private readonly List<Android.Views.Surface> mTargets;

        private CaptureRequest(Dictionary<Key, object> values, List<Android.Views.Surface> targets, Java.Lang.Object tag)
        {
            mValues = values;
            mTargets = targets;
            Tag = tag;
        }

        public Java.Lang.Object Tag { get; }

        public object Get(Key key) => key != null && mValues.TryGetValue(key, out var value) ? value : null;

        public sealed class Builder : Java.Lang.Object
        {
            private readonly Dictionary<Key, object> mValues = new Dictionary<Key, object>();
            private readonly List<Android.Views.Surface> mTargets = new List<Android.Views.Surface>();
            private Java.Lang.Object mTag;

            /// <summary>
            /// This constructor is public here; on Android a builder comes only from
            /// CameraDevice.CreateCaptureRequest.
            /// </summary>
            public Builder() { }

            public void AddTarget(Android.Views.Surface outputTarget)
            {
                mTargets.Add(outputTarget);
            }

            /// <summary>Keeps the value (an int, a boxed Integer, an array or null) under the key.</summary>
            public void Set(Key key, object value)
            {
                mValues[key] = value;
            }

            public object Get(Key key) => key != null && mValues.TryGetValue(key, out var value) ? value : null;

            public void SetTag(Java.Lang.Object tag)
            {
                mTag = tag;
            }

            public CaptureRequest Build() => new CaptureRequest(new Dictionary<Key, object>(mValues), new List<Android.Views.Surface>(mTargets), mTag);
        }
    }

    public class CaptureResult : Java.Lang.Object
    {
        public sealed class Key : CameraMetadataKey
        {
            internal Key(string name) : base(name) { }
        }

        public static Key ControlAeState { get; } = new Key("android.control.aeState");
        public static Key ControlAfState { get; } = new Key("android.control.afState");

        private readonly Dictionary<Key, Java.Lang.Object> mValues = new Dictionary<Key, Java.Lang.Object>();

        internal CaptureResult() { }

        public Java.Lang.Object Get(Key key) => key != null && mValues.TryGetValue(key, out var value) ? value : null;
    }

    public sealed class TotalCaptureResult : CaptureResult
    {
        private TotalCaptureResult() { }
    }

    public class CaptureFailure : Java.Lang.Object
    {
        private CaptureFailure() { }

        public int Reason { get; }
    }
}

namespace Android.Hardware.Camera2.Params
{
    public sealed class MeteringRectangle : Java.Lang.Object
    {
        public const int MeteringWeightMax = 1000;

        /// <summary>
        /// No argument is checked: Android throws IllegalArgumentException for a negative x, y,
        /// width, height or weight, and for a weight above MeteringWeightMax.
        /// </summary>
        public MeteringRectangle(int x, int y, int width, int height, int meteringWeight)
        {
            X = x;
            Y = y;
            Width = width;
            Height = height;
            MeteringWeight = meteringWeight;
        }

        public int X { get; }
        public int Y { get; }
        public int Width { get; }
        public int Height { get; }
        public int MeteringWeight { get; }
    }

    public sealed class StreamConfigurationMap : Java.Lang.Object
    {
        private StreamConfigurationMap() { }

        /// <summary>
        /// Every format gives an empty array here; Android answers null for a format the camera
        /// cannot output.
        /// </summary>
        public Android.Util.Size[] GetOutputSizes(int format) => new Android.Util.Size[0];

        public Android.Util.Size[] GetOutputSizes(Java.Lang.Class klass) => new Android.Util.Size[0];
    }
}
