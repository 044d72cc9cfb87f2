/*
 * Renders a home-screen summary card showing a customer count, a payment count and a value, styled
 * from XML attributes. Init reads the card title and a primary color from the HomeSummaryCardView
 * styleable, falling back to ColorUtils.PRIMARY when no color is set. It applies the color to all
 * three text fields and adds a chevron icon whose tap is forwarded to OnChevronClicked. Set only
 * fills in the texts.
 */
using System;
using Android.Content;
using Android.Graphics;
using Android.Util;
using Android.Views;
using Android.Widget;
using Garmero.Core;
using Garmero.Droid.Utils.Views;

namespace Garmero.Droid.Views.Home.Views
{
    public class SummaryCardView : FrameLayout
    {
        /// <summary>
        /// Optional: while this is null, chevron taps are ignored.
        /// </summary>
        public Action OnChevronClicked { get; set; }

        private TextView mCustomersText;

        private TextView mPaymentsText;

        private TextView mValueText;

        public SummaryCardView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Init(attrs);
        }

        private void Init(IAttributeSet attrs)
        {
            LayoutInflater
                .FromContext(Context)
                .Inflate(Resource.Layout.home_summary_card_view, this);

            var typedArray = Context.ObtainStyledAttributes(attrs, Resource.Styleable.HomeSummaryCardView);

            string title = typedArray.GetString(Resource.Styleable.HomeSummaryCardView_title);
            Color primaryColor = typedArray.GetColor(Resource.Styleable.HomeSummaryCardView_primary_color, ColorUtils.PRIMARY);

            var garmeroCardView = FindViewById<GarmeroCardView>(Resource.Id.card);

            mCustomersText = FindViewById<TextView>(Resource.Id.customers);
            mPaymentsText = FindViewById<TextView>(Resource.Id.payments);
            mValueText = FindViewById<TextView>(Resource.Id.value);

            mCustomersText.SetTextColor(primaryColor);
            mPaymentsText.SetTextColor(primaryColor);
            mValueText.SetTextColor(primaryColor);

            garmeroCardView.Title = title;

            garmeroCardView.AddIconOption(Resource.Drawable.blue_chevron_right, () =>
            {
                // The handler is read when the tap happens, so it can be assigned or replaced
                // after construction.
                OnChevronClicked?.Invoke();
            }, IconRotation.Normal);
        }

        #region Public Methods

        public void Set(int customerCount, int paymentCount, decimal value)
        {
            mCustomersText.Text = customerCount.ToString();
            mPaymentsText.Text = paymentCount.ToString();
            // The value is formatted without a currency symbol, while both counts are shown as
            // plain integers.
            mValueText.Text = ValueFormat.FormatWithoutCurrencySymbol(value, false);
        }

        #endregion
    }
}
