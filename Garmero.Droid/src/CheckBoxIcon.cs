/*
 * A checkbox paired with an icon and a label, where tapping the icon-and-label area toggles the
 * checkbox. The text, icon resource, enabled state and initial check come from XML attributes.
 * Enabled and Checked on this view pass straight through to the inner checkbox. Changes can be
 * observed through the CheckedChange event, an added handler that also receives this view, or a
 * single listener interface called from OnCheckedChanged. A DisabledMessage is shown as a toast
 * when a disabled control is tapped.
 */
using System;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Util;
using Android.Views;
using Android.Widget;
using AndroidX.Core.Widget;
using Garmero.Core;
using Garmero.Droid.Utils.Views;

namespace Garmero.Droid
{
    public class CheckBoxIcon : RelativeLayout, View.IOnClickListener, CompoundButton.IOnCheckedChangeListener
    {
        private CheckBox checkbox;
        private ImageView icon;
        private TextView text;
        private LinearLayout iconAndTextLayout;
        /// <summary>
        /// Kept so SetIconColor can rebuild the same icon in a new tint. 0 is used when the
        /// attribute is missing.
        /// </summary>
        private int attrIconRes;
        public string DisabledMessage { get; set; }
        private OnCheckBoxIconCheckedChangeListener listener;

        public CheckBoxIcon(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            var a = context.ObtainStyledAttributes(attrs, Resource.Styleable.CheckboxIcon, 0, 0);
            var attrText = a.GetString(Resource.Styleable.CheckboxIcon_checkBoxIconText);
            attrIconRes = a.GetResourceId(Resource.Styleable.CheckboxIcon_checkBoxIconIcon, 0);
            var enabled = a.GetBoolean(Resource.Styleable.CheckboxIcon_checkBoxIconEnabled, true);
            var attrCheck = a.GetBoolean(Resource.Styleable.CheckboxIcon_checkBoxIconCheck, false);
            var view = LayoutInflater.From(context).Inflate(Resource.Layout.layout_checkbox_with_icon, this);
            checkbox = view.FindViewById<CheckBox>(Resource.Id.checkBox);
            icon = view.FindViewById<ImageView>(Resource.Id.icon);
            text = view.FindViewById<TextView>(Resource.Id.text);
            iconAndTextLayout = view.FindViewById<LinearLayout>(Resource.Id.iconAndTextLayout);

            var iconDrawable = DrawableUtils.GetDrawable(attrIconRes, ColorString.BLACK_54);
            icon.SetImageDrawable(iconDrawable);
            text.Text = attrText;

            // A disabled control has its icon and label faded to 0.24 alpha. Enabling it later
            // through Enabled does not undo this fading.
            if(!enabled)
            {
                icon.Alpha = 0.24f;
                text.Alpha = 0.24f;
            }

            checkbox.Enabled = enabled;
            // The initial state is set before this view registers as the checked listener, so the
            // XML value does not notify the listener.
            checkbox.Checked = attrCheck;
            checkbox.SetOnCheckedChangeListener(this);
            iconAndTextLayout.SetOnClickListener(this);
        }

        /// <summary>
        /// Adds a new handler on every call and passes this view instead of the inner checkbox as
        /// the sender.
        /// </summary>
        public void SetOnCheckedChangedEventListener(Action<CheckBoxIcon, CompoundButton.CheckedChangeEventArgs> action)
        {
            checkbox.CheckedChange += (object sender, CompoundButton.CheckedChangeEventArgs args) =>
            {
                action.Invoke(this, args);
            };
        }

        /// <summary>
        /// Disables the checkbox but keeps its alpha at 1 with a fixed tint, so it reads as a
        /// normal value that cannot be changed rather than a faded control.
        /// </summary>
        public void SetOnlyForDisplay()
        {
            CompoundButtonCompat.SetButtonTintList(checkbox, ColorStateList.ValueOf(ColorUtils.BLACK_54));
            text.SetTextColor(ColorUtils.BLACK_87);
            checkbox.Enabled = false;
            checkbox.Alpha = 1.0f;
        }

        /// <summary>
        /// Handles taps on the icon-and-label area. Because Enabled reads the checkbox, a disabled
        /// control only shows the toast when a message is set and never toggles.
        /// </summary>
        public void OnClick(View view)
        {
            if(!string.IsNullOrEmpty(DisabledMessage) && Enabled == false)
            {
                CustomToast.Create(DisabledMessage, ToastLength.Long);
            }

            if(Enabled == true)
            {
                checkbox.Checked = checkbox.Checked ? false : true;
            }
        }

        public bool Checked
        {
            get => checkbox.Checked;
            set => checkbox.Checked = value;
        }

        public bool IsChecked
        {
            get => Checked;
            set => Checked = value;
        }

        public event EventHandler<CompoundButton.CheckedChangeEventArgs> CheckedChange
        {
            add => checkbox.CheckedChange += value;
            remove => checkbox.CheckedChange -= value;
        }

        /// <summary>
        /// Overridden so the enabled state lives only on the inner checkbox, and the container's
        /// own enabled flag is not changed.
        /// </summary>
        public override bool Enabled
        {            
            get => checkbox.Enabled;        
            set => checkbox.Enabled = value;        
        }

        public void SetOnCheckedChangeListener(OnCheckBoxIconCheckedChangeListener listener)
        {
            this.listener = listener;
        }

        /// <summary>
        /// Called by the inner checkbox for every change, whether it comes from a tap or from
        /// setting Checked, and forwarded to the single registered listener if there is one.
        /// </summary>
        public void OnCheckedChanged(CompoundButton buttonView, bool isChecked)
        {
            if (listener != null)
            {
                listener.OnCheckedChange(this, isChecked);
            }
        }

        public void SetTextColor(Color color)
        {
            text.SetTextColor(color);
        }

        public void SetText(string newText)
        {
            text.Text = newText;
        }

        /// <summary>
        /// Rebuilds the icon from the stored resource ID, replacing the default 54% black tint from
        /// the constructor.
        /// </summary>
        public void SetIconColor(Color color)
        {
            var iconDrawable = DrawableUtils.GetDrawable(attrIconRes, color);
            icon.SetImageDrawable(iconDrawable);
        }

        public void SetColor(Color color)
        {
            SetTextColor(color);
            SetIconColor(color);
        }

        public void SetIconVisible(bool enabled)
        {
            icon.SetVisible(enabled);
        }
    }
}
