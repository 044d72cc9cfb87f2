/*
 * Wraps a GarmeroSpinner in an inflated layout, with a label above it and an error line below it.
 * Both constructors run Init, which finds the child views, reads an optional label title from XML
 * and hooks the spinner so that choosing any item calls ClearError. SetError and ClearError switch
 * the error text, its divider and the label colour together. Enabled is passed on to the inner
 * spinner.
 */
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using Garmero.Core;
using Garmero.Droid.Utils.Views;

namespace Garmero.Droid.Components.Spinners
{
    public class SpinnerField : LinearLayout
    {
        TextView mLabelText;
        TextView mErrorText;
        View mErrorDivisorView;

        public GarmeroSpinner Spinner { get; private set; }

        /// <summary>
        /// An empty or null title hides the label view instead of leaving a blank line.
        /// </summary>
        public string LabelTitle
        {
            get { return mLabelText.Text; }
            set
            {
                mLabelText.Text = value;
                mLabelText.SetVisible(!string.IsNullOrEmpty(value));
            }
        }

        public override bool Enabled 
        { 
            get => base.Enabled; 
            set
            {
                base.Enabled = value;
                Spinner.Enabled = value;
            }
        }

        public SpinnerField(Context context) : base(context)
        {
            Init(context, null);
        }

        public SpinnerField(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Init(context, attrs);
        }

        private void Init(Context context, IAttributeSet attrs)
        {
            Inflate(context, Resource.Layout.spinner_field, this);
            mLabelText = FindViewById<TextView>(Resource.Id.label_text);
            mErrorText = FindViewById<TextView>(Resource.Id.error_text);
            Spinner = FindViewById<GarmeroSpinner>(Resource.Id.spinner);
            mErrorDivisorView = FindViewById<View>(Resource.Id.error_divisor_view);
            // Only the XML constructor sets a title here. A missing label_title reads as an empty
            // string, so the label is hidden.
            if (attrs != null)
            {
                var typedArray = context.ObtainStyledAttributes(attrs, Resource.Styleable.SpinnerField, 0, 0);
                LabelTitle = typedArray.GetString(Resource.Styleable.SpinnerField_label_title, string.Empty);
            }
            // Picking an item counts as the user correcting the field, so any error shown by
            // SetError goes away.
            Spinner.ItemSelected += (object sender, AdapterView.ItemSelectedEventArgs args) =>
            {
                ClearError();
            };
        }

        public void SetError(string error)
        {
            mErrorText.SetVisible(true);
            mErrorText.Text = error;
            mErrorDivisorView.SetVisible(true);
            mLabelText.SetTextColor(ColorUtils.WARNING);
        }

        public void ClearError()
        {
            mErrorText.SetVisible(false);
            mErrorText.Text = string.Empty;
            mErrorDivisorView.SetVisible(false);
            mLabelText.SetTextColor(ColorUtils.BLACK_54);
        }
    }
}
