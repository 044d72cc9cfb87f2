/*
 * A text input wrapper around three inner views: a hint label, an editable EditText and a
 * read-only TextView that mirrors the same text. Layout attributes or the hint constructor set it
 * up, and textViewMode picks which of the two text views is shown. Every edit runs OnTextChanged,
 * which copies the text to the mirror, calls the text callback and can move the caret to the end.
 * Each public callback property stores its delegate and adds or removes a private handler on the
 * inner views. Validation and error display are passed on to extension methods on the EditText.
 */
using System;
using Android.Content;
using Android.Runtime;
using Android.Text;
using Android.Util;
using Android.Views;
using Android.Widget;
using Garmero.Droid.Utils.Views;

namespace Garmero.Droid
{
    public class GarmeroEditText : FrameLayout
    {
        TextView hintText;
        TextView textView;
        EditText editText;
        Action<GarmeroEditText> onTextChangedAction;
        Action<TextView.EditorActionEventArgs> onEditorAction;
        Action<View.TouchEventArgs> onTouchAction;
        Action<GarmeroEditText, bool> onFocusChangedAction;
        /// <summary>
        /// Comes only from the layout attribute, so it stays false when the view is built in code.
        /// </summary>
        readonly bool textViewMode;
        public string Text
        {
            // Reads come from the editable field. The setter writes both views so the mirror
            // matches even before TextChanged runs.
            get => editText.Text;
            set
            {
                editText.Text = value;
                textView.Text = value;
            }
        }

        public string Hint
        {
            set
            {
                hintText.Text = value;
                // The hint goes to the visible label and, through SetParentHint, to the EditText's
                // parent.
                TextViewUtils.SetParentHint(editText, value);
            }
            get => editText.Hint;
        }

        public Action<GarmeroEditText> OnTextChangedAction
        {
            set
            {
                onTextChangedAction = value;

                // The constructor already subscribes OnTextChanged, so it is detached before
                // attaching to keep a single subscription.
                if (value == null)
                    editText.TextChanged -= OnTextChanged;
                else
                {
                    editText.TextChanged -= OnTextChanged;
                    editText.TextChanged += OnTextChanged;
                    textView.Text = editText.Text;
                }
            }
            get => onTextChangedAction;
        }

        public Action<TextView.EditorActionEventArgs> OnEditorAction
        {
            set
            {
                onEditorAction = value;

                if (value == null)
                    editText.EditorAction -= OnEditor;
                else
                    editText.EditorAction += OnEditor;
            }
            get => onEditorAction;
        }

        void OnEditor(object sender, TextView.EditorActionEventArgs e)
        {
            OnEditorAction?.Invoke(e);
        }

        /// <summary>
        /// Reports whether the read-only mirror is visible right now, not the attribute stored in
        /// textViewMode.
        /// </summary>
        public bool TextViewMode => textView.IsVisible();

        public Action<View.TouchEventArgs> OnTouchAction
        {
            get => onTouchAction;
            set
            {
                onTouchAction = value;

                if (value != null)
                {
                    editText.Touch += OnTouch;
                    // Touch is watched on both the container and the inner field, so a tap on
                    // either one reaches OnTouchAction.
                    Touch += OnTouch;
                }
                else
                {
                    Touch -= OnTouch;
                    editText.Touch -= OnTouch;
                }
            }
        }

        public Action<GarmeroEditText, bool> OnFocusChangedAction
        {
            get => onFocusChangedAction;
            set
            {
                onFocusChangedAction = value;

                if (value != null)
                    editText.FocusChange += OnFocusChanged;
                else
                    editText.FocusChange -= OnFocusChanged;
            }
        }

        void OnFocusChanged(object sender, View.FocusChangeEventArgs e)
        {
            // The wrapper itself is passed as the sender, with true when the field gains focus and
            // false when it loses it.
            onFocusChangedAction?.Invoke(this, e.HasFocus);
        }

        void OnTouch(object sender, View.TouchEventArgs e)
        {
            OnTouchAction?.Invoke(e);
        }

        public GarmeroEditText(Context context, int hint) : this(context, null)
        {
            // The int is a resource id, and Get turns it into the hint string.
            Hint = hint.Get();
        }

        /// <summary>
        /// While true, every text change moves the caret to the end of the text.
        /// </summary>
        public bool AutoSelection = true;

