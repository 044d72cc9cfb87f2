/*
 * Loads drawable resources by name or id through the app-wide GarmeroAndroid.Context, wraps them
 * with DrawableCompat and can tint them with a Color or with a colour named through ColorUtils.
 * The tinting overloads build on the untinted loaders: they load, mutate, tint, then mutate again.
 * The data-based methods turn a data string into an icon name with DesignValues.GetIcon and, in
 * one variant, into an optional tint with ColorUtils.GetColorFromData. The remaining extension
 * methods add strokes to GradientDrawable backgrounds, tint any drawable, and draw drawables into
 * bitmaps.
 */
using System;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using AndroidX.Core.Content.Resources;
using AndroidX.Core.Graphics.Drawable;

namespace Garmero.Droid
{
    public static class DrawableUtils
    {
        /// <summary>
        /// Returns 0 both when GetIdentifier finds no drawable of that name and when the lookup
        /// throws, so callers can test for 0 without catching.
        /// </summary>
        public static int GetDrawableResId(string iconName)
        {
            try
            {
                Context context = GarmeroAndroid.Context;
                return context.Resources.GetIdentifier(iconName, "drawable", context.PackageName);
            }
            catch
            {
                return 0;
            }
        }

        /// <summary>
        /// Resolves the name the same way as GetDrawableResId but without its try/catch; an unknown
        /// name gives id 0, which is passed straight to ResourcesCompat.GetDrawable.
        /// </summary>
        public static Drawable GetDrawable(string iconName)
        {
            Context context = GarmeroAndroid.Context;
            var resId = context.Resources.GetIdentifier(iconName, "drawable", context.PackageName);

            var drawable = ResourcesCompat.GetDrawable(context.Resources, resId, null);
            if (Build.VERSION.SdkInt < BuildVersionCodes.Lollipop)
            {
                drawable = ResourcesCompat.GetDrawable(context.Resources, resId, null);
            }

            // Wrap lets the DrawableCompat.SetTint calls in the overloads below work on platforms
            // that lack native drawable tinting.
            drawable = DrawableCompat.Wrap(drawable);
            return drawable;
        }

        public static Drawable GetDrawable(int resId)
        {
            Context context = GarmeroAndroid.Context;

            var drawable = ResourcesCompat.GetDrawable(context.Resources, resId, null);
            if (Build.VERSION.SdkInt < BuildVersionCodes.Lollipop)
            {
                drawable = ResourcesCompat.GetDrawable(context.Resources, resId, null);
            }

            drawable = DrawableCompat.Wrap(drawable);

            return drawable;
        }

        /// <summary>
        /// The tint goes on a mutated copy of the wrapped drawable from GetDrawable(int), so other
        /// drawables loaded from the same resource keep their colour.
        /// </summary>
        public static Drawable GetDrawable(int resId, Color color)
        {
            Drawable drawable = GetDrawable(resId).Mutate();
            DrawableCompat.SetTint(drawable, color);
            return drawable.Mutate();
        }

        /// <summary>
        /// Mutate comes before SetTint, so the tint does not reach the shared state of other
        /// drawables loaded from this resource.
        /// </summary>
        public static Drawable GetDrawable(int resId, string colorName)
        {
            Drawable drawable = GetDrawable(resId).Mutate();
            Color color = ColorUtils.GetColor(colorName);
            DrawableCompat.SetTint(drawable, color);

            return drawable.Mutate();
        }

        /// <summary>
        /// Same load, mutate and tint sequence as the id overloads, but the drawable is found by
        /// resource name through GetDrawable(string).
        /// </summary>
        public static Drawable GetDrawable(string iconName, string colorName)
        {
            Drawable drawable = GetDrawable(iconName).Mutate();
            Color color = ColorUtils.GetColor(colorName);
            DrawableCompat.SetTint(drawable, color);

            return drawable.Mutate();
        }

        /// <summary>
        /// Without a colour in the data this returns the same untinted drawable as
        /// GetDrawable(iconName); with one, it loads by id directly, skipping GetDrawable's version
        /// check, and tints a mutated wrapper with that colour.
        /// </summary>
        public static Drawable GetDrawableFromDataWithColor(string data)
        {
            Context context = GarmeroAndroid.Context;

            string iconName = DesignValues.GetIcon(data);
            Color? colorFromData = ColorUtils.GetColorFromData(data);
            if (colorFromData == null)
            {
                return GetDrawable(iconName);
            }

            Color color = colorFromData.Value;
            var resId = context.Resources.GetIdentifier(iconName, "drawable", context.PackageName);
            var originalDrawable = ResourcesCompat.GetDrawable(context.Resources, resId, null);

            var drawable = DrawableCompat.Wrap(originalDrawable).Mutate();
            DrawableCompat.SetTint(drawable, color);
            return drawable.Mutate();
        }

        /// <summary>
        /// Mutates before tinting, so the colour does not show on other drawables sharing this
        /// resource's state.
        /// </summary>
        public static Drawable GetDrawableFromData(string data, Color color)
        {
            // The colour passed here is the only tint: the data-only overload reads just the icon
            // name from data, never a colour it may hold.
            Drawable drawable = GetDrawableFromData(data).Mutate();
            DrawableCompat.SetTint(drawable, color);

            return drawable.Mutate();
        }

