/*
 * A horizontal row of StarView children. The star count comes from the StarsView styleable
 * attribute and defaults to 5. Each star reports its clicks back to this view, which fills every
 * star up to the clicked one and stores that rating in StarSelected. RateDialog reads StarSelected
 * and AnyStarSelected to get the user's choice.
 */
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Util;
using Android.Widget;
using Garmero.Core;

namespace Garmero.Droid
{
    public class StarsView : LinearLayout, OnStarSelectedListener
    {
        public List<StarView> Stars;
        public int StarSelected { get; set; }

        private int starCount = 5;

        public StarsView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Init(context, attrs);
        }

        public StarsView(Context context) : base(context)
        {
            Init(context, null);
        }

        public void Init(Context context, IAttributeSet attrs)
        {
            var typedArray = context.ObtainStyledAttributes(attrs, Resource.Styleable.StarsView);

            try
            {
                // Reads index 0 of the StarsView styleable. With no attributes, as the code-only
                // constructor passes, the default of 5 applies.
                starCount = typedArray.GetInt(0, 5);
            }
            finally
            {
                // Recycled in finally, so the typed array is returned even if reading fails.
                typedArray.Recycle();
            }

            Orientation = Orientation.Horizontal;
            WeightSum = starCount;

            for (int i = 0; i < starCount; i++)
            {
                StarView starView = new StarView(context);
                starView.SetOnStarSelectedListener(this);

                this.AddView(starView);
            }

            // Captures the stars in child order; each star's Rate depends on that order.
            Stars = this.ToList<StarView>();
        }

        public bool AnyStarSelected()
        {
            return Stars.Any(arg => arg.StarSelected);
        }

        public void OnStarSelected(StarView star)
        {
            SetStarSelected(star.Rate);
        }

        /// <summary>
        /// Fills each star whose Rate is at most rate and clears the others. For example, rate 3 of
        /// 5 fills stars 1 to 3, and rate 0 clears them all, so AnyStarSelected becomes false.
        /// </summary>
        public void SetStarSelected(int rate)
        {
            foreach (StarView starView in Stars)
            {
                if (starView.Rate <= rate)
                {
                    starView.SetStarSelected(true);
                }
                else
                {
                    starView.SetStarSelected(false);
                }
            }

            // Stored as given, without clamping to the star count.
            StarSelected = rate;
        }
    }
}