        public GarmeroEditText(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Inflate(context, Resource.Layout.garmero_edit_text, this);

            hintText = FindViewById<TextView>(Resource.Id.garmero_edit_hint);
            textView = FindViewById<TextView>(Resource.Id.garmero_edit_text_view);
            editText = FindViewById<EditText>(Resource.Id.garmero_edit_text);

            // Attributes are read only when the view is inflated from XML. The (Context, int)
            // constructor passes null and skips this block.
            if (attrs != null)
            {
                var typedArray = context.ObtainStyledAttributes(attrs, Resource.Styleable.GarmeroEditText, 0, 0);

                var hint = typedArray.GetString(Resource.Styleable.GarmeroEditText_garmeroHint);
                var text = typedArray.GetString(Resource.Styleable.GarmeroEditText_garmeroText);
                var inputType = typedArray.GetString(Resource.Styleable.GarmeroEditText_garmeroInputType);
                textViewMode = typedArray.GetBoolean(Resource.Styleable.GarmeroEditText_textViewMode, false);

                // -1 marks an absent maxLength, which leaves the field's length limit unchanged.
                var maxLength = typedArray.GetInteger(Resource.Styleable.GarmeroEditText_android_maxLength, -1);

                // Only the value "number" changes the input type; any other value keeps the
                // layout's default.
                if (inputType == "number")
                    editText.InputType = InputTypes.ClassNumber;

                if (maxLength != -1)
                    editText.SetMaxLength(maxLength);

                Hint = hint;
                textView.Text = text;
                // The initial text is written before OnTextChanged is subscribed, so it neither
                // calls a callback nor moves the caret.
                editText.Text = text;
            }

            SetTextViewMode(textViewMode);

            editText.TextChanged += OnTextChanged;
        }

        void OnTextChanged(object sender, TextChangedEventArgs e)
        {
            textView.Text = editText.Text;

            OnTextChangedAction?.Invoke(this);

            // With AutoSelection on, an edit in the middle of the text still sends the caret to
            // the end.
            if (AutoSelection)
                SetSelection(editText.Text.Length);
        }

        /// <summary>
        /// The parents of the two views are toggled, so only one of the editable field and the
        /// mirror is shown at a time.
        /// </summary>
        public void SetTextViewMode(bool textViewMode)
        {
            editText.SetParentVisible(!textViewMode);
            textView.SetParentVisible(textViewMode);
        }

        public void RequestFocus()
        {
            editText.RequestFocus();
        }

        public void SetSelection(int index)
        {
            editText.SetSelection(index);
        }

        public void SetMaxLength(int max)
        {
            editText.SetMaxLength(max);
        }

        /// <summary>
        /// Enabled is pushed to both inner views as well as the container, so disabling the wrapper
        /// also disables its EditText.
        /// </summary>
        public override bool Enabled
        {
            get
            {
                return base.Enabled;
            }
            set
            {
                textView.Enabled = value;
                editText.Enabled = value;

                base.Enabled = value;
            }
        }

        /// <summary>
        /// The ValidateField overloads default to no custom check, a required field and no message.
        /// Every one ends in the EditText's own ValidateField extension.
        /// </summary>
        public bool ValidateField()
        {
            return ValidateField(null);
        }

        public bool ValidateField(Func<bool> validation)
        {
            return ValidateField(validation, true, null);
        }

        public bool ValidateField(Func<bool> validation, bool obrigatory)
        {
            return ValidateField(validation, obrigatory, null);
        }

        /// <summary>
        /// The int is a message resource id, resolved with Get.
        /// </summary>
        public bool ValidateField(Func<bool> validation, bool obrigatory, int message)
        {
            return ValidateField(validation, obrigatory, message.Get());
        }

        public bool ValidateField(Func<bool> validation, bool obrigatory, string message)
        {
            return editText.ValidateField(validation, obrigatory, message);
        }

        public void SetError(int messageId)
        {
            SetError(messageId.Get());
        }

        public void SetError(string message)
        {
            // The error is shown on the inner EditText; RemoveError turns it off.
            editText.SetErrorMessage(true, message);
        }

        public void RemoveError()
        {
            editText.SetErrorMessage(false);
        }

        public void SetStyle(int styleResId)
        {
            editText.SetStyle(styleResId);
        }

        public void ForceFocus()
        {
            editText.ForceFocus();
        }
    }
}
