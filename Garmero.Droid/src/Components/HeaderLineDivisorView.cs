/*
 * Section header with a text label and a switch that stays hidden until SetOnSwitchChangeEvent
 * shows it. Clicking the label toggles the switch only when it is visible. IsChecked reports false
 * whenever the switch is hidden, whatever its checked state.
 */
using System;
using Android.Content;
using Android.Content.Res;
using Android.Util;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.Widget;
using Garmero.Core;
using Garmero.Droid.Utils.Views;

namespace Garmero.Droid.Components
{
    public class HeaderLineDivisorView : LinearLayout
    {
        private readonly TextView mHeaderText;
        private readonly SwitchCompat mSwitchCompat;

        public string HeaderText
        {
            get { return this.mHeaderText.Text; }
            set { SetHeaderText(value); }
        }

        public bool IsChecked
        {
            get { return this.mSwitchCompat.IsVisible() && this.mSwitchCompat.Checked; }
        }

        public HeaderLineDivisorView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            View.Inflate(context, Resource.Layout.HeaderLineDivisorView, this);

            this.mHeaderText = FindViewById<TextView>(Resource.Id.header_line_divisor_text);
            this.mSwitchCompat = FindViewById<SwitchCompat>(Resource.Id.header_switch_compat);

            if (attrs.IsNotNull())
            {
                TypedArray attrsArray = context.ObtainStyledAttributes(attrs, Resource.Styleable.HeaderLineDivisor, 0, 0);
                // A missing header_text attribute becomes an empty string.
                mHeaderText.Text = attrsArray.GetString(Resource.Styleable.HeaderLineDivisor_header_text) ?? string.Empty ;
            }

            this.mHeaderText.Click += (sender, args) =>
            {
                if (this.mSwitchCompat.IsVisible())
                {
                    this.mSwitchCompat.Toggle();
                }
            };
        }

        protected override void OnAttachedToWindow()
        {
            base.OnAttachedToWindow();
            // Set on attach, so vertical orientation replaces whatever the XML declared.
            Orientation = Orientation.Vertical;
        }

        public void SetOnSwitchChangeEvent(Action<bool> onChangedevent)
        {
            ViewVisibilityUtils.SetVisible(this.mSwitchCompat, true);

            // Each call adds another handler without removing earlier ones, so two calls run both
            // callbacks on every change.
            this.mSwitchCompat.CheckedChange += (sender, args) =>
            {
                onChangedevent.Invoke(args.IsChecked);
            };

        }

        public void SetHeaderText(string text)
        {
            this.mHeaderText.Text = text;
        }

        public void SetHeaderText(int textResId)
        {
            SetHeaderText(AndroidString.Get(textResId));
        }
    }
}
