/*
 * A RelativeLayout that shows a colour swatch with a title, set from XML attributes or from
 * SetColor; the Color property records the colour the swatch shows.
 */
using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace Garmero.Droid
{
    public class ColorItemView : RelativeLayout
    {
        public Color Color { get; private set; }

        private readonly Activity Activity;
        private readonly LinearLayout colorLayout;
        private readonly View view;
        private readonly TextView titleText;

        public ColorItemView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            // The cast throws unless the view is inflated with an Activity context.
            Activity = (Activity)context;
            view = Activity.LayoutInflater.Inflate(Resource.Layout.dialog_color_item, this);

            titleText = view.FindViewById<TextView>(Resource.Id.textViewTitle);
            colorLayout = view.FindViewById<LinearLayout>(Resource.Id.linearLayoutColor);

            if (attrs != null)
            {
                // Index 0 is read as the colour and index 1 as the title resource; the finally
                // block recycles the TypedArray even if a read throws.
                TypedArray a = context.ObtainStyledAttributes(attrs, Resource.Styleable.ColorItemView, 0, 0);
                try
                {
                    var titleResourceKey = a.GetResourceId(1, 0);
                    // Falls back to white when the attribute is absent.
                    Color = a.GetColor(0, (int)Color.White);

                    colorLayout.SetBackgroundColor(Color);
                    // A resource id of 0 means no title was given, so the layout's own text stays.
                    if (titleResourceKey != 0)
                        titleText.SetText(titleResourceKey);
                }
                finally
                {
                    a.Recycle();
                }
            }
        }

        /// <summary>
        /// Updates the property and the background together so they stay in step.
        /// </summary>
        public void SetColor(Color color)
        {
            Color = color;
            colorLayout.SetBackgroundColor(color);
        }
    }
}
