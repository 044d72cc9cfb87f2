/*
 * Generic base for spinner adapters that keeps a list of T, can put a prompt row at position 0,
 * and leaves row text to a subclass's Bind. When PromptText is non-empty, every spinner position
 * is one higher than its list index. Count, the indexer, CurrentItem and OnPositionClicked all
 * apply that shift the same way. Callers fill the list with SetData, pass clicks to
 * OnPositionClicked, and read the choice from CurrentItem or OnItemSelected; both yield default(T)
 * for the prompt row. GetView styles the closed row, and GetDropDownView styles each open row with
 * margins and a rounded background.
 */
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Graphics.Drawables;
using Android.Views;
using Android.Widget;
using Garmero.Core;
using Garmero.Core.Managers;
using Garmero.Droid.Utils;
using Garmero.Droid.Utils.Views;
using Garmero.Droid.Views.LayoutParams;

namespace Garmero.Droid
{
    public abstract class BaseGarmeroSpinnerAdapter<T> : BaseAdapter, IGarmeroSpinnerAdapter
    {
        /// <summary>
        /// Raised by OnPositionClicked with the chosen item, or with default(T) when the prompt row
        /// is picked.
        /// </summary>
        public Action<T> OnItemSelected;
        /// <summary>
        /// A spinner position, not a list index: with a prompt, 0 is the prompt row and 1 is
        /// mData[0].
        /// </summary>
        public int CurrentPosition = 0;

        /// <summary>
        /// The reference is fixed after construction, but SetData clears and refills its contents
        /// in place.
        /// </summary>
        private readonly List<T> mData;
        /// <summary>
        /// May be null; GetView then falls back to the app-wide context.
        /// </summary>
        private Context mContext;

        protected BaseGarmeroSpinnerAdapter(Context context)
        {
            mContext = context;
            mData = new List<T>();
        }
        /// <summary>
        /// Runs the one-argument constructor first, then replaces its empty list with the caller's
        /// list, so the adapter shares that list object.
        /// </summary>
        protected BaseGarmeroSpinnerAdapter(Context context, List<T> data) : this(context)
        {
            mData = data;
        }

        public void SetData(params T[] data)
        {
            SetData(new List<T>(data));
        }
        public void SetData(IEnumerable<T> data)
        {
            mData.Clear();
            mData.AddRange(data);
            NotifyDataSetChanged();
        }
        /// <summary>
        /// Items of type T are matched through the overridable IndexOf(List, T); other values are
        /// matched with object.Equals. The result indexes mData and is not shifted for the prompt
        /// row. A value that matches nothing returns 0, the same as a match on the first item.
        /// </summary>
        public int IndexOf(object obj)
        {
            int index;

            if (obj is T item)
                index = IndexOf(mData, item);
            else
                index = mData.FindIndex(x => object.Equals(x, obj));

            if (index >= 0)
                return index;

            return 0;
        }
        /// <summary>
        /// Stores the raw spinner position, then reports the item shifted for the prompt. For
        /// example, with a prompt, position 3 reports mData[2].
        /// </summary>
        public void OnPositionClicked(int position)
        {
            CurrentPosition = position;

            if (HasPrompt && position == 0)
            {
                OnItemSelected?.Invoke(default);
                return;
            }

            OnItemSelected?.Invoke(this[position]);
        }

        public void SetClosed()
        {
        }

        public int GetSelectedItemPosition() => CurrentPosition;

        /// <summary>
        /// Recomputed from PromptText on every read, so turning the prompt on or off shifts every
        /// position by one.
        /// </summary>
        public bool HasPrompt => !string.IsNullOrEmpty(PromptText);
        public T CurrentItem
        {
            get
            {
                if (HasPrompt && CurrentPosition == 0)
                    return default;
                else
                    return this[CurrentPosition];
            }
        }

