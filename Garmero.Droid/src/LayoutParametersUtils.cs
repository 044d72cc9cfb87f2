/*
 * Sizes Android views by setting their layout parameters in dp, in px or from LayoutParamsType
 * values, and reads or changes their current size. The dp entry points convert to px and pass the
 * result to SetLayoutParamsInPx. That method either edits the view's existing layout parameters or
 * asks BuildLayoutParams to create ones whose class matches the view itself or its parent. The
 * width and height getters can add margins read through ViewMarginUtils.
 */
using System;
using Garmero.Droid.Views;
using Garmero.Droid.Views.LayoutParams;

namespace Garmero.Droid;

public static class LayoutParametersUtils
{
    public static void SetLayoutParams(this Android.Views.View view, LayoutParamsType widthType, LayoutParamsType heightType)
    {
        // Both LayoutParamsType values are cast to float and take the dp path, where -1 and -2
        // pass through unconverted.
        SetLayoutParamsInDp(view, (float)widthType.GetValue(), (float)heightType.GetValue());
    }

    public static void SetLayoutParamsInDp(this Android.Views.View view, LayoutParamsType widthType, float height)
    {
        SetLayoutParamsInDp(view, (float)widthType.GetValue(), height);
    }

    public static void SetLayoutParamsInDp(this Android.Views.View view, float width, float height)
    {
        // Android uses -1 for MATCH_PARENT and -2 for WRAP_CONTENT; these are flags, not sizes, so
        // they must skip dp conversion. Convert.ToInt32 rounds first, so -1.3 also counts as -1.
        bool IsNativeParams(float value)
        {
            var convertedValue = Convert.ToInt32(value);
            return convertedValue is -1 or -2;
        }

        // Example: width 16 goes through PixelConvert.DpToPx, while width -1 stays -1 px.
        var widthInPx = IsNativeParams(width) ? Convert.ToInt32(width) : PixelConvert.DpToPx(width);
        var heightInPx = IsNativeParams(height) ? Convert.ToInt32(height) : PixelConvert.DpToPx(height);
        SetLayoutParamsInPx(view, widthInPx, heightInPx);
    }

    public static void SetLayoutParamsInPx(this Android.Views.View view, int width, int height)
    {
        if (view.LayoutParameters is null)
        {
            // A view without layout parameters needs an object of the class its layout expects,
            // which BuildLayoutParams picks.
            view.LayoutParameters = BuildLayoutParams(view, width, height);
        }
        else
        {
            var layoutParams = view.LayoutParameters;
            layoutParams.Width = width;
            layoutParams.Height = height;
            // Assigning the edited object back through the setter makes Android request a new
            // layout; changing its fields alone would not.
            view.LayoutParameters = layoutParams;
        }
    }

    public static Android.Views.ViewGroup.LayoutParams BuildLayoutParams(Android.Views.View view, int widthInPx, int heightInPx)
    {
        // A view that is itself a LinearLayout, RelativeLayout or FrameLayout gets that layout's
        // parameter class. Any other ViewGroup throws here, even when its parent is supported.
        switch (view)
        {
            case Android.Widget.LinearLayout _:
                return new Android.Widget.LinearLayout.LayoutParams(widthInPx, heightInPx);
            case Android.Widget.RelativeLayout _:
                return new Android.Widget.RelativeLayout.LayoutParams(widthInPx, heightInPx);
            case Android.Widget.FrameLayout _:
                return new Android.Widget.FrameLayout.LayoutParams(widthInPx, heightInPx);
            case Android.Views.ViewGroup _:
                throw new InvalidOperationException("ViewGroup não definido");
        }

        // Plain views fall back to their parent's type, so a detached view with no parent reaches
        // the final throw.
        if (view.Parent != null)
        {
            switch (view.Parent)
            {
                case Android.Widget.LinearLayout _:
                    return new Android.Widget.LinearLayout.LayoutParams(widthInPx, heightInPx);
                case Android.Widget.RelativeLayout _:
                    return new Android.Widget.RelativeLayout.LayoutParams(widthInPx, heightInPx);
                case Android.Widget.FrameLayout _:
                    return new Android.Widget.FrameLayout.LayoutParams(widthInPx, heightInPx);
            }
        }

        throw new InvalidOperationException("Não foi possível determinar o LayoutParams. Verifique se o ViewGroup é suportado ou se esta adicionado como filho de um ViewGroup");
    }

    public static int GetWidthInPx(this Android.Views.View view, bool includeMargins = false)
    {
        var width = view.Width;
        // Adds the fourth and third items of the margin tuple to the current width; the tuple is
        // read twice.
        if (includeMargins)
            width += ViewMarginUtils.GetMarginsInPx(view).Item4 + ViewMarginUtils.GetMarginsInPx(view).Item3;

        return width;
    }

    public static int GetHeightInPx(this Android.Views.View view, bool includeMargins = false)
    {
        var height = view.Height;
        // Adds the first and second items of the margin tuple to the current height.
        if (includeMargins) height += ViewMarginUtils.GetMarginsInPx(view).Item1 + ViewMarginUtils.GetMarginsInPx(view).Item2;

        return height;
    }

    public static void SetWidthInPx(this Android.Views.View view, int width)
    {
        // Unlike SetLayoutParamsInPx, these setters never create layout parameters, so the view
        // must already have them.
        if (view.LayoutParameters == null)
            throw new InvalidOperationException("View não possui layoutParamters");

        var layoutParams = view.LayoutParameters;
        layoutParams.Width = width;
        view.LayoutParameters = layoutParams;
    }

    public static void SetHeightInPx(this Android.Views.View view, int height)
    {
        if (view.LayoutParameters == null)
            throw new InvalidOperationException("View não possui layoutParamters");

        var layoutParams = view.LayoutParameters;
        layoutParams.Height = height;
        view.LayoutParameters = layoutParams;
    }
}
