/*
 * A collapsible search field. The closed search icon opens the text field, focuses it and shows
 * the keyboard. The close icon clears the text, or collapses the field and hides the keyboard when
 * the text is already empty. Text changes are debounced through a Handler, so
 * OnTextSearchedChanged fires once typing pauses for Global.intervalSearch ms. Optional XML
 * attributes set the hint and one tint color used for the icons, the text and the hint.
 */
using System;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Util;
using Android.Views;
using Android.Widget;
using Android.Text;
using Garmero.Core;
using Garmero.Core.Managers;
using Garmero.Droid.Utils.Views;

namespace Garmero.Droid {
    public class GarmeroSearchView : FrameLayout {
        ImageView mCloseImage, mSearchOpenedImage, mSearchClosedImage;
        EditText mSearchText;
        public Action OnSearchOpened, OnSearchClosed;
        public Action<string> OnTextSearchedChanged;
        /// <summary>
        /// Used only to delay and coalesce the search callbacks posted by MSearchText_TextChanged.
        /// </summary>
        Android.OS.Handler mHandler = new Android.OS.Handler();

        public GarmeroSearchView(Context context, IAttributeSet attrs) : base(context, attrs) {
            Inflate(context, Resource.Layout.layout_garmero_search_view, this);
            mCloseImage = FindViewById<ImageView>(Resource.Id.close_image);
            mSearchOpenedImage = FindViewById<ImageView>(Resource.Id.search_opened_image);
            mSearchClosedImage = FindViewById<ImageView>(Resource.Id.search_closed_image);
            mSearchText = FindViewById<EditText>(Resource.Id.search_text);

            if (attrs != null) {
                TypedArray typedArray = context.ObtainStyledAttributes(attrs, Resource.Styleable.GarmeroSearchView, 0, 0);
                // -1 marks that no hint resource was given, leaving the layout's hint in place.
                int hintTextResourceId = typedArray.GetResourceId(Resource.Styleable.GarmeroSearchView_hintText, -1);
                if (hintTextResourceId != -1) {
                    mSearchText.Hint = AndroidString.Get(hintTextResourceId);
                }
                Color color = Color.White;
                try {
                    // If reading the color fails, the error is reported and white is kept.
                    color = typedArray.GetColor(Resource.Styleable.GarmeroSearchView_imageColor, (int)Color.White);
                } catch (Exception exception) {
                    MobileAlertManager.Alert(exception, "GarmeroSearchView - GetColor");
                }
                mCloseImage.SetImageDrawable(DrawableUtils.GetDrawable(Resource.Drawable.ic_close, color));
                mSearchOpenedImage.SetImageDrawable(DrawableUtils.GetDrawable(Resource.Drawable.ic_search, color));
                mSearchClosedImage.SetImageDrawable(DrawableUtils.GetDrawable(Resource.Drawable.ic_search, color));
                mSearchText.SetTextColor(color);
                mCloseImage.Alpha = 0.5f;
                mSearchOpenedImage.Alpha = 0.5f;
                // The hint uses the same tint passed through ColorUtils.AddTransparency with 160.
                Color hintColor = ColorUtils.AddTransparency(color, 160);
                mSearchText.SetHintTextColor(hintColor);
            }
            // Closing takes two steps: the first click clears any text, and a click on an empty
            // field collapses it.
            mCloseImage.Click += (object sender, EventArgs args) => {
                if (string.IsNullOrEmpty(mSearchText.Text)) {
                    mSearchText.SetParentVisible(false);
                    mSearchClosedImage.SetVisible();
                    OnSearchClosed?.Invoke();
                    Keyboard.Hide();
                } else {
                    // Clearing the text raises TextChanged, so listeners receive an empty string
                    // after the debounce delay.
                    mSearchText.Text = string.Empty;
                }
            };

            mSearchClosedImage.Click += (object sender, EventArgs args) => {
                mSearchText.SetParentVisible();
                mSearchClosedImage.SetVisible(false);
                mSearchText.RequestFocus();
                OnSearchOpened?.Invoke();
                Keyboard.Show();
            };

            mSearchText.TextChanged += MSearchText_TextChanged;
        }

        internal void SetHint(string hintText) {
            mSearchText.Hint = hintText;
        }

        internal void SetWidth(int width) {
            // Sets the width in pixels of the text field's parent container, not of the EditText
            // itself.
            mSearchText.GetParentView().SetWidthInPx(width);
        }

        private void MSearchText_TextChanged(object sender, Android.Text.TextChangedEventArgs e) {
            // Dropping all pending callbacks cancels the earlier scheduled call. Typing "a", "ab",
            // "abc" within one interval gives a single callback with "abc".
            mHandler.RemoveCallbacksAndMessages(null);
            mHandler.PostDelayed(() => {
                OnTextSearchedChanged?.Invoke(e.Text.ToString());
            }, Global.intervalSearch);
        }
    }
}
