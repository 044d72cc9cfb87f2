/*
 * Obsolete generic spinner adapter that copies items into an object list; a non-empty prompt
 * string is inserted as item 0. Each row shows the prompt, a named property read via
 * GetPropertyValue, or ToString, optionally translated, with optional text size, style and
 * layouts. The first GetView call captures its parent as the Spinner. It then subscribes to
 * ItemSelected so the closed spinner's width follows the selected row's text, capped at 240dp.
 */
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Graphics;
using Android.Views;
using Android.Widget;
using Garmero.Core;
using Garmero.Core.Managers;
using Garmero.Droid.Views.LayoutParams;

namespace Garmero.Droid
{
    [Obsolete]
    internal class SpinnerAdapterV2<T> : BaseAdapter
    {
        private readonly Context context;
        /// <summary>
        /// Holds items as object so the prompt string can sit next to T values; Count and the
        /// indexer read this list directly.
        /// </summary>
        private List<object> adapterList;
        private readonly bool translate;
        private readonly string attribute;
        private Spinner spinner;
        private readonly string prompt;
        /// <summary>
        /// -1 means no custom layout is set; the same sentinel is used for the view holder below,
        /// and -1f for the text size.
        /// </summary>
        private int customDropdownItem = -1;
        private int customViewHolderId = -1;
        private float textSize = -1f;

        public int CustomTextStyle = -1;

        public SpinnerAdapterV2(Context context, List<T> list) : this(context, list, null, false, null)
        {
        }
        public SpinnerAdapterV2(Context context, List<T> list, bool translate) : this(context, list, null, translate, null)
        {
        }
        public SpinnerAdapterV2(Context context, List<T> list, string attribute) : this(context, list, attribute, false, null)
        {
        }

        public SpinnerAdapterV2(Context context, List<T> list, string attribute, int prompt) : this(context, list, attribute, false, AndroidString.Get(prompt))
        {
        }

        public SpinnerAdapterV2(Context context, List<T> list, string attribute, string prompt) : this(context, list, attribute, false, prompt)
        {
        }

        /// <summary>
        /// Every other constructor funnels here; a null or empty prompt adds no row.
        /// </summary>
        public SpinnerAdapterV2(Context context, List<T> list, string attribute, bool translate, string prompt)
        {
            adapterList = new List<object>();

            list.ForEach(x => adapterList.Add(x));

            this.context = context;
            this.attribute = attribute;
            this.translate = translate;
            this.prompt = prompt;

            if (!string.IsNullOrEmpty(prompt))
                adapterList.Insert(0, prompt);
        }

        public void SetTextSize(float sizeSp)
        {
            textSize = sizeSp;
        }

        public override int Count
        {
            get => adapterList.Count;
        }

        public object this[int index]
        {
            get { return adapterList[index]; }
        }

        public override Java.Lang.Object GetItem(int position) => null;
        public override long GetItemId(int position) => 0;
        /// <summary>
        /// Positions here include the prompt row. A missing item returns 0, which is the prompt row
        /// when one exists.
        /// </summary>
        public int IndexOf(object item)
        {
            int index = adapterList.IndexOf(item);

            if (index < 0)
                index = 0;

            return index;
        }

        /// <summary>
        /// Replaces the items, reinserts the prompt at 0 and notifies the spinner.
        /// </summary>
        public void Swap(List<T> newData)
        {
            adapterList.Clear();

            newData.ForEach(x => adapterList.Add(x));

            if (!string.IsNullOrEmpty(prompt))
                adapterList.Insert(0, prompt);

            NotifyDataSetChanged();
        }

        public override View GetDropDownView(int position, View convertView, ViewGroup parent)
        {
            View v = base.GetDropDownView(position, convertView, parent);

            // A custom drop-down layout replaces the base view with a freshly inflated one on
            // every call, ignoring any recycled view.
            if (customDropdownItem != -1)
                v = LayoutInflater.From(context).Inflate(customDropdownItem, null);

            TextView textView = v.FindViewById<TextView>(Resource.Id.textSpinner);
            var o = this[position];
            // ToString runs before the prompt check, so every entry, the prompt included, must be
            // non-null.
            var text = o.ToString();
            if (!string.IsNullOrEmpty(prompt) && position == 0)
                text = prompt;
            else if (attribute != null)
                text = o.GetPropertyValue(attribute).ToString();

            if (textSize != -1f)
                TextViewUtils.SetTextSize(textView, textSize);

            // Translation also applies to the prompt text.
            textView.Text = translate ? Locales.Translate(text) : text;

            if (CustomTextStyle != -1)
                TextViewUtils.SetStyle(textView, CustomTextStyle);

            return v;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            if (convertView == null)
            {
                if (customViewHolderId != -1)
                    convertView = LayoutInflater.From(context).Inflate(customViewHolderId, null);
                else
                    convertView = LayoutInflater.From(context).Inflate(Resource.Layout.layout_spinner_item, null);
            }

            // Done once, on the first call; the parent at that point is cast to Spinner, and the
            // ItemSelected handler is attached to it.
            if (spinner == null)
            {
                spinner = parent.Cast<Spinner>();
                spinner.ItemSelected += (s, e) => SetSpinnerWidthByRow(e.Position);
            }

            var o = this[position];

            TextView textView = convertView.FindViewById<TextView>(Resource.Id.textSpinner);
            var text = o.ToString();
            if (!string.IsNullOrEmpty(prompt) && position == 0)
                text = prompt;
            else if (attribute != null)
                text = o.GetPropertyValue(attribute).ToString();

            if (textSize != -1f)
                TextViewUtils.SetTextSize(textView, textSize);

            textView.Text = translate ? Locales.Translate(text) : text;
            textView.SetSingleLine(false);

            if (CustomTextStyle != -1)
                TextViewUtils.SetStyle(textView, CustomTextStyle);

            return convertView;
        }

        /// <summary>
        /// Rebuilds the selected row with a null parent and measures its text with that TextView's
        /// paint. Because spinner is already set by then, the null parent is never cast. Text wider
        /// than 240dp sets the spinner to 240dp; anything narrower resets it to wrap_content. For
        /// example, text measuring 300dp gives a 240dp spinner.
        /// </summary>
        private void SetSpinnerWidthByRow(int position)
        {
            TextView textView = GetView(position, null, null).FindViewById<TextView>(Resource.Id.textSpinner);
            Rect rect = new Rect();
            textView.Paint.GetTextBounds(textView.Text, 0, textView.Text.Length, rect);
            if (PixelConvert.PxToDp(rect.Width()) > 240f)
                spinner.SetWidthInPx(PixelConvert.DpToPx(240f));
            else
            {
                var lp = spinner.LayoutParameters;
                lp.Width = Android.Views.ViewGroup.LayoutParams.WrapContent;
                spinner.LayoutParameters = lp;
            }
        }

        public void SetCustomDropdownItem(int item)
        {
            customDropdownItem = item;
        }

        public void SetCustomViewHolder(int customViewId)
        {
            customViewHolderId = customViewId;
        }
    }
}
