/*
 * Extension helpers for building, filling, styling, measuring and searching Android TextViews.
 * SetTextViewText and SetInvisibleCaseNullText hide the view rather than write when text is
 * missing, and neither makes it visible again. Measurements read the view's own TextPaint, and
 * SetStyle applies a style resource's line spacing before its text appearance, using the
 * application context from GarmeroAndroid.
 */
using Android.Content.Res;
using Android.Graphics;
using Android.Runtime;
using Android.Text;
using Android.Util;
using Android.Views;
using Android.Widget;
using Garmero.Core;
using Garmero.Droid.Components.TextViews;
using Garmero.Droid.Utils.Views;
using Google.Android.Material.TextField;
using System;
using System.Linq;
using Enum = System.Enum;

namespace Garmero.Droid
{
    public static class TextViewUtils
    {
        public static CustomTextView Create(string text, int style)
        {
            CustomTextView view = new CustomTextView(GarmeroAndroid.Context, null){
                Text = text,
            };
            view.SetStyle(style);

            return view;
        }

        public static CustomTextView Create(int textResId, int style)
        {
            CustomTextView view = new CustomTextView(GarmeroAndroid.Context, null);
            view.SetText(textResId);
            view.SetStyle(style);

            return view;
        }

        public static void SetBillingType(this TextView textView, BillingTypeEnum billingTypeEnum)
        {
            string billingTypeText = string.Empty;

            // UNDEFINED shows every undefined billing type translated and joined, e.g. two types
            // translating to A and B give "A, B"; NONE leaves the empty string, so it clears
            // earlier text.
            switch (billingTypeEnum)
            {
                case BillingTypeEnum.UNDEFINED:
                    billingTypeText = string.Join(", ", BillingTypeMethods.GetUndefinedBillingTypes().Select(billingType => Locales.Translate(billingType)).ToList());
                    break;
                case BillingTypeEnum.NONE:
                    break;
                default:
                    billingTypeText = Locales.Translate(billingTypeEnum);
                    break;
            }

            textView.Text = billingTypeText;
        }

        public static void SetBillingType(this View view, int resId, BillingTypeEnum billingTypeEnum)
        {
            view.FindViewById<TextView>(resId).SetBillingType(billingTypeEnum);
        }

        public static void SetInvisibleCaseNullText(this TextView textView, string text)
        {
            // Empty text is still written; only null hides the view.
            if (text != null)
                textView.Text = text;
            else
                textView.SetVisible(false);
        }

        /// <summary>
        /// Casts the parent directly, so a parent of any type other than TextInputLayout makes the
        /// cast fail; Gone hides the whole layout without keeping its space.
        /// </summary>
        public static void SetTextInputVisible(this TextView textView, bool visible)
        {
            ((View)((TextInputLayout)textView.Parent)).Visibility = visible ? ViewStates.Visible : ViewStates.Gone;
        }

        public static void Clear(this TextView editText)
        {
            editText.Text = "";
        }

        public static void SetTextViewText(this View view, int resId, int text)
        {
            view.SetTextViewText(resId, AndroidString.Get(text));
        }

        public static void SetTextViewText(this View view, int resId, string text)
        {
            view.SetTextViewText(resId, text, false);
        }

        public static void SetTextViewText(this View view, int resId, string text, bool setInvisibleCaseTextNull)
        {
            // Any exception, from the lookup or the casts below, is swallowed, so a failed write
            // leaves the view unchanged.
            try
            {
                View textView = view.FindViewById(resId);
                if (textView == null)
                    return;

                if (string.IsNullOrEmpty(text) && setInvisibleCaseTextNull)
                {
                    textView.SetVisible(false);
                    return;
                }

                if (textView is CustomTextView)
                    textView.Cast<CustomTextView>().Text = text;
                else
                    textView.Cast<TextView>().Text = text;
            }
            catch { }
        }

        public static void SetTextSize(this TextView textView, float textSize)
        {
            // Dip units are not scaled by the user's font size setting, unlike sp.
            textView.SetTextSize(ComplexUnitType.Dip, textSize);
        }

