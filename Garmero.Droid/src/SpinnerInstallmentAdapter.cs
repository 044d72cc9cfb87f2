/*
 * Obsolete ArrayAdapter for key/value pairs. Each pair is shown as Key, then "x de R$ ", then
 * Value, or as a fixed placeholder when Value is null, in both the closed row and the drop-down.
 * The constructor sets the spinner's layout width through SetSpinnerResponsive.
 */
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Media;
using Android.Views;
using Android.Widget;
using Garmero.Core.Managers;
using static Java.Net.Proxy;

namespace Garmero.Droid
{
    [Obsolete]
    public class SpinnerInstallmentAdapter : ArrayAdapter<KeyValuePair<string, string>>
    {
        private Context context;
        private int textSize = -1;

        public SpinnerInstallmentAdapter(Context context, Spinner spinner, int resource, int textViewResourceId, KeyValuePair<string, string>[] objects) : base(context, resource, textViewResourceId, objects)
        {
            this.context = context;
            SetSpinnerResponsive(spinner);
        }

        /// <summary>
        /// Typed access to the pair ArrayAdapter stores at that index.
        /// </summary>
        public new KeyValuePair<string, string> this[int index]
        {
            get
            {
                return GetItem(index);
            }
        }

        /// <summary>
        /// Changes the existing LayoutParameters in place, so the spinner must already have layout
        /// params.
        /// </summary>
        public void SetSpinnerResponsive(Spinner spinner)
        {
            spinner.LayoutParameters.Width = -4;
        }

        /// <summary>
        /// For example, the pair ("3", "50,00") shows "3x de R$ 50,00"; a pair with a null Value
        /// shows the placeholder.
        /// </summary>
        public override View GetDropDownView(int position, View convertView, ViewGroup parent)
        {
            View v = base.GetDropDownView(position, convertView, parent);

            var tvName = (TextView)v.FindViewById(Resource.Id.textSpinner);
            var item = GetItem(position);
            if (item.Value == null)
                tvName.Text = "Selecione uma parcela";
            else
                tvName.Text = item.Key + "x de R$ " + item.Value;

            if (textSize > 0)
                tvName.SetTextSize(Android.Util.ComplexUnitType.Dip, textSize);

            return v;
        }

        /// <summary>
        /// Inflates the shared row layout only when no view is recycled, then formats the pair the
        /// same way as the drop-down.
        /// </summary>
        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            if (convertView == null)
                convertView = LayoutInflater.From(context).Inflate(Resource.Layout.layout_spinner_item, null);

            var item = GetItem(position);

            TextView tvName = (TextView)convertView.FindViewById(Resource.Id.textSpinner);
            if (item.Value == null)
                tvName.Text = "Selecione uma parcela";
            else
                tvName.Text = item.Key + "x de R$ " + item.Value;

            if (textSize > 0)
                tvName.SetTextSize(Android.Util.ComplexUnitType.Dip, textSize);

            return convertView;
        }
    }
}
