/*
 * Empty-state view for a whole screen, with an h2 heading, wider spacing and a 125 by 120 dp
 * image. Every constructor applies these through Init.
 */
using Android.Content;
using Android.Util;
using Garmero.Core;
using Garmero.Droid.Utils;
using Garmero.Droid.Utils.Views.LayoutParams;
using Garmero.Droid.Views.Components;
using Garmero.Droid.Views.LayoutParams;

namespace Garmero.Droid.Views.Components
{
    public class FullScreenEmptyStateView : BaseEmptyStateView
    {
        public FullScreenEmptyStateView(Context context) : base(context)
        {
            Init();
        }

        public FullScreenEmptyStateView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Init();
        }

        public FullScreenEmptyStateView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr)
        {
            Init();
        }

        private void Init()
        {
            // The 32 and 16 dp margins are posted so they run after construction, not inside the
            // constructor.
            this.Post(() =>
            {
                this.mTitleText.SetMarginTopInDp(32);
                this.mBodyText.SetMarginTopInDp(16);
            });

            // The body style matches the card variant; only the title style and sizes differ.
            this.SetTitleStyle(Resource.Style.h2);
            this.SetBodyStyle(Resource.Style.bodyTiny);

            this.mImageView.SetWidthInPx(PixelConvert.DpToPx(125));
            this.mImageView.SetHeightInPx(PixelConvert.DpToPx(120));
        }
    }
}
