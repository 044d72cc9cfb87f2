/*
 * A frame layout styled from XML attributes. It reads corner radii, stroke, shape and background
 * from the attribute set and applies each through view extension methods.
 */
using Android.Content;
using Android.Util;
using Android.Views;
using Android.Widget;
using Garmero.Core;
using Garmero.Droid.Utils.Views;


namespace Garmero.Droid
{
    public class GarmeroFrameLayout: FrameLayout
    {
        public GarmeroFrameLayout(Context context,  IAttributeSet attrs):base(context, attrs)
        {
            var typedArray = context.ObtainStyledAttributes(attrs, Resource.Styleable.GarmeroFrameLayout, 0, 0);

            var topLeft = typedArray.GetInteger(Resource.Styleable.GarmeroFrameLayout_android_topLeftRadius, 0);
            var topRigth = typedArray.GetInteger(Resource.Styleable.GarmeroFrameLayout_android_topRightRadius, 0);
            var bottomRight = typedArray.GetInteger(Resource.Styleable.GarmeroFrameLayout_android_bottomRightRadius, 0);
            var bottomLeft = typedArray.GetInteger(Resource.Styleable.GarmeroFrameLayout_android_bottomLeftRadius, 0);

            // -1 means no single radius was given, and then the four per-corner values are used,
            // each defaulting to 0.
            var cornerRadius = typedArray.GetInteger(Resource.Styleable.GarmeroFrameLayout_cornerRadius, -1);
            var strokeSize = typedArray.GetInteger(Resource.Styleable.GarmeroFrameLayout_strokeSize, -1);
            var strokeColor = typedArray.GetColor(Resource.Styleable.GarmeroFrameLayout_strokeColor, Android.Graphics.Color.White);
            var shapeType = typedArray.GetString(Resource.Styleable.GarmeroFrameLayout_shapeType, null);

            if (cornerRadius != -1)
                this.SetRadius(cornerRadius);
            else
                this.SetRadius(topLeft, topRigth, bottomRight, bottomLeft);

            // A stroke is drawn only when strokeSize is set, and its color defaults to white.
            if (strokeSize != -1)
                this.SetStroke(strokeSize, strokeColor);

            // The name is lowercased and then given a capital first letter before being parsed as
            // ShapeType, so "OVAL" and "oval" both become "Oval".
            if(shapeType.IsNotNull() )
                this.SetShape(shapeType.ToLower().FirstCharToUpper().GetEnum<Android.Graphics.Drawables.ShapeType>());


            var backgroundDrawable = typedArray.GetDrawable(Resource.Styleable.GarmeroFrameLayout_android_background, Resource.Styleable.GarmeroFrameLayout_backgroundDrawable);

            // The background is replaced only when a drawable was found.
            if (backgroundDrawable.IsNotNull())
                Background = backgroundDrawable;
        }
    }
}
