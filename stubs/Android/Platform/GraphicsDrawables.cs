// Stands in for Mono.Android's Android.Graphics.Drawables: drawables that keep their bounds,
// colours, stroke, shape and filters. Nothing is painted.
using Android.Graphics;

namespace Android.Graphics.Drawables
{
    public enum ShapeType
    {
        Rectangle = 0,
        Oval = 1,
        Line = 2,
        Ring = 3
    }

    public abstract class Drawable : Java.Lang.Object
    {
        private Rect mBounds = new Rect();

        public Rect Bounds
        {
            get => mBounds;
            set => mBounds = value ?? new Rect();
        }

        public virtual int IntrinsicWidth => -1;
        public virtual int IntrinsicHeight => -1;
        public ColorFilter ColorFilter { get; private set; }
        public int? Tint { get; private set; }

        public void SetBounds(int left, int top, int right, int bottom)
        {
            mBounds = new Rect(left, top, right, bottom);
        }

        public virtual Drawable Mutate() => this;

        public virtual void Draw(Canvas canvas)
        {
        }

        public virtual void SetColorFilter(ColorFilter colorFilter)
        {
            ColorFilter = colorFilter;
        }

        public virtual void SetColorFilter(Color color, PorterDuff.Mode mode)
        {
            ColorFilter = new PorterDuffColorFilter(color, mode);
        }

        public virtual void SetTint(int tintColor)
        {
            Tint = tintColor;
        }
    }

    public class ColorDrawable : Drawable
    {
        public ColorDrawable() { }

        public ColorDrawable(Color color)
        {
            Color = color;
        }

        public Color Color { get; set; }
    }

    public class BitmapDrawable : Drawable
    {
        public BitmapDrawable(Bitmap bitmap)
        {
            Bitmap = bitmap;
        }

        /// <summary>
        /// The resources are ignored: Android scales IntrinsicWidth and IntrinsicHeight from the
        /// bitmap's density to the density of the resources, while here they are the bitmap's raw
        /// pixel size.
        /// </summary>
        public BitmapDrawable(Android.Content.Res.Resources res, Bitmap bitmap) : this(bitmap) { }

        public Bitmap Bitmap { get; }

        public override int IntrinsicWidth => Bitmap?.Width ?? -1;
        public override int IntrinsicHeight => Bitmap?.Height ?? -1;
    }

    public class GradientDrawable : Drawable
    {
        public GradientDrawable() { }

        public ShapeType Shape { get; private set; }
        public Android.Graphics.Color? Color { get; private set; }
        public Android.Content.Res.ColorStateList ColorStateList { get; private set; }
        public int StrokeWidth { get; private set; }
        public Android.Graphics.Color? StrokeColor { get; private set; }
        public float[] CornerRadii { get; private set; }

        public void SetShape(ShapeType shape)
        {
            Shape = shape;
        }

        public void SetColor(Android.Graphics.Color argb)
        {
            Color = argb;
            ColorStateList = null;
        }

        public void SetColor(int argb) => SetColor(new Android.Graphics.Color(argb));

        public void SetColor(Android.Content.Res.ColorStateList colorStateList)
        {
            ColorStateList = colorStateList;
            Color = null;
        }

        public void SetStroke(int width, Android.Graphics.Color color)
        {
            StrokeWidth = width;
            StrokeColor = color;
        }

        public void SetStroke(int width, int color) => SetStroke(width, new Android.Graphics.Color(color));

        public void SetCornerRadii(float[] radii)
        {
            CornerRadii = radii;
        }
    }

    public class LayerDrawable : Drawable
    {
        public LayerDrawable(Drawable[] layers)
        {
            Layers = layers ?? new Drawable[0];
        }

        public Drawable[] Layers { get; }

        /// <summary>No layer is given an id on the stand-in.</summary>
        public Drawable FindDrawableByLayerId(int id) => null;
    }
}
