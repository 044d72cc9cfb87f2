/*
 * A white information banner built from an inflated layout with a title, a body, an optional text
 * button and a divider line. The constructor wires the button tap to OnButtonClicked, moves the
 * outer padding onto the inner information layout, and then applies the XML attributes through the
 * same public setters callers use later. Title and button text hide themselves when empty, the
 * body never hides, and the divider is shown unless the XML turns it off.
 */
using System;
using Android.Content;
using Android.Content.Res;
using Android.Util;
using Android.Views;
using Android.Widget;
using Garmero.Droid.Utils.Views;
using Garmero.Droid.Views.LayoutParams;

namespace Garmero.Droid
{
	/// <summary>
	/// The public setters may be called at any time after construction and overwrite whatever the
	/// XML attributes set.
	/// </summary>
	public class BannerInformationWhiteView : RelativeLayout
	{
		private readonly TextView mTitleText;
		private readonly TextView mBodyText;
		private readonly TextView mButtonText;
		private readonly View mDivisorLine;
		/// <summary>
		/// Invoked directly by the button's click listener, so it needs a handler assigned before
		/// the button can be tapped.
		/// </summary>
		public Action OnButtonClicked;

        public BannerInformationWhiteView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Inflate(context, Resource.Layout.layout_banner_information_white, this);

			mTitleText = FindViewById<TextView>(Resource.Id.text_informationTitle);
			mBodyText = FindViewById<TextView>(Resource.Id.text_informationBody);
			mButtonText = FindViewById<TextView>(Resource.Id.text_informationButton);
			ViewUtils.SetOnClickListener(mButtonText, () => OnButtonClicked.Invoke());

			var infoLayout = FindViewById<RelativeLayout>(Resource.Id.layout_information);
			mDivisorLine = FindViewById(Resource.Id.divisor_line);

			// Queued so it runs after the constructor has finished. It moves the left, top and
			// right padding onto the inner information layout and keeps that layout's own bottom
			// padding. The outer view then keeps only its bottom padding, so horizontal and top
			// spacing fall inside the banner instead of around it.
			Post(() =>
			{
				infoLayout.SetPadding(PaddingLeft, PaddingTop, PaddingRight, infoLayout.PaddingBottom);
				SetPadding(0, 0, 0, PaddingBottom);
			});

            var typeArray = context.ObtainStyledAttributes(attrs, Resource.Styleable.BannerInformationWhiteView);
            SetTypedArray(typeArray);
        }

        private void SetTypedArray(TypedArray typedArray)
        {
            if (typedArray == null)
            {
                return;
            }

            var titleText = typedArray.GetString(
                Resource.Styleable.BannerInformationWhiteView_cardInformationTitle
			);
			SetTitle(titleText);

            var bodyText = typedArray.GetString(
                Resource.Styleable.BannerInformationWhiteView_cardInformationBody
			);
			SetBody(bodyText);

			var buttonText = typedArray.GetString(Resource.Styleable.BannerInformationWhiteView_cardInformationButtonText);
			SetButtonText(buttonText);

            // When the attribute is absent the default is true, so the divider is shown.
            var visibleBar = typedArray.GetBoolean(Resource.Styleable.BannerInformationWhiteView_cardInformationVisibleBar, true);
			if (visibleBar)
            {
                ShowDivisorView();
            }
            else
            {
                HideDivisorView();
            }
        }

        /// <summary>
        /// An empty or null title hides the title view, and the same empty text is still assigned.
        /// </summary>
        public void SetTitle(string text)
		{
			mTitleText.SetVisible(!string.IsNullOrEmpty(text));
			mTitleText.Text = text;
		}

        public void SetBody(int resId)
        {
            SetBody(AndroidString.Get(resId));
        }

        /// <summary>
        /// Unlike SetTitle, this never changes visibility, so an empty body leaves an empty but
        /// visible view.
        /// </summary>
        public void SetBody(string text)
        {
            mBodyText.Text = text;
        }

        /// <summary>
        /// The button is shown only for non-empty text. For example, "" hides it while "OK" shows
        /// it, and both values are still written to the view.
        /// </summary>
        public void SetButtonText(string text)
        {
            if (string.IsNullOrEmpty(text))
            {
                HideButtonText();
            }
            else
            {
                ShowButtonText();
            }
            mButtonText.Text = text;
        }

        public void HideButtonText()
        {
            mButtonText.SetVisible(false);
        }

        public void ShowButtonText()
        {
            mButtonText.SetVisible(true);
        }

        public void HideDivisorView()
        {
            mDivisorLine.SetVisible(false);
        }

        public void ShowDivisorView()
        {
            mDivisorLine.SetVisible(true);
        }
    }
}
