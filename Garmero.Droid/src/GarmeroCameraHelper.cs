/*
 * Picks camera output sizes and finds the front camera id for the Android Camera2 code.
 * GetPictureSize maps a quality constant onto sizes ordered by CompareSizesByArea.
 * GetOptimalPreviewSize prefers sizes near a target aspect ratio and then the closest height.
 * ChooseOptimalSize needs an exact aspect match and a minimum size, and serves as the camera
 * class's fallback. No method keeps state between calls.
 */
using Android.Hardware.Camera2;
using Android.Hardware.Camera2.Params;
using Android.Media;
using Android.Runtime;
using Garmero.Core;
using Garmero.Core.Managers;
using Java.Util;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Garmero.Droid
{
    class GarmeroCameraHelper
    {
        /// <summary>
        /// A null or empty array returns null, and a single entry is returned as is. A quality
        /// constant that matches no branch leaves result at default(Size), which is null because
        /// Size is a reference type here.
        /// </summary>
        public static Size GetPictureSize(Size[] sizes, int mediaQuality)
        {
            if (sizes == null || sizes.Length == 0)
            {
                return null;
            }

            var list = sizes.ToList();
            if (list.Count == 1)
            {
                return list[0];
            }

            var result = default(Size);

            var maxSize = (Size)Collections.Max(list, new CompareSizesByArea());
            var minSize = (Size)Collections.Min(list, new CompareSizesByArea());
            // The index picks below assume list is in the comparator's ascending order after this
            // call; maxSize and minSize come straight from the comparator.
            Collections.Sort(list, new CompareSizesByArea());

            if (mediaQuality == GarmeroCameraMediaQuality.MEDIA_QUALITY_HIGHEST)
            {
                result = maxSize;
            }
            else if (mediaQuality == GarmeroCameraMediaQuality.MEDIA_QUALITY_LOW)
            {
                if (list.Count == 2)
                {
                    result = minSize;
                }
                else
                {
                    // With 8 sizes, medium = 4 and range = (8 - 4) / 2 = 2, so LOW takes list[3],
                    // HIGH below takes list[8 - 2 - 1] = list[5] and MEDIUM takes list[4].
                    var medium = list.Count / 2;
                    var range = (list.Count - medium) / 2;
                    result = list[range + 1];
                }
            }
            else if (mediaQuality == GarmeroCameraMediaQuality.MEDIA_QUALITY_HIGH)
            {
                if (list.Count == 2)
                {
                    result = maxSize;
                }
                else
                {
                    var medium = list.Count / 2;
                    var range = (list.Count - medium) / 2;
                    result = list[list.Count - range - 1];
                }
            }
            else if (mediaQuality == GarmeroCameraMediaQuality.MEDIA_QUALITY_MEDIUM)
            {
                if (list.Count == 2)
                {
                    result = minSize;
                }
                else
                {
                    var medium = list.Count / 2;
                    result = list[medium];
                }
            }
            else if (mediaQuality == GarmeroCameraMediaQuality.MEDIA_QUALITY_LOWEST)
            {
                result = minSize;
            }
            else if (mediaQuality == GarmeroCameraMediaQuality.VIDEO_QUALITY_LOW)
            {
                // Takes the second entry in order; if indexing throws, it retries with
                // MEDIA_QUALITY_LOW on the original array.
                try
                {
                    if (list.Count < 2)
                    {
                        return list.Last();
                    }

                    return list[1];
                }
                catch
                {
                    result = GetPictureSize(sizes, GarmeroCameraMediaQuality.MEDIA_QUALITY_LOW);
                }
            }

            return result;
        }

        /// <summary>
        /// A null array gives null. Sizes whose Width/Height differs from height/width by more than
        /// 0.1 are skipped, and among the rest the height nearest the passed height wins, with ties
        /// keeping the earlier size. Example: width 1080 and height 1920 give a ratio of about
        /// 1.78, so 1920x1080 qualifies.
        /// </summary>
        public static Size GetOptimalPreviewSize(Size[] sizes, int width, int height)
        {
            if (sizes == null)
            {
                return null;
            }

            double ASPECT_TOLERANCE = 0.1;
            double targetRatio = (double)height / width;

            Size optimalSize = null;
            double minDiff = Double.MaxValue;

            int targetHeight = height;

            foreach (Size size in sizes)
            {
                if (Math.Abs((double)size.Width / size.Height - targetRatio) > ASPECT_TOLERANCE)
                    continue;
                if (Math.Abs(size.Height - targetHeight) < minDiff)
                {
                    optimalSize = size;
                    minDiff = Math.Abs(size.Height - targetHeight);
                }
            }

            // When no size fits the ratio, only closeness of height counts, so a non-empty array
            // always yields a size.
            if (optimalSize == null)
            {
                minDiff = Double.MaxValue;
                foreach (Size size in sizes)
                {
                    if (Math.Abs(size.Height - targetHeight) < minDiff)
                    {
                        optimalSize = size;
                        minDiff = Math.Abs(size.Height - targetHeight);
                    }
                }
            }

            return optimalSize;
        }

        /// <summary>
        /// Keeps choices whose height equals Width * h / w in integer math and that are at least
        /// width by height, then returns the smallest by the comparator, or null. Example: aspect
        /// 4000x3000 accepts 1600x1200, since 1600 * 3000 / 4000 = 1200.
        /// </summary>
        public static Size ChooseOptimalSize(Size[] choices, int width, int height, Size aspectRatio)
        {
            var bigEnough = new List<Size>();

            int w = aspectRatio.Width;
            int h = aspectRatio.Height;

            foreach (Size option in choices)
            {
                if (option.Height == option.Width * h / w && option.Width >= width && option.Height >= height)
                {
                    bigEnough.Add(option);
                }
            }

            if (bigEnough.Count > 0)
            {
                return (Size)Collections.Min(bigEnough, new CompareSizesByArea());
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Returns the first id whose LensFacing is Front. It returns null when no camera faces
        /// front, or when any call throws, after reporting the error.
        /// </summary>
        public static string GetFrontCameraId(CameraManager cameraManager)
        {
            try
            {
                foreach (var cameraId in cameraManager.GetCameraIdList())
                {
                    var cameraCharacteristics = cameraManager.GetCameraCharacteristics(cameraId);

                    var lensFacing = (LensFacing)(int)ObjectUtils.Cast<Java.Lang.Integer>(cameraCharacteristics.Get(CameraCharacteristics.LensFacing));

                    if (lensFacing == LensFacing.Front)
                        return cameraId;
                }
            }
            catch (Exception e)
            {
                MobileAlertManager.Alert(e, $"{nameof(GarmeroCameraHelper)}.GetCameraFrontId");
            }

            return null;
        }
    }
}
