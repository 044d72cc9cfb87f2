/*
 * Stacks CrossRadioButton children vertically and keeps one recorded as current: AddView wires
 * each child's click to RadioSelected and its selection callback to swap the recorded button, and
 * OnRadioSelected reports selections to the owner.
 */
using Garmero.Core;
using System;
using Android.Widget;
using Android.Content;
using Android.Util;
using Android.Views;

namespace Garmero.Droid
{
    public class CrossRadioGroup : LinearLayout
    {
        private CrossRadioButton mCurrentRadioButton;

        public Action<CrossRadioButton> OnRadioSelected { get; set; }
        public bool IsSelectionEmpty => ObjectUtils.IsNull(mCurrentRadioButton);

        public CrossRadioGroup(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
            Initialize();
        }

        private void Initialize()
        {
            Orientation = Orientation.Vertical;
        }

        /// <summary>
        /// Clicking the button already recorded as current does nothing, so the owner's callback
        /// runs only on a change.
        /// </summary>
        private void RadioSelected(CrossRadioButton radioButton)
        {
            if (radioButton == mCurrentRadioButton) return;

            radioButton.SetSelected(true);
            OnRadioSelected?.Invoke(mCurrentRadioButton);
        }

        public override void AddView(View child, ViewGroup.LayoutParams @params)
        {
            // Every child must be a CrossRadioButton, because any other view makes this cast
            // throw.
            var radioButton = (CrossRadioButton)child;
            radioButton.Click += (s, e) => RadioSelected(radioButton);
            radioButton.OnRadioSelected = () =>
            {
                mCurrentRadioButton?.SetSelected(false);
                mCurrentRadioButton = radioButton;
            };

            // A button checked in the layout is unchecked and then selected through SetSelected,
            // the same path a click uses.
            if (radioButton.Checked)
            {
                radioButton.Checked = false;
                radioButton.SetSelected(true);
            }

            base.AddView(child, @params);
        }
    }
}
