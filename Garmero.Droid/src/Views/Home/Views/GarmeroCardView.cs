using System;
using Android.Content;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace Garmero.Droid.Views.Home.Views
{
    /// <summary>
    /// Home panel frame: a header row with the title and option icons, above the children the
    /// layout puts inside it.
    /// </summary>
    public class GarmeroCardView : LinearLayout
    {
        private readonly TextView mTitleText;
        private readonly LinearLayout mHeaderLayout;

        public string Title
        {
            get => mTitleText.Text;
            set => mTitleText.Text = value;
        }

        public GarmeroCardView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Orientation = Orientation.Vertical;

            mHeaderLayout = new LinearLayout(context)
            {
                Orientation = Orientation.Horizontal
            };

            mTitleText = new TextView(context);
            mHeaderLayout.AddView(mTitleText, new LinearLayout.LayoutParams(0, ViewGroup.LayoutParams.WrapContent, 1f));

            // The header is added first, so the children inflated from the layout follow it.
            AddView(mHeaderLayout, new LinearLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent));
        }

        /// <summary>
        /// Adds a tappable icon at the end of the header; icons are placed in the order added.
        /// </summary>
        public void AddIconOption(int iconResId, Action onClick, IconRotation iconRotation = IconRotation.Normal)
        {
            var iconView = new ImageView(Context);
            iconView.SetImageResource(iconResId);
            iconView.Click += (sender, args) => onClick?.Invoke();

            mHeaderLayout.AddView(iconView, new LinearLayout.LayoutParams(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent));
        }
    }
}
