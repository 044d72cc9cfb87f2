/*
 * Stacks radio buttons vertically and keeps at most one checked, because checking a button
 * unchecks the rest. When attached to a window, the group records its own margins and spaces the
 * buttons from them. Each button added afterwards runs that spacing again.
 */
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using Garmero.Droid.Views.LayoutParams;
using Java.Lang;

namespace Garmero.Droid.Components.Radios.CardRadio
{
    public class RadioGroup : LinearLayout
    {
        private (int top, int bottom, int right, int left)? mOriginalMargins;
        
        public RadioGroup(Context context) : base(context)
        {
            Init(context, null);
        }

        public RadioGroup(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Init(context, attrs);
        }

        private void Init(Context context, IAttributeSet attrs)
        {
        }

        protected override void OnAttachedToWindow()
        {
            base.OnAttachedToWindow();
            
            // The orientation is set to vertical here, whatever the layout declared.
            Orientation = Orientation.Vertical;
            
            // Margins are captured only on attach; before that, SetButtonsMargins does nothing.
            mOriginalMargins = ViewMarginUtils.GetMarginsInPx(this);
            
            LayoutParameters = LayoutParametersUtils.BuildLayoutParams(this, LayoutParameters.Width, LayoutParameters.Height);
            
            SetButtonsMargins();
        }

        /// <summary>
        /// Children added with layout params, as the layout inflater adds them, must be
        /// RadioButtons; any other view throws an InflateException.
        /// </summary>
        public override void AddView(View child, ViewGroup.LayoutParams @params)
        {
            if (child is RadioButton radioButton)
            {
                AddButton(radioButton);
            }
            else
            {
                throw new InflateException("O CardRadioGroup apenas suporta CardRadioButtons");
            }
        }

        public void AddButton(RadioButton radioButton)
        {
            LayoutParametersUtils.SetLayoutParams(radioButton, LayoutParamsType.MATCH_PARENT, LayoutParamsType.WRAP_CONTENT);
            
            AddView(radioButton);
            
            SetButtonsMargins();

            radioButton.CheckedChanged += RadioButtonOnCheckedChanged;
        }

        private void RadioButtonOnCheckedChanged(object sender, RadioButton e)
        {
            // Unchecking events return at once, so the unchecks made below do not cascade.
            if (!e.IsChecked)
            {
                return;
            }
            
            foreach (RadioButton child in this.GetChildren())
            {
                if (child != e)
                {
                    child.IsChecked = false;
                }
            }
        }

        /// <summary>
        /// The first button takes the group's recorded margins. Each later button gets a 2 dp top
        /// margin and sets the previous button's bottom margin to 14 dp. With three buttons, only
        /// the last one keeps the recorded bottom margin.
        /// </summary>
        private void SetButtonsMargins()
        {
            if (mOriginalMargins == null) return;

            for (var i = 0; i < ChildCount; i++)
            {
                var radioButton = GetChildAt(i) as RadioButton;
                
                if (i == 0)
                {
                    radioButton.SetMarginsInPx(mOriginalMargins.Value.left, mOriginalMargins.Value.top, mOriginalMargins.Value.right, mOriginalMargins.Value.bottom);
                }
                else
                {
                    radioButton.SetMarginsInPx(mOriginalMargins.Value.left, PixelConvert.DpToPx(2), mOriginalMargins.Value.right, mOriginalMargins.Value.bottom);
                    GetChildAt(i - 1).SetMarginBottomInDp(14);
                }
            }
        }
    }
}
