/*
 * A FrameLayout that can load its content from a layout attribute in XML, or from code through
 * SetLayout.
 */
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using AndroidX.CoordinatorLayout.Widget;
using JavaObject = Java.Lang.Object;
using System;
using Garmero.Droid;
using Garmero.Droid.Utils;
using Android.Content.Res;

namespace Garmero.Droid
{
    /// <summary>
    /// Container that inflates the layout named in its GarmeroViewInflater XML attribute, or stays
    /// empty if none is given.
    /// </summary>
    public class GarmeroViewInflater : FrameLayout
    {
        private readonly Context mContext;

        public GarmeroViewInflater(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            mContext = context;

            TypedArray a = context.ObtainStyledAttributes(attrs, Resource.Styleable.GarmeroViewInflater);
            // Index 0 of the GarmeroViewInflater styleable; -1 means the attribute is absent.
            int layout = a.GetResourceId(0, -1);

            if (layout != -1)
            {
                Inflate(context, layout, this);
            }
        }

        /// <summary>
        /// Inflates into this container, adding to whatever children are already there rather than
        /// replacing them.
        /// </summary>
        public void SetLayout(int resId)
        {
            Inflate(mContext, resId, this);
        }
    }
}
