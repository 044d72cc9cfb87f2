/*
 * Provides a date input that never accepts typed text: tapping the field or giving it focus opens
 * a DatePickerFragment, and the chosen date is written back as formatted text. The constructor
 * inflates a layout holding a CustomTextInputLayout, the inner EditText and a clear button, then
 * applies hint, colour, size and font from XML attributes. Picker results go through OnDateSet,
 * which fires OnDateSelected and can then move focus to a registered next field. The optional
 * clear button is shown only while Text holds non-whitespace content. SetHint measures the hint
 * off screen and can widen a wrap_content view to fit it.
 */
using System;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Util;
using Android.Views;
using Android.Widget;
using Garmero.Core;
using Garmero.Droid.Components.EditTexts.MaterialTextInput;
using Garmero.Droid.Utils.Views;
using static Android.Views.View;
using Resource = Garmero.Droid.Resource;
using Garmero.Droid.Components;

namespace Garmero.Droid
{
    public class DateTextView : RelativeLayout, IOnTouchListener
    {
        /// <summary>
        /// Holds the picker currently or last shown; ShowDatePicker reads its Dialog so that a
        /// second picker is not opened while one is still up.
        /// </summary>
        private DatePickerFragment datePickerFragment;

        private AndroidX.AppCompat.App.AppCompatActivity Activity;

        private View view;

        public EditText EditText;

        private EditText nextView;

        /// <summary>
        /// Left as default(DateTime), whose Year is 1, until SetMinDate is called; ShowDatePicker
        /// treats Year 1 as "no minimum".
        /// </summary>
        DateTime minDate;

        private FrameLayout mClearDateOption;

        private bool mIsClearOptionEnabled;

        public Action<DateTextView> OnDateCleaned;

        private CustomTextInputLayout mTextInputLayout;

        public Action<object, DateTime> OnDateSelected { get; set; }

        public string Text
        {
            get => EditText.Text;
            set
            {
                // With the clear option on, the button follows the value: null, "" or " " hide it,
                // and any visible character shows it.
                if (mIsClearOptionEnabled)
                {
                    if (string.IsNullOrWhiteSpace(value))
                        ViewVisibilityUtils.SetVisible(mClearDateOption, false);
                    else
                        ViewVisibilityUtils.SetVisible(mClearDateOption, true);
                }
                EditText.Text = value;
            }
        }

        /// <summary>
        /// Parses the displayed text back into a DateTime, so it depends on Text holding a string
        /// produced by DateFormat.
        /// </summary>
        public DateTime Date => DateFormat.GetDateFromString(Text);

        public DateTextView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            // The context must be an AppCompatActivity; any other context throws
            // InvalidCastException here. The activity is later needed for its
            // SupportFragmentManager.
            Activity = (AndroidX.AppCompat.App.AppCompatActivity) context;

            view = Activity.LayoutInflater.Inflate(Resource.Layout.input_calendar_with_clear_option, this);
            
            mClearDateOption = view.FindViewById<FrameLayout>(Resource.Id.clearDateOption);
            mClearDateOption.SetOnClickListener(new SafeOnClickListener(ClearDate));

            mTextInputLayout = view.FindViewById<CustomTextInputLayout>(Resource.Id.text_input_layout);

            var array = context.ObtainStyledAttributes(attrs, Resource.Styleable.DateTextView, 0, 0);

            mTextInputLayout.PlaceholderText = TypedArrayUtils.GetString(array, Resource.Styleable.DateTextView_placeholderText, string.Empty);

            var hint = TypedArrayUtils.GetString(array, Resource.Styleable.DateTextView_hint, string.Empty);

            if (!string.IsNullOrEmpty(hint))
                SetHint(hint);

            // A result of 0 means the attribute is absent, and the check below then leaves the
            // EditText's own colour in place.
            var color = array.GetColor(Resource.Styleable.DateTextView_android_textColor, 0);
            var textSize = array.GetDimension(Resource.Styleable.DateTextView_android_textSize, 0);
            var customFont = array.GetString(Resource.Styleable.DateTextView_customFont);

            EditText = view.FindViewById<EditText>(Resource.Id.Date);
            EditText.ContentDescription = mTextInputLayout.Hint;
            EditText.SetOnTouchListener(this);
            EditText.FocusChange += Text_FocusChange;
            // Not focusable, so the soft keyboard never opens for typing; input arrives only
            // through OnTouch and the picker.
            EditText.Focusable = false;

            if (color != 0)
                EditText.SetTextColor(color);

            if (Convert.ToInt32(textSize) != 0)
                EditText.SetTextSize(ComplexUnitType.Px, textSize);

            if (customFont != null)
                EditText.SetTypeface(Typeface.Create(customFont, TypefaceStyle.Normal), TypefaceStyle.Normal);

            // Reads the boolean at index 0 of the DateTextView styled attributes and uses it as
            // the clear-option flag.
            mIsClearOptionEnabled = array.GetBoolean(0, false);

            // Starts the field in the cleared state, which also hides the clear button through the
            // Text setter.
            if (mIsClearOptionEnabled)
                this.ClearDate();

