/*
 * A single clickable star in a rating row. It switches between a filled and an outlined star image
 * drawn in the attention color. It derives its one-based rating value from its position in the
 * parent layout. A click only reports the star to its listener, which decides which stars to fill.
 */
using Android.Content;
using Android.Util;
using Android.Views;
using Android.Widget;
using Garmero.Core;

namespace Garmero.Droid
{
    public class StarView : FrameLayout, View.IOnClickListener
    {
        /// <summary>
        /// Public selection flag; StarsView reads it to check whether any star is chosen.
        /// </summary>
        public bool StarSelected;
        private ImageView starImage;
        private OnStarSelectedListener onStarSelectedListener;

        /// <summary>
        /// One-based position among the parent's children, so the third star gives 3. If the index
        /// lookup throws, the value falls back to 1.
        /// </summary>
        public int Rate
        {
            get
            {
                try
                {
                    return this.GetIndex() + 1;
                }
                catch
                {
                    return 1;
                }
            }
        }

        public StarView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Init(context);
        }

        public StarView(Context context) : base(context)
        {
            Init(context);
        }

        public void Init(Context context)
        {
            View view = LayoutInflater.FromContext(context).Inflate(Resource.Layout.view_star, this, true);
            starImage = view.FindViewById<ImageView>(Resource.Id.starImage);
            // Every star starts outlined.
            SetStarSelected(false);
            view.SetOnClickListener(this);
        }

        public void SetStarSelected(bool selected)
        {
            StarSelected = selected;

            if (selected)
            {
                starImage.SetImageDrawable(DrawableUtils.GetDrawable(Resource.Drawable.ic_star_filled_24dp, ColorUtils.ATTENTION));
            }
            else
            {
                starImage.SetImageDrawable(DrawableUtils.GetDrawable(Resource.Drawable.ic_star_border_24dp, ColorUtils.ATTENTION));
            }
        }

        public void OnClick(View v)
        {
            // Needs a listener to have been set, as StarsView does for each star it creates.
            onStarSelectedListener.OnStarSelected(this);
        }

        public void SetOnStarSelectedListener(OnStarSelectedListener onStarSelectedListener)
        {
            this.onStarSelectedListener = onStarSelectedListener;
        }
    }
}
