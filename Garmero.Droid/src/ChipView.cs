using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Util;
using Android.Views.InputMethods;
using Android.Widget;

namespace Garmero.Droid
{
    /// <summary>
    /// List of e-mail chips with an input chip at the end. The chip list given to SetChipList is
    /// the one changed by Add/Remove, so its owner always sees the current chips. Tapping a chip,
    /// confirming the typed text and leaving the input are reported to the listeners; the owner
    /// decides what becomes a chip.
    /// </summary>
    public class ChipView : LinearLayout
    {
        private const string INPUT_CHIP_MARKER = "ISNULL";

        private List<Chip> mChipList = new List<Chip>();

        private OnChipClickListener mOnChipClickListener;
        private OnChipChangeListener mOnChipChangeListener;
        private OnChipListChangeListener mOnChipListChangeListener;
        private OnChipLostFocusListener mOnChipLostFocusListener;

        public ChipView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Orientation = Orientation.Vertical;
        }

        public void SetChipList(List<Chip> chipList)
        {
            mChipList = chipList;

            if (mChipList.Count == 0 || mChipList.Last().GetName() != INPUT_CHIP_MARKER)
            {
                mChipList.Add(new Chip(INPUT_CHIP_MARKER, INPUT_CHIP_MARKER));
            }

            Refresh();
        }

        public void SetOnChipClickListener(OnChipClickListener listener) => mOnChipClickListener = listener;

        public void SetOnChipChangeListener(OnChipChangeListener listener) => mOnChipChangeListener = listener;

        public void SetOnChipListChangeListener(OnChipListChangeListener listener) => mOnChipListChangeListener = listener;

        public void SetOnChipLostFocusListener(OnChipLostFocusListener listener) => mOnChipLostFocusListener = listener;

        public void Add(Chip chip)
        {
            mChipList.Add(chip);

            Refresh();
            mOnChipListChangeListener?.OnChipListChanged();
        }

        public void Remove(Chip chip)
        {
            mChipList.Remove(chip);

            Refresh();
            mOnChipListChangeListener?.OnChipListChanged();
        }

        public bool Exists(string email)
        {
            return mChipList.Any(chip => string.Equals(chip.GetEmail(), email, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// The input chip (the one being typed into).
        /// </summary>
        public Chip GetLastChip()
        {
            return mChipList.Last();
        }

        public bool ChipEmailIsEmpty(string chipText)
        {
            return string.IsNullOrWhiteSpace(chipText);
        }

        /// <summary>
        /// Rebuilds the views: one tappable text per chip, then the input field for the last chip.
        /// </summary>
        public void Refresh()
        {
            RemoveAllViews();

            foreach (var chip in mChipList.Take(mChipList.Count - 1))
            {
                var chipText = new TextView(Context) { Text = chip.GetEmail() };
                chipText.Click += (sender, e) => mOnChipClickListener?.OnChipClick(chip);
                AddView(chipText);
            }

            if (mChipList.Count > 0)
            {
                AddView(BuildInput(mChipList.Last()));
            }
        }

        private EditText BuildInput(Chip inputChip)
        {
            var editText = new EditText(Context) { Text = inputChip.GetEditText().TrimStart() };
            editText.ImeOptions = ImeAction.Done;

            editText.EditorAction += (sender, e) =>
            {
                inputChip.SetEditText(editText.Text);
                mOnChipChangeListener?.OnChipChanged(inputChip);
            };

            editText.FocusChange += (sender, e) =>
            {
                if (!e.HasFocus)
                {
                    mOnChipLostFocusListener?.OnChipLostFocusListener(editText);
                }
            };

            return editText;
        }
    }
}
