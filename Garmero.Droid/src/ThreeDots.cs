/*
 * Custom RelativeLayout that inflates a three-dot layout into itself, tints the three dots with
 * one shared drawable, and starts hidden. Click listeners and GetView target the first dot's
 * parent view rather than this layout. The Background property reads and writes the inner
 * contentOptions layout's background instead of this view's own.
 */
using Android.Content;
using Android.Widget;
using Android.Util;
using Android.Views;
using Android.Graphics.Drawables;
using Android.Graphics;
using Garmero.Droid.Utils.Views;

namespace Garmero.Droid
{
    public class ThreeDots : RelativeLayout
    {
        private ImageView point1;
        private ImageView point2;
        private ImageView point3;
        private View backgroundView;

        public ThreeDots(Context context) : this(context, null)
        {

        }

        public ThreeDots(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Inflate(context, Resource.Layout.three_dots, this);

            backgroundView = FindViewById<LinearLayout>(Resource.Id.contentOptions);
            point1 = FindViewById<ImageView>(Resource.Id.point1);
            point2 = FindViewById<ImageView>(Resource.Id.point2);
            point3 = FindViewById<ImageView>(Resource.Id.point3);

            // Default tint; callers can retint later with SetDotsColor.
            SetDotsColor(ColorUtils.BLACK_87);

            // Stays hidden until a caller makes it visible.
            this.SetVisible(false);
        }

        public void SetDotsColor(Color color)
        {
            // One drawable instance is shared by all three images.
            Drawable skip = DrawableUtils.GetDrawable(Resource.Drawable.quick_share_three_dots, color);
            point1.SetImageDrawable(skip);
            point2.SetImageDrawable(skip);
            point3.SetImageDrawable(skip);
        }

        /// <summary>
        /// The listener goes to point1's parent instead of this layout, so taps are handled by that
        /// inner view.
        /// </summary>
        public override void SetOnClickListener(IOnClickListener l)
        {
            point1.GetParentView().SetOnClickListener(l);
        }

        public View GetView()
        {
            return point1.GetParentView();
        }

        /// <summary>
        /// Redirects the background to the inner layout, so it is drawn behind the dots rather than
        /// on this RelativeLayout.
        /// </summary>
        public override Drawable Background
        {
            get
            {
                return backgroundView.Background;
            }
            set
            {
                backgroundView.Background = value;
            }
        }
    }
}