            // The TypedArray is recycled only after every attribute has been read; reading from it
            // afterwards is not allowed.
            array.Recycle();
        }

        /// <summary>
        /// Each call adds another EditorAction handler to the given field. Pressing the Go IME
        /// action there opens this picker, but only while this view is visible.
        /// </summary>
        public void SetPreviousView(EditText editText) => editText.EditorAction += delegate (object sender, TextView.EditorActionEventArgs e)
        {
            if (e.ActionId == Android.Views.InputMethods.ImeAction.Go
                && this.Visibility == ViewStates.Visible)
                this.ShowDatePicker();
        };

        public override bool Enabled
        {
            get => base.Enabled;
            set
            {
                // Keeps the inner EditText in step, so a disabled DateTextView cannot open the
                // picker and ClearDate becomes a no-op.
                base.Enabled = value;
                EditText.Enabled = value;
            }
        }

        public void SetNextView(EditText editText) => nextView = editText;

        public bool OnTouch(View v, MotionEvent e)
        {
            if (e.Action == MotionEventActions.Up)
                ShowDatePicker();

            // Consumes every touch event. Only ACTION_UP opens the picker, so one tap opens it
            // once and not on both down and up.
            return true;
        }

        public void ShowDatePicker()
        {
            Keyboard.Hide(view);

            // An empty field starts the picker at DateFormat.GetDateTime(); otherwise the picker
            // starts at the date currently shown.
            var date = string.IsNullOrWhiteSpace(EditText.Text) ? DateFormat.GetDateTime() : DateFormat.GetDateFromString(EditText.Text);

            if (datePickerFragment?.Dialog != null)
                return;

            datePickerFragment = new DatePickerFragment(date);
            datePickerFragment.CallBack = OnDateSet;
            // The focus handler is removed at the end of this method and added back when the
            // dialog is dismissed. This keeps focus changes made while the picker is open from
            // reopening it.
            datePickerFragment.OnDismissAction += () =>EditText.FocusChange += Text_FocusChange;
            datePickerFragment.Show(Activity.SupportFragmentManager, "datePicker");
            // Year 1 means SetMinDate was never called, so no minimum is applied to the picker.
            if (minDate.Year != 1)
                datePickerFragment.SetMinDate(minDate);
            EditText.FocusChange -= Text_FocusChange;
        }

        void Text_FocusChange(object sender, View.FocusChangeEventArgs e)
        {
            if (e.HasFocus)
            {
                ShowDatePicker();
                // Clearing focus lets a later focus gain fire FocusChange again and reopen the
                // picker.
                EditText.ClearFocus();
            }
        }

        public void OnDateSet(object sender, DatePickerDialog.DateSetEventArgs e)
        {
            // Text is set before OnDateSelected fires, so handlers see the new value and can still
            // overwrite it.
            Text = DateFormat.GetDateFormatted(e.Date);
            OnDateSelected?.Invoke(this, e.Date);

            // If a handler changed Text (for example from "01/02/2024" to something else), focus
            // stays here and does not move to nextView.
            if (Text != DateFormat.GetDateFormatted(e.Date))
                return;

            if (nextView != null)
            {
                Keyboard.Show(view);
                nextView.RequestFocus();
                // Places the cursor at the end of the next field's existing text.
                nextView.SetSelection(nextView.Text.Length);
            }
        }

        public void SetMinDate(DateTime date) => minDate = date;

        public void SetDate(DateTime date)
        {
            // Unlike OnDateSet, listeners are notified before Text changes, so at this point they
            // still see the old text.
            OnDateSelected?.Invoke(this, date);
            Text = DateFormat.GetDateFormatted(date);
        }

        public void SetDate(string date)
        {
            if (date is null)
            {
                if (mIsClearOptionEnabled)
                {
                    // With a placeholder set, the field becomes empty; without one it becomes a
                    // single space. Both count as whitespace, so either way the clear button is
                    // hidden.
                    Text = !string.IsNullOrEmpty(mTextInputLayout.PlaceholderText) ? string.Empty : " ";
                }
                else
                {
                    Text = null;
                }
                return;
            }
            SetDate(DateFormat.GetDateFromString(date));
        }

        public void ClearDate()
        {
            if (Enabled is false)
                return;

            // The cast chooses the string overload, whose null branch blanks the field without
            // firing OnDateSelected.
            this.SetDate((string) null);

            OnDateCleaned?.Invoke(this);
        }

        public void SetHint(string hint)
        {
            mTextInputLayout.Hint = hint;
            
            // A detached TextView holding only the hint, used to measure how wide the hint text
            // is.
            var fakeTextView = new TextView(Context) { Text = hint };

            GarmeroMainThread.InvokeOnMainThreadAsync(async () =>
            {
                var width = (await BackgroundViewBuilder.Build(this, fakeTextView)).Item1;

                // Widens only a view laid out as wrap_content and only when the measured width is
                // positive; fixed or match_parent widths are left alone.
                if (width > 0 && LayoutParameters.Width == ViewGroup.LayoutParams.WrapContent)
                    LayoutParametersUtils.SetWidthInPx(this, width);
            });
        }
    }
}