        /// <summary>
        /// Builds the closed spinner row. It inflates the layout only when no view is recycled,
        /// applies the headline style and fixed margins, then shows the prompt or lets Bind fill
        /// the text.
        /// </summary>
        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            if (convertView.IsNull())
            {
                // With no context from construction, it uses the app context and raises an alert
                // naming the current fragment or activity before inflating.
                if (mContext == null)
                {
                    mContext = GarmeroAndroid.Context;

                    if (GarmeroAndroid.CurrentActivity is NavigationActivity navigationActivity)
                        MobileAlertManager.Alert("BaseGarmeroSpinnerAdapter.GetView - " + navigationActivity.CurrentFragment?.Class.SimpleName, $"Context nulo");
                    else
                        MobileAlertManager.Alert("BaseGarmeroSpinnerAdapter.GetView - " + GarmeroAndroid.CurrentActivity?.Class.SimpleName, $"Context nulo");
                }

                convertView = LayoutInflater.From(mContext).Inflate(Resource.Layout.layout_spinner_item_v2, null);
            }

            TextView view = convertView.FindViewById<TextView>(Resource.Id.textSpinner);

            TextViewUtils.SetStyle(view, Resource.Style.GarmeroTextView_Headline5_Primary_Medium);
            ApplyMargins(view, position, false);

            if (HasPrompt && position == 0)
                view.Text = PromptText;
            else
                Bind(view, this[position], false);

            return convertView;
        }
        public override View GetDropDownView(int position, View convertView, ViewGroup parent)
        {
            // BaseAdapter's default drop-down view is the result of GetView, so this restyles a
            // row that GetView has already built.
            View v = base.GetDropDownView(position, convertView, parent);

            // Deferred with Post so ApplyRadius runs after this method returns, once the row can
            // have a parent to walk up to.
            v.Post(() => ApplyRadius(v));

            TextView view = v.FindViewById<TextView>(Resource.Id.textSpinner);

            TextViewUtils.SetStyle(view, Resource.Style.GarmeroTextView_Body_Secondary_Normal);
            ApplyMargins(view, position, true);

            if (HasPrompt && position == 0)
                view.Text = PromptText;
            else
                Bind(view, this[position], true);

            return v;
        }

        /// <summary>
        /// Adds one row for the prompt; for example, 3 items with a prompt give a Count of 4.
        /// </summary>
        public override int Count
        {
            get
            {
                if (!HasPrompt)
                    return mData.Count;

                return mData.Count + 1;
            }
        }

        public override Java.Lang.Object GetItem(int position) => null;
        public override long GetItemId(int position) => 0;

        /// <summary>
        /// The default match compares hash codes, so two items with equal hash codes count as the
        /// same item. Subclasses can override the comparison.
        /// </summary>
        protected virtual int IndexOf(List<T> data, T obj)
        {
            return data.FindIndex(x => x.GetHashCode() == obj.GetHashCode());
        }

        protected virtual string PromptText { get; }
        /// <summary>
        /// Maps a spinner position to a list index. With a prompt, position 0 would read mData[-1]
        /// and throw, so every caller checks HasPrompt first.
        /// </summary>
        protected T this[int position]
        {
            get
            {
                if (!HasPrompt)
                    return mData[position];

                return mData[position - 1];
            }
        }

        protected abstract void Bind(TextView rowTextView, T obj, bool isDropdown);

        /// <summary>
        /// Drop-down rows get 16dp side margins and 8dp vertical margins, widened to 16dp above the
        /// first row and below the last. For example, with Count 4, row 0 has a 16dp top and row 3
        /// a 16dp bottom. The closed row keeps only an 8dp right margin.
        /// </summary>
        private void ApplyMargins(TextView rowTextView, int position, bool isDropdown)
        {
            if (isDropdown)
            {
                rowTextView.SetMarginLeftInDp(16);
                rowTextView.SetMarginRightInDp(16);
                rowTextView.SetMarginTopInDp(position == 0 ? 16 : 8);
                rowTextView.SetMarginBottomInDp(position == Count - 1 ? 16 : 8);
                return;
            }

            rowTextView.SetMarginLeftInDp(0);
            rowTextView.SetMarginTopInDp(0);
            rowTextView.SetMarginRightInDp(8);
            rowTextView.SetMarginBottomInDp(0);
        }
        /// <summary>
        /// Sets the dropdown background on the view, then recurses to each ancestor for as long as
        /// the parent is a View. Any exception ends the walk silently.
        /// </summary>
        private void ApplyRadius(View dropdownView)
        {
            try
            {
                dropdownView.Background = DrawableUtils.GetDrawable(Resource.Drawable.background_spinner_dropdown);

                if (dropdownView.Parent is View parent)
                    ApplyRadius(parent);
            }
            catch { }
        }
    }
}
