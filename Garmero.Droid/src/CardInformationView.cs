/*
 * A flat information card with a title and a body, filled from XML attributes or from string or
 * resource setters, and a tap callback on the whole card. The setters only ever make their views
 * visible and write text. Empty input is ignored, so earlier text stays on screen.
 */
using System;
using Android.Content;
using Android.Content.Res;
using Android.Util;
using Android.Widget;
using AndroidX.CardView.Widget;
using Garmero.Core;
using Garmero.Droid.Utils.Views;
using Garmero.Droid.Views.LayoutParams;

namespace Garmero.Droid
{
    public class CardInformationView : CardView
    {
        private readonly TextView mTitleText;
        private readonly TextView mBodyText;
        private readonly LinearLayout mRootLayout;
        public Action OnClick;

        public CardInformationView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Inflate(context, Resource.Layout.layout_card_information, this);

            // The card spans the parent's width, wraps its content height, and has a 4 dp bottom
            // margin below it.
            LayoutParametersUtils.SetLayoutParams(this, LayoutParamsType.MATCH_PARENT, LayoutParamsType.WRAP_CONTENT);

            this.SetMarginBottomInDp(4);

            Radius = 0;
            // Set in raw pixels, without the dp conversion used by CardViewArrowButton.
            CardElevation = 8;
            mTitleText = FindViewById<TextView>(Resource.Id.text_informationTitle);
			mBodyText = FindViewById<TextView>(Resource.Id.text_informationBody);
			mRootLayout = FindViewById<LinearLayout>(Resource.Id.rootLayout);

            // The null-conditional call lets the card be tapped safely before OnClick is assigned.
            ViewUtils.SetOnClickListener(this, () => OnClick?.Invoke());

			var typeArray = context.ObtainStyledAttributes(attrs, Resource.Styleable.CardInformationView);
            SetTypedArray(typeArray);
        }

        private void SetTypedArray(TypedArray typedArray)
        {
            if (typedArray == null)
            {
                return;
            }

            var titleText = typedArray.GetString(Resource.Styleable.CardInformationView_cardInformationTitle);
            SetTitle(titleText);

            var bodyText = typedArray.GetString(Resource.Styleable.CardInformationView_cardInformationBody);
            SetBody(bodyText);
        }

        public void SetText(int titleResId, int bodyResId)
        {
            SetTitle(titleResId);
            SetBody(bodyResId);
        }

        public void SetTitle(int titleResId)
        {
            SetTitle(AndroidString.Get(titleResId));
        }

        /// <summary>
        /// Returns early on null or empty input without hiding the view or clearing the text, so a
        /// title that was shown before stays as it was.
        /// </summary>
        public void SetTitle(string titleText)
        {
            if (string.IsNullOrEmpty(titleText))
            {
                return;
            }

            mTitleText.SetVisible(true);
            mTitleText.Text = titleText;
        }

        public void SetBody(int bodyResId)
        {
            SetBody(AndroidString.Get(bodyResId));
        }

        /// <summary>
        /// Follows the same rule as SetTitle: empty input is ignored, and valid input shows the
        /// body view.
        /// </summary>
        public void SetBody(string bodyText)
        {
            if (string.IsNullOrEmpty(bodyText))
            {
                return;
            }

            mBodyText.SetVisible(true);
            mBodyText.Text = bodyText;
        }

        /// <summary>
        /// Colours only the inner root layout, not the card's own background.
        /// </summary>
        public void SetColor(Android.Graphics.Color color)
        {
            mRootLayout.SetBackgroundColor(color);
        }
    }
}
