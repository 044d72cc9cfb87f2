/*
 * A full-screen variant of BaseBatchAnticipationInfoView; each of its three constructors calls
 * Initialize, which applies larger dimensions through the base class setters.
 */
using Android.Content;
using Android.Util;

namespace Garmero.Droid
{
    public class FullScreenBatchAnticipationInfoView : BaseBatchAnticipationInfoView
    {
        public FullScreenBatchAnticipationInfoView(Context context) : base(context) 
        {
            Initialize();
        }

        public FullScreenBatchAnticipationInfoView(Context context, IAttributeSet attrs) : base(context, attrs) 
        { 
            Initialize();
        }

        public FullScreenBatchAnticipationInfoView(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle) 
        { 
            Initialize();
        }

        private void Initialize()
        {
            // These are double the card variant's icon size and top margin, with side padding of
            // 42 and value margins of 20.
            SetIconSize(120, 120);
            SetMarginTop(48);
            SetRightAndLeftPadding(42);
            SetValuesLayoutMargins(20);
        }
    }
}
