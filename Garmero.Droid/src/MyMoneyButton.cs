/*
 * A clickable tile that inflates a layout holding a title, an icon and a button, and fills the
 * title and icon from XML attributes. Callers can then retitle it, dim it, mirror its icon or
 * attach a click handler.
 */
using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.App;
using Garmero.Droid;
using static Plugin.CurrentActivity.CrossCurrentActivity;
using Button = Android.Widget.Button;
using FrameLayout = Android.Widget.FrameLayout;
using Orientation = Android.Widget.Orientation;

namespace Garmero.Droid
{
    public class MyMoneyButton : FrameLayout
    {
        TextView titleText;
        ImageView icon;
        Button button;


        public MyMoneyButton(Context context) : this(context, null) { }

        public MyMoneyButton(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            // Inflation must come before the FindViewById calls, because the child views exist
            // only after the layout is attached to this frame.
            Inflate(context, Resource.Layout.my_money_button, this);

            var typedArray = context.ObtainStyledAttributes(attrs, Resource.Styleable.MyMoneyButton);

            titleText = FindViewById<TextView>(Resource.Id.titleText);
            icon = FindViewById<ImageView>(Resource.Id.icon);
            button = FindViewById<Button>(Resource.Id.bt);

            var iconResource = -1;
            var title = -1;
            try
            {
                // If an attribute is missing, the resource id stays at the -1 default.
                iconResource = typedArray.GetResourceId(Resource.Styleable.MyMoneyButton_android_src, -1);
                title = typedArray.GetResourceId(Resource.Styleable.MyMoneyButton_android_title, -1);
            }
            finally
            {
                // Because this runs in finally, the children are filled even if reading attributes
                // throws, and any value not yet read stays at -1.
                titleText.SetText(title);
                icon.SetImageDrawable(DrawableUtils.GetDrawable(iconResource, ColorUtils.WHITE));
            }
        }

        public void SetEnabled(bool enabled)
        {
            button.Clickable = enabled;
            // Disabling blocks clicks by clearing Clickable, not Enabled, and dims the button to
            // 0.24 alpha.
            button.Alpha = enabled ? 1f : 0.24f;
        }

        public void SetOnClick(IOnItemClickListener<MyMoneyButton> onClick)
        {
            // The listener is wrapped together with this view, so the handler receives the
            // MyMoneyButton rather than the inner Button.
            button.SetOnClickListener(new CustomOnItemClickListener<MyMoneyButton>(onClick, this));
        }

        public void RevertImage()
        {
            // A horizontal scale of -1 mirrors the icon left to right, and nothing here sets it
            // back to 1.
            icon.ScaleX = -1f;
        }

        public void SetTitle(string text)
        {
            titleText.Text = text;
        }
    }
}
