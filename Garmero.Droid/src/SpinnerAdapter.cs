/*
 * Obsolete adapter that shows a fixed list of strings in a custom closed row and in ArrayAdapter's
 * drop-down rows. Each constructor keeps its own string array, sets the spinner's layout width,
 * and measures every drop-down row offscreen to cap the drop-down width at 240dp. Translation
 * happens in two places. The stored array is translated once up front for GetView and
 * GetViewPositionByName. GetDropDownView translates ArrayAdapter's untranslated text on every
 * call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Graphics;
using Android.Views;
using Android.Widget;
using Garmero.Core.Managers;
using Garmero.Droid.Utils.Views;

namespace Garmero.Droid
{
    [Obsolete]
    public class SpinnerAdapter : ArrayAdapter<string>
    {
        /// <summary>
        /// Null here makes the Context property fall back to the app-wide context.
        /// </summary>
        private readonly Context context;
        private readonly string[] list;
        private readonly bool translate;
        private readonly string translateComplement;
        private readonly Spinner spinner;
        /// <summary>
        /// -1 keeps the layout's text size; only positive values are applied.
        /// </summary>
        private readonly int textSize = -1;

        private Context Context
        {
            get
            {
                return context ?? GarmeroAndroid.Context;
            }
        }

        public bool DropdownTextBold { get; set; }
        public bool ViewTextBold { get; set; }

        /// <summary>
        /// With translate set, list holds translated strings while ArrayAdapter keeps the
        /// originals.
        /// </summary>
        public SpinnerAdapter(Context context, Spinner spinner, int resource, int textViewResourceId, List<string> objects, bool translate) : base(context, resource, textViewResourceId, objects)
        {
            this.context = context;
            this.translate = translate;

            if (translate)
                list = objects.Select(arg => Locales.Translate(arg)).ToArray();
            else
                list = objects.ToArray();

            this.spinner = spinner;

            SetSpinnerResponsive(spinner);

            SetDropDownMaxWidth(spinner);
        }

        /// <summary>
        /// The complement is prepended before translating; for example, complement "k_" and item
        /// "a" translate "k_a".
        /// </summary>
        public SpinnerAdapter(Context context, Spinner spinner, int resource, int textViewResourceId, List<string> objects, bool translate, string translateComplement) : base(context, resource, textViewResourceId, objects)
        {
            this.context = context;
            this.translate = translate;
            this.translateComplement = translateComplement;

            if (translate)
                list = objects.Select(arg => Locales.Translate(translateComplement + arg)).ToArray();
            else
                list = objects.ToArray();

            this.spinner = spinner;

            SetSpinnerResponsive(spinner);

            SetDropDownMaxWidth(spinner);
        }

        public SpinnerAdapter(Context context, Spinner spinner, int resource, int textViewResourceId, List<string> objects) : base(context, resource, textViewResourceId, objects)
        {
            this.context = context;
            list = objects.ToArray();
            this.spinner = spinner;

            SetSpinnerResponsive(spinner);

            SetDropDownMaxWidth(spinner);
        }

        public SpinnerAdapter(Context context, Spinner spinner, int resource, int textViewResourceId, string[] objects) : base(context, resource, textViewResourceId, objects)
        {
            this.context = context;
            this.list = objects;
            this.spinner = spinner;

            SetSpinnerResponsive(spinner);

            SetDropDownMaxWidth(spinner);
        }

        /// <summary>
        /// Only this constructor sets a text size; the others leave it at -1.
        /// </summary>
        public SpinnerAdapter(Context context, Spinner spinner, int resource, int textViewResourceId, string[] objects, int textSize) : base(context, resource, textViewResourceId, objects)
        {
            this.context = context;
            this.list = objects;
            this.textSize = textSize;
            this.spinner = spinner;

            SetSpinnerResponsive(spinner);

            SetDropDownMaxWidth(spinner);
        }

        /// <summary>
        /// Reads ArrayAdapter's original string, which is untranslated even when list is
        /// translated.
        /// </summary>
        public new string this[int index]
        {
            get
            {
                return GetItem(index);
            }
        }

        /// <summary>
        /// Changes the existing LayoutParameters in place without reassigning them, so the spinner
        /// must already have layout params.
        /// </summary>
        public void SetSpinnerResponsive(Spinner spinner)
        {
            spinner.LayoutParameters.Width = -4;
        }

        public override View GetDropDownView(int position, View convertView, ViewGroup parent)
        {
            TextView v = (TextView)base.GetDropDownView(position, convertView, parent);

            if (translate)
            {
                if (translateComplement != null)
                    v.Text = Locales.Translate(translateComplement + v.Text);
                else
                    v.Text = Locales.Translate(v.Text);
            }

            if (textSize > 0)
                TextViewUtils.SetTextSize(v, textSize);

            if (DropdownTextBold)
                v.SetTypeface(v.Typeface, TypefaceStyle.Bold);

            return v;
        }

        /// <summary>
        /// Linear search of list for an exact ordinal match. It returns 0 when nothing matches, the
        /// same as a match on the first row. With translation on, name must be the translated text.
        /// </summary>
        public int GetViewPositionByName(string name)
        {
            int i = 0;
            foreach (var item in list)
            {
                if (item == name)
                    return i;
                i++;
            }
            return 0;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            if (convertView == null)
                convertView = LayoutInflater.From(Context).Inflate(Resource.Layout.layout_spinner_item, null);

            string obj = list[position];

            TextView tvName = (TextView)convertView.FindViewById(Resource.Id.textSpinner);
            tvName.Text = obj;
            // Allows the closed row to wrap onto several lines.
            tvName.SetSingleLine(false);

            if (textSize > 0)
                TextViewUtils.SetTextSize(tvName, textSize);

            if (ViewTextBold)
                tvName.SetTypeface(tvName.Typeface, TypefaceStyle.Bold);

            return convertView;
        }

        /// <summary>
        /// Runs only while the navigation activity instance exists. Each drop-down row is added to
        /// a throwaway vertical LinearLayout, BuildInBackground is called on it, and a posted
        /// callback reads its width. If that width is above 240dp, the spinner's drop-down width is
        /// set to 240dp; otherwise it is left alone. Any exception is reported with the context's
        /// class name.
        /// </summary>
        public void SetDropDownMaxWidth(Spinner spinner)
        {
            try
            {
                if (GarmeroAndroid.NavigationActivityInstance != null)
                {
                    LinearLayout linearLayout = new LinearLayout(Context) { Orientation = Orientation.Vertical };

                    for (int i = 0; i < Count; i++)
                        linearLayout.AddView(GetDropDownView(i, null, null));

                    linearLayout.BuildInBackground();

                    linearLayout.Post(() =>
                    {
                        if (linearLayout.Width.PxToDp() > 240f)
                            spinner.DropDownWidth = PixelConvert.DpToPx(240f);

                        linearLayout.DetachFromParent();
                    });
                }
            }
            catch (Exception ex)
            {
                MobileAlertManager.Alert(ex, Context.Class.SimpleName + "/SpinnerAdapter.SetDropDownMaxWidth()");
            }
        }
    }
}
