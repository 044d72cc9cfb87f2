/*
 * Holds a width and height as a Java object built from either Android size type, with helpers that
 * convert whole lists and arrays while keeping their order.
 */
using Android.Annotation;
using Android.Hardware.Camera2.Params;
using Android.Util;
using System.Collections.Generic;
using Java.Lang;

namespace Garmero.Droid
{
    public class Size : Object
    {
        public new int Width { get; set; }
        public new int Height { get; set; }

        public Size()
        {
            Width = 0;
            Height = 0;
        }
        
        public Size(int width, int height)
        {
            Width = width;
            Height = height;
        }
        
        /// <summary>
        /// Android.Util.Size arrived with API 21, so its overloads carry TargetApi 21, while the
        /// Camera.Size ones do not.
        /// </summary>
        [TargetApi(Value = 21)]
        public Size(Android.Util.Size size)
        {
            Width = size.Width;
            Height = size.Height;
        }

        public Size(Android.Hardware.Camera.Size size)
        {
            Width = size.Width;
            Height = size.Height;
        }
        
        /// <summary>
        /// Returns null for a null list rather than an empty one, so callers must check. Order is
        /// kept: for example, [640x480, 1280x720] yields two items in that order.
        /// </summary>
        [TargetApi(Value = 21)]
        public static List<Size> FromList2(List<Android.Util.Size> sizes)
        {
            if (sizes == null) return null;
            
            var newSizes = new List<Size>();
            
            foreach (var size in sizes)
            {
                newSizes.Add(new Size(size));
            }
            
            return newSizes;
        }
        
        /// <summary>
        /// Same conversion as FromList2, for the older Camera.Size type; a null element throws when
        /// its Width is read.
        /// </summary>
        public static List<Size> FromList(IList<Android.Hardware.Camera.Size> sizes)
        {
            if (sizes == null) return null;
            
            var newSizes = new List<Size>();
            
            foreach (var size in sizes)
            {
                newSizes.Add(new Size(size));
            }
            
            return newSizes;
        }
        
        [TargetApi(Value = 21)]
        public static Size[] FromArray2(Android.Util.Size[] sizes)
        {
            if (sizes == null) return null;
            
            var newSizes = new Size[sizes.Length];
            
            for (var i = 0; i < sizes.Length; i++)
                newSizes[i] = new Size(sizes[i]);
            
            return newSizes;
        }
        
        /// <summary>
        /// Same as FromArray2 for Camera.Size; an empty array gives an empty array.
        /// </summary>
        public static Size[] FromArray(Android.Hardware.Camera.Size[] sizes)
        {
            if (sizes == null) return null;
            
            var newSizes = new Size[sizes.Length];
            
            for (var i = 0; i < sizes.Length; i++)
                newSizes[i] = new Size(sizes[i]);
            
            return newSizes;
        }
        
    }
}
