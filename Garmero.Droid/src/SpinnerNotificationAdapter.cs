/*
 * Obsolete ArrayAdapter for integers. Each value is shown centered as the number followed by
 * ComplementText, in one of two styles chosen by IsWizardNotification. The closed row formats the
 * stored int directly. The drop-down row reuses the text ArrayAdapter has already written into the
 * view.
 */
using System;
using Android.Content;
using Android.Graphics;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Garmero.Core.Managers;
using Garmero.Droid.Utils.Views;

namespace Garmero.Droid
{
    [Obsolete]
    public class SpinnerNotificationAdapter : ArrayAdapter<int>
    {
        private readonly Context context;
        /// <summary>
        /// Chooses between the caption style at 14 and the button style at 16 in SetTextStyle.
        /// </summary>
        public bool IsWizardNotification { set; get; }

        /// <summary>
        /// Starts empty. Any value assigned through ComplementText gets a leading space if it lacks
        /// one: " x" stays " x", "x" becomes " x" and "" becomes " ". Assigning null throws at
        /// StartsWith.
        /// </summary>
        private string _complementText = string.Empty;

        public string ComplementText
        {
            get { return _complementText; }
            set
            {
                var text = value;
                if (!value.StartsWith(" "))
                    text = text.Insert(0, " ");
                _complementText = text;
            }
        }

        /// <summary>
        /// Uses the shared row layout and its textSpinner id for ArrayAdapter's own rows.
        /// </summary>
        public SpinnerNotificationAdapter(Context context, Spinner spinner, params int[] objects) : base(context, Resource.Layout.layout_spinner_item, Resource.Id.textSpinner, objects)
        {
            this.context = context;
            SetSpinnerResponsive(spinner);
        }

        public new int this[int index]
        {
            get
            {
                return GetItem(index);
            }
        }

        public void SetSpinnerResponsive(Spinner spinner)
        {
            spinner.LayoutParameters.Width = -4;
        }

        public override View GetDropDownView(int position, View convertView, ViewGroup parent)
        {
            View v = base.GetDropDownView(position, convertView, parent);
            var viewText = (TextView)v.FindViewById(Resource.Id.textSpinner);
            // The view already holds the number as text from ArrayAdapter, so that text is passed
            // in as the day.
            SetTextStyle(viewText, viewText.Text);
            return v;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            if (convertView == null)
                convertView = LayoutInflater.From(context).Inflate(Resource.Layout.layout_spinner_item, null);

            var day = this[position];

            var viewText = (TextView)convertView.FindViewById(Resource.Id.textSpinner);
            SetTextStyle(viewText, day.ToString());

            return convertView;
        }

        /// <summary>
        /// TextSize is set after the style, so it overrides whatever size the style sets. For
        /// example, day 5 with ComplementText " x" reads "5 x".
        /// </summary>
        private void SetTextStyle(TextView textView, string day)
        {
            if (IsWizardNotification)
            {
                TextViewUtils.SetStyle(textView, Resource.Style.GarmeroTextView_Caption_Secondary_Normal);
                textView.TextSize = 14f;
            }
            else
            {
                TextViewUtils.SetStyle(textView, Resource.Style.GarmeroTextView_Button_Primary_Normal);
                textView.TextSize = 16f;
            }
            textView.Text = day + ComplementText;
            textView.Gravity = GravityFlags.Center;
        }
    }
}
