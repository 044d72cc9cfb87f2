/*
 * Radio button with an icon and a label that acts as one member of a group. Checking it unchecks
 * every other RadioIcon under the same parent LinearLayout and tints its icon with the primary
 * color; an unchecked icon is tinted black-54. Each change is reported through OnCheckChanged, and
 * tapping anywhere on the row checks it.
 */
using System;
using Android.Content;
using Android.Util;
using Android.Widget;
using AndroidX.Core.Content;

namespace Garmero.Droid
{
	public class RadioIcon : LinearLayout
    {
        public Action<RadioIcon, bool> OnCheckChanged { get; set; }

        private RadioButton radioButton;

        public RadioIcon(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            var view = Inflate(context, Resource.Layout.radio_icon, this);
            var typedArray = context.ObtainStyledAttributes(attrs, Resource.Styleable.RadioIcon);

            radioButton = view.FindViewById<RadioButton>(Resource.Id.rdRadioButton);
            var iconView = view.FindViewById<ImageView>(Resource.Id.srIcon);
            var txtDescription = view.FindViewById<TextView>(Resource.Id.txtText);

            // -1 marks a missing text or icon attribute. The finally block applies whatever values
            // were read, even if reading failed partway.
            int description = -1, iconId = -1;
            bool isChecked = false;
            try
            {
                description = typedArray.GetResourceId(Resource.Styleable.RadioIcon_text, -1);
                iconId = typedArray.GetResourceId(Resource.Styleable.RadioIcon_icon, -1);
                isChecked = typedArray.GetBoolean(Resource.Styleable.RadioIcon_isChecked, false);
            }
            finally
            {
                txtDescription.SetText(description);
                iconView.SetImageDrawable(DrawableUtils.GetDrawable(iconId, isChecked ? ColorUtils.PRIMARY : ColorUtils.BLACK_54));
                radioButton.Checked = isChecked;
            }           

            radioButton.CheckedChange += (sender, e) =>
            {
                iconView.SetImageDrawable(DrawableUtils.GetDrawable(iconId, e.IsChecked ? ColorUtils.PRIMARY : ColorUtils.BLACK_54));

                // Unchecking the others raises their own CheckedChange, which retints their icons
                // and calls their OnCheckChanged with false. This does not loop back, because only
                // a button that becomes checked walks its siblings.
                if (e.IsChecked)
                    ViewUtils.ToList<RadioIcon>((LinearLayout)ViewUtils.GetParentView(this)).ForEach(radioIcon =>
                    {
                        if (radioIcon != this)
                            radioIcon.SetChecked(false);
                    });

                OnCheckChanged?.Invoke(this, e.IsChecked);
            };

            // Setting an already checked button to checked raises no change, so repeated taps do
            // nothing more.
            Click += delegate
            {
                SetChecked(true);
            };
        }

        //PUBLIC METHODS
        public void SetChecked(bool _checked)
        {
            radioButton.Checked = _checked;
        }
    }
}
