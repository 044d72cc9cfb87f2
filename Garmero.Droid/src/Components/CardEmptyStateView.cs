/*
 * Empty-state view sized for cards, with a smaller heading and image than the full-screen variant.
 * Every constructor runs the same setup.
 */
using Android.Content;
using Android.Util;
using Garmero.Droid.Utils;
using Garmero.Droid.Utils.Views.LayoutParams;
using Garmero.Droid.Views.Components;
using Garmero.Droid.Views.LayoutParams;

namespace Garmero.Droid.Components
{
    public class CardEmptyStateView : BaseEmptyStateView
    {
        public CardEmptyStateView(Context context) : base(context)
        {
            Initialize();
        }

        public CardEmptyStateView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Initialize();
        }

        public CardEmptyStateView(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
        {
            Initialize();
        }

        private void Initialize()
        {
            // The margins are posted so they run on the view's message queue after construction,
            // not inside the constructor.
            this.Post(() =>
            {
                this.mTitleText.SetMarginTopInDp(16);
                this.mBodyText.SetMarginTopInDp(8);
            });

            this.SetTitleStyle(Resource.Style.h3);
            this.SetBodyStyle(Resource.Style.bodyTiny);

            // The image is fixed at 63 by 60 dp, converted to pixels for the screen density.
            this.mImageView.SetWidthInPx(PixelConvert.DpToPx(63));
            this.mImageView.SetHeightInPx(PixelConvert.DpToPx(60));
        }
    }
}