        /// <summary>
        /// Only the icon part of data is used; the drawable is wrapped but neither mutated nor
        /// tinted.
        /// </summary>
        public static Drawable GetDrawableFromData(string data)
        {
            Context context = GarmeroAndroid.Context;

            string iconName = DesignValues.GetIcon(data);
            var resId = context.Resources.GetIdentifier(iconName, "drawable", context.PackageName);
            var originalDrawable = ResourcesCompat.GetDrawable(context.Resources, resId, null);

            return DrawableCompat.Wrap(originalDrawable);
        }

        /// <summary>
        /// Draws the drawable at its intrinsic size into a new ARGB_8888 bitmap; unlike ToBitmap
        /// there is no fallback to 1 pixel, so a drawable reporting no intrinsic size (-1) makes
        /// Bitmap.CreateBitmap throw.
        /// </summary>
        [Obsolete]
        public static Bitmap GetBitmapFromVectorDrawable(Context context, int drawableId)
        {
            var drawable = AndroidX.Core.Content.ContextCompat.GetDrawable(context, drawableId);

            // Below Lollipop the drawable is wrapped and mutated before drawing; on later versions
            // the loaded drawable is drawn as it is.
            if (Build.VERSION.SdkInt < BuildVersionCodes.Lollipop)
            {
                drawable = DrawableCompat.Wrap(drawable).Mutate();
            }

            var bitmap = Bitmap.CreateBitmap(drawable.IntrinsicWidth, drawable.IntrinsicHeight, Bitmap.Config.Argb8888);
            var canvas = new Canvas(bitmap);
            drawable.SetBounds(0, 0, canvas.Width, canvas.Height);
            drawable.Draw(canvas);

            return bitmap;
        }

        public static void SetStroke(this Android.Graphics.Drawables.Drawable drawable, int dip, string colorName)
        {
            SetStroke(drawable, dip, ColorUtils.GetColor(colorName));
        }

        /// <summary>
        /// The drawable must be a GradientDrawable or the cast throws InvalidCastException; dip is
        /// converted to pixels, and Mutate keeps the stroke off drawables that share this
        /// resource's state.
        /// </summary>
        public static void SetStroke(this Android.Graphics.Drawables.Drawable drawable, int dip, Color color)
        {
            GradientDrawable drawable1 = (GradientDrawable)drawable;
            drawable1.Mutate();
            drawable1.SetStroke(PixelConvert.DpToPx(dip), color);
        }

        public static void SetColor(this Android.Graphics.Drawables.Drawable drawable, string colorName)
        {
            SetColor(drawable, ColorUtils.GetColor(colorName));
        }

        /// <summary>
        /// Callers should keep the returned drawable: on platforms without native tinting Wrap can
        /// return a new wrapper, and the tint is set on that object.
        /// </summary>
        public static Drawable SetColor(this Android.Graphics.Drawables.Drawable drawable, Color color)
        {
            drawable = DrawableCompat.Wrap(drawable);
            drawable = drawable.Mutate();
            DrawableCompat.SetTint((Drawable) drawable, (int) color);
            return drawable;
        }

        /// <summary>
        /// A BitmapDrawable hands back its existing Bitmap instead of drawing a new one.
        /// </summary>
        public static Bitmap ToBitmap(this Android.Graphics.Drawables.Drawable drawable)
        {
            if (drawable is BitmapDrawable)
            {
                return ((BitmapDrawable)drawable).Bitmap;
            }

            // We ask for the bounds if they have been set as they would be most
            // correct, then we check we are  > 0
            var width = !drawable.Bounds.IsEmpty ? drawable.Bounds.Width() : drawable.IntrinsicWidth;
            // Example: empty bounds with IntrinsicWidth -1 and IntrinsicHeight 24 give a 1x24
            // bitmap; bounds of 0,0,48,32 give 48x32 whatever the intrinsic size.
            var height = !drawable.Bounds.IsEmpty ? drawable.Bounds.Height() : drawable.IntrinsicHeight;

            // Now we check we are > 0
            var bitmap = Bitmap.CreateBitmap(width <= 0 ? 1 : width, height <= 0 ? 1 : height, Bitmap.Config.Argb8888);
            var canvas = new Canvas(bitmap);
            // This overwrites the drawable's own bounds with the bitmap size, and they stay that
            // way after return.
            drawable.SetBounds(0, 0, canvas.Width, canvas.Height);
            drawable.Draw(canvas);

            return bitmap;
        }

        /// <summary>
        /// Extension on a resource id: tries VectorDrawableCompat with the current theme first and
        /// mutates the result, so a tint set here does not reach other loads of the same vector.
        /// </summary>
        public static Android.Graphics.Drawables.Drawable GetDrawableCompat(this int resId, Color? color = null)
        {
            Context context = GarmeroAndroid.Context;

            var drawable = AndroidX.VectorDrawable.Graphics.Drawable.VectorDrawableCompat.Create(context.Resources, resId, context.Theme)?.Mutate();

            // Falls back to plain loading when the vector load fails, and returns null if that fails
            // too.
            if (drawable == null)
            {
                try
                {
                    if (color != null)
                    {
                        return GetDrawable(resId, color.Value);
                    }

                    return GetDrawable(resId);
                }
                catch
                {
                    return null;
                }
            }

            // A failed vector load has been handled above, so drawable is not null here.
            if (color != null)
            {
                // The vector path tints the mutated VectorDrawableCompat directly, without
                // DrawableCompat.Wrap; a null colour leaves it untinted.
                DrawableCompat.SetTint(drawable, color.Value);
            }

            return drawable;
        }
    }
}
