/*
 * A card-sized variant of BaseBatchAnticipationInfoView; each of its three constructors runs
 * Initialize to apply compact dimensions.
 */
using Android.Content;
using Android.Util;

namespace Garmero.Droid
{
    public class CardBatchAnticipationInfoView : BaseBatchAnticipationInfoView
    {
        public CardBatchAnticipationInfoView(Context context) : base(context) 
        {
            Initialize();
        }

        public CardBatchAnticipationInfoView(Context context, IAttributeSet attrs) : base(context, attrs) 
        {
            Initialize();
        }

        public CardBatchAnticipationInfoView(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle) 
        {
            Initialize();
        }

        private void Initialize()
        {
            // These are half the icon size and top margin of the full-screen variant, with smaller
            // padding and value margins.
            SetIconSize(60, 60);
            SetMarginTop(24);
            SetRightAndLeftPadding(24);
            SetValuesLayoutMargins(18);
        }
    }
}