        public static int GetTextWidth(this TextView textView)
        {
            Rect bounds = new Rect();
            TextPaint textPaint = textView.Paint;
            // The width is the tight bounding box of the drawn glyphs, period included, at the
            // paint's current size, not the view's own width.
            string text = textView.Text + ".";

            textPaint.GetTextBounds(text, 0, text.Length, bounds);
            return bounds.Width();
        }

        public static int GetTextHeight(this TextView textView)
        {
            Rect bounds = new Rect();
            TextPaint textPaint = textView.Paint;
            // With the period added, empty text still yields a nonzero height.
            string text = textView.Text + ".";

            textPaint.GetTextBounds(text, 0, text.Length, bounds);
            return bounds.Height();
        }

        public static string GetTextLine(this TextView textView, int line)
        {
            Layout layout = textView.Layout;
            string text = textView.Text;
            int lineStart = 0;
            int lineEnd;
            string createdString = null;

            for (int i = 0; i < textView.LineCount; i++)
            {
                lineEnd = layout.GetLineEnd(i);
                if (i == line - 1)
                {
                    lineEnd -= lineStart;
                    createdString = text.Substring(lineStart, lineEnd);

                    break;
                }

                lineStart = lineEnd;
            }

            return createdString;
        }

        /// <summary>
        /// If GetTextLine returns null the measured text is just ".".
        /// </summary>
        public static int GetLineWidth(this TextView textView, int line)
        {
            Rect bounds = new Rect();
            TextPaint textPaint = textView.Paint;
            string text = textView.GetTextLine(line) + "."; //Utiliza "." para pegar as bordas da letra "P" que é a que sai mais da borda.

            textPaint.GetTextBounds(text, 0, text.Length, bounds);
            return bounds.Width();
        }

        public static void SetStyle(this TextView textView, int style)
        {
            int[] attrs_mysdk = {
                    Android.Resource.Attribute.LineSpacingExtra,
                };

            var typedValueArray = GarmeroAndroid.Context.ObtainStyledAttributes(style, attrs_mysdk);

            // Reads the style's lineSpacingExtra in pixels, 0 when absent; ApplyDimension with Px
            // returns the value unchanged, and the multiplier 1.0 keeps normal spacing.
            float lineSpacingExtra = typedValueArray.GetDimension(0, 0);
            if (lineSpacingExtra > 0f)
                textView.SetLineSpacing(TypedValue.ApplyDimension(ComplexUnitType.Px, lineSpacingExtra, GarmeroAndroid.Context.Resources.DisplayMetrics), 1.0f);

            // Recycling returns the TypedArray to the system pool once its value has been read.
            typedValueArray.Recycle();

            AndroidX.Core.Widget.TextViewCompat.SetTextAppearance(textView, style);
        }

        public static void SetParentHint(this View view, int hint)
        {
            view.SetParentHint(AndroidString.Get(hint));
        }

        public static void SetParentHint(this View view, string hint)
        {
            // Checks the grandparent because an EditText inside a TextInputLayout sits in an inner
            // frame; any other hierarchy leaves the hint untouched.
            if (view.Parent.Parent is TextInputLayout)
                ((TextInputLayout)view.Parent.Parent).Cast<TextInputLayout>().Hint = hint;
        }

        public static void Blur(this TextView textView, bool bluered)
        {
            if (bluered)
            {
                // BlurMaskFilter is not drawn under hardware acceleration, so the view is switched
                // to a software layer; the radius is a third of the text size, e.g. 42 px text
                // gives 14.
                textView.SetLayerType(LayerType.Software, null);
                BlurMaskFilter filter = new BlurMaskFilter(textView.TextSize / 3, BlurMaskFilter.Blur.Normal);
                textView.Paint.SetMaskFilter(filter);
            }
            else
            {
                // The software layer is left in place when unblurring.
                textView.Paint.SetMaskFilter(null);
            }
        }

        public static TextView FindTextViewInContainerByText(this ViewGroup viewGroup, string text)
        {
            // Depth-first in child order, returning the first TextView whose text equals the
            // string exactly, or null when none matches.
            foreach (var view in viewGroup.GetChildren())
            {
                if (view is TextView && ((TextView)view).Text == text)
                    return (TextView)view;
                else if (view is ViewGroup)
                {
                    TextView found = FindTextViewInContainerByText((ViewGroup)view, text);
                    if (found != null)
                        return found;
                }
            }

            return null;
        }
    }
}
