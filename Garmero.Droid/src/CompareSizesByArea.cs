/*
 * Orders Android Size objects by pixel area for Java comparators, widening the width to long
 * before multiplying so large products cannot overflow int.
 */
using Android.Util;
using Java.Lang;
using Java.Util;
using System;

namespace Garmero.Droid
{
    public class CompareSizesByArea : Java.Lang.Object, IComparator
    {
        public int Compare(Java.Lang.Object lhs, Java.Lang.Object rhs)
        {
            Size a = (Size)lhs;
            Size b = (Size)rhs;
            return Long.Signum((long)a.Width * a.Height - (long)b.Width * b.Height);
        }
    }
}
