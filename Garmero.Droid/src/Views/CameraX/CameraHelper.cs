/*
 * Static camera helpers with no shared state, so they can be called in any order. One checks the
 * camera permission against the application context. One picks between the CameraX 4:3 and 16:9
 * aspect ratios for a given size. One lists the lens facing reported by each camera that the
 * Camera2 CameraManager knows about.
 */
using System.Collections.Generic;
using System.Linq;
using AndroidX.Core.Content;
using AndroidX.Camera.Core;
using Android;
using Android.App;
using Android.Runtime;
using Java.Lang;
using Android.Hardware.Camera2;
using Android.Content;
using Android.Graphics;
using Android.Content.PM;
using Java.Interop;
using JavaMath = Java.Lang.Math;

namespace Garmero.Droid.Views.CameraX
{
    public static class CameraHelper
    {
        const double RATIO_4_3_VALUE = 4.0 / 3.0;
        const double RATIO_16_9_VALUE = 16.0 / 9.0;

        public static bool HasPermission()
        {
            // Only an explicit Denied state counts as missing permission; any other result is
            // treated as granted.
            return ContextCompat.CheckSelfPermission(Application.Context, Manifest.Permission.Camera) != Permission.Denied;
        }

        internal static int FindMostSuitableAspectRatio(int width, int height)
        {
            // The long side is divided by the short side, so portrait and landscape sizes give the
            // same ratio. For example, 1080x1920 gives 1.777, which is nearer to 16/9 (1.777) than
            // to 4/3 (1.333), so the result is Ratio169. Because the test uses <=, an exact tie
            // goes to 4:3.
            var previewRatio = (double)JavaMath.Max(width, height) / JavaMath.Min(width, height);
            if (JavaMath.Abs(previewRatio - RATIO_4_3_VALUE) <= JavaMath.Abs(previewRatio - RATIO_16_9_VALUE))
            {
                return AspectRatio.Ratio43;
            }
            return AspectRatio.Ratio169;
        }

        public static List<LensFacing> FindAvailableLensFacings()
        {
            var availableLensFacings = new List<LensFacing>();
            var manager = (CameraManager)Application.Context.GetSystemService(Context.CameraService);
            foreach (var cameraId in manager.GetCameraIdList())
            {
                var characteristics = manager.GetCameraCharacteristics(cameraId);
                // Cameras that report no lens facing are skipped, and duplicates are kept, so a
                // device with two back cameras yields the same facing twice.
                if (characteristics?.Get(CameraCharacteristics.LensFacing) is Integer lensInt)
                {
                    availableLensFacings.Add((LensFacing)(int)lensInt);
                }
            }

            return availableLensFacings;
        }
    }
}
