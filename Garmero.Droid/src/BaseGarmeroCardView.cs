/*
 * Sizes card views to a credit-card shape: after the first post, the height is set to 0.555 of the
 * measured width, so a 1080 px wide card becomes 599 px tall. Each layout change with a nonzero
 * width posts OnPostFinished for subclasses. The layout listener removes itself only once a 300 ms
 * delay after that resize has passed, so the hook keeps firing through the layouts the resize
 * causes.
 */
using System;
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;
using AndroidX.CardView.Widget;
using Garmero.Core;
using static Android.Views.View;

namespace Garmero.Droid
{
    public abstract class BaseGarmeroCardView : CardView
    {
        private const double CREDIT_CARD_HEIGHT_PROPORTION = 0.555;
        protected const int DEFAULT_RADIO_IN_DP = 10;
        private bool mIsPosted;

        protected BaseGarmeroCardView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
            Init();
        }

        protected BaseGarmeroCardView(Context context) : base(context)
        {
            Init();
        }

        protected BaseGarmeroCardView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Init();
        }

        private void Init()
        {
            PreventCornerOverlap = false;
            CardElevation = PixelConvert.DpToPx(6);
            Radius = PixelConvert.DpToPx(DEFAULT_RADIO_IN_DP);

            LayoutChange += OnLayoutChange;
            Post(() =>
            {
                LayoutParametersUtils.SetLayoutParamsInPx(this, ViewGroup.LayoutParams.MatchParent, Convert.ToInt32(Width * CREDIT_CARD_HEIGHT_PROPORTION));
                ActionUtils.RunAfter(() => mIsPosted = true, 300);
            });
        }

        private void OnLayoutChange(object sender, LayoutChangeEventArgs e)
        {
            // A width of 0 means the view isn't measured yet, so nothing is posted.
            if (Width == 0)
                return;

            Post(OnPostFinished);
            if (mIsPosted)
            {
                LayoutChange -= OnLayoutChange;
            }
        }

        public abstract void SetGarmeroCard(GarmeroCardModel garmeroCardModel);

        public virtual void OnPostFinished()
        {
        }

        public virtual void OnSynchronizeFinished(GarmeroCardModel garmeroCardModel)
        {
        }
    }
}
