/*
 * Extends the platform Spinner to work with an adapter that is told about each selection, may hold
 * a leading prompt row and can look up an item's index. SetAdapter must be used, directly or
 * through the Adapter setter, because it stores the adapter that every other method reads and
 * subscribes to ItemSelected. After each selection the spinner is resized from the measured text
 * of the chosen row. The constructors queue a drop-down offset change onto the view's message
 * queue.
 */
using Android.Content;
using Android.Graphics;
using Android.Util;
using Android.Views;
using Android.Widget;
using System;

namespace Garmero.Droid
{
    /// <summary>
    /// Extends ISpinnerAdapter with the hooks GarmeroSpinner calls: selection notification, index
    /// lookup and whether row 0 is a prompt.
    /// </summary>
    public interface IGarmeroSpinnerAdapter : ISpinnerAdapter
    {
        void OnPositionClicked(int position);

        void SetClosed();

        int IndexOf(object obj);

        bool HasPrompt { get; }

        int GetSelectedItemPosition();
    }

    public class GarmeroSpinner : Spinner
    {
        private IGarmeroSpinnerAdapter mBaseAdapter;

        public GarmeroSpinner(Context? context, SpinnerMode mode) : base(context, mode)
        {
            // Post defers the offset change to a later pass of the UI message loop instead of
            // applying it inside the base constructor.
            Post(FixPosition);
        }

        public GarmeroSpinner(Context? context, IAttributeSet? attrs) : base(context, attrs)
        {
            Post(FixPosition);
        }

        public void SetAdapter(IGarmeroSpinnerAdapter baseAdapter)
        {
            mBaseAdapter = baseAdapter;
            base.Adapter = baseAdapter;

            // Each selection first notifies the adapter, then resizes the spinner from that
            // position's row.
            ItemSelected += (object sender, Android.Widget.AdapterView.ItemSelectedEventArgs args) =>
            {
                mBaseAdapter.OnPositionClicked(args.Position);

                SetSpinnerWidthByRow(args.Position);
            };
        }

        /// <summary>
        /// This write-only property routes plain assignments through SetAdapter, so they also store
        /// the adapter and subscribe to ItemSelected.
        /// </summary>
        public IGarmeroSpinnerAdapter Adapter { set => SetAdapter(value); }

        private void FixPosition()
        {
            DropDownHorizontalOffset = -8;
            DropDownVerticalOffset = 7;
        }

        public void SetSelected(object obj, bool animate = true)
        {
            int index = mBaseAdapter.IndexOf(obj);
            // A prompt occupies row 0 and shifts every item down by one: an item at index 2 is
            // selected at position 3.
            index = mBaseAdapter.HasPrompt ? index + 1 : index;

            SetSelection(index, animate);
        }

        private void SetSpinnerWidthByRow(int position)
        {
            // This row is built without a recycled view or parent and is used only to measure its
            // text, the row's textSpinner (the id BaseGarmeroSpinnerAdapter binds).
            View dropDownView = mBaseAdapter.GetView(position, null, null);

            TextView selectedView = dropDownView.FindViewById<TextView>(Resource.Id.textSpinner);

            Rect textBounds = new Rect();

            selectedView.Paint.GetTextBounds(selectedView.Text, 0, selectedView.Text.Length, textBounds);

            int textWidth = textBounds.Width();

            // If the text is wider than the parent minus 36 dp, the spinner is set to WrapContent;
            // otherwise the width is set to -4.
            if (textWidth > (ViewUtils.GetParentView(this).Width - PixelConvert.DpToPx(36)))
            {
                LayoutParametersUtils.SetWidthInPx(this, Android.Views.ViewGroup.LayoutParams.WrapContent);

                return;
            }

            Android.Views.ViewGroup.LayoutParams lp = this.LayoutParameters;

            lp.Width = -4;

            this.LayoutParameters = lp;
        }
    }
}
