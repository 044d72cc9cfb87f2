// Stands in for Mono.Android's Android.Widget: text views, buttons, check boxes, radio groups,
// layouts, list views and spinners (they ask their adapter for every row), toasts. State is
// kept and events are raised when the code or the host acts.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Host;
using Android.Runtime;
using Android.Text;
using Android.Text.Method;
using Android.Util;
using Android.Views;
using Android.Views.InputMethods;

namespace Android.Widget
{
    public enum Orientation
    {
        Horizontal = 0,
        Vertical = 1,
    }

    public enum ToastLength
    {
        Short = 0,
        Long = 1,
    }

    public enum SpinnerMode
    {
        Dialog = 0,
        Dropdown = 1,
    }

    /// <summary>The text an edit text holds, as an editable character sequence.</summary>
    internal sealed class HostEditable : SpannableString, IEditable
    {
        public HostEditable(string text)
            : base(text)
        {
        }
    }

    public partial class TextView : View
    {
        private string text = string.Empty;
        private readonly List<ITextWatcher> watchers = new List<ITextWatcher>();
        private IInputFilter[] filters = new IInputFilter[0];
        private TextPaint paint;
        private float textSize = 14f;

        /// <summary>As on the device, the constructors set the initial text through the virtual SetText.</summary>
        public TextView(Context context)
            : base(context)
        {
            ApplyTextAttributes(null);
        }

        public TextView(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
            ApplyTextAttributes(attrs);
        }

        public TextView(Context context, IAttributeSet attrs, int defStyleAttr)
            : base(context, attrs, defStyleAttr)
        {
            ApplyTextAttributes(attrs);
        }

        public TextView(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes)
            : base(context, attrs, defStyleAttr, defStyleRes)
        {
            ApplyTextAttributes(attrs);
        }

        protected TextView(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }

        private void ApplyTextAttributes(IAttributeSet attrs)
        {
            var value = attrs?.GetAttributeValue("text");
            SetText(new Java.Lang.String(value == null ? string.Empty : AppResources.Text(value) ?? string.Empty), BufferType.Normal);
            if (attrs == null)
            {
                return;
            }
            var hint = attrs.GetAttributeValue("hint");
            if (hint != null)
            {
                Hint = AppResources.Text(hint);
            }
            var size = attrs.GetAttributeValue("textSize");
            if (size != null)
            {
                textSize = AppResources.ParseDimension(size);
            }
            var inputType = attrs.GetAttributeValue("inputType");
            if (inputType != null && inputType.IndexOf("assword", StringComparison.Ordinal) >= 0)
            {
                InputType = InputTypes.ClassText | InputTypes.TextVariationPassword;
                TransformationMethod = PasswordTransformationMethod.Instance;
            }
            else if (inputType != null && (inputType.Contains("number") || inputType.Contains("phone")))
            {
                InputType = InputTypes.ClassNumber;
            }
        }

        /// <summary>The text. Setting it raises BeforeTextChanged, TextChanged and AfterTextChanged (and the watchers).</summary>
        public string Text
        {
            get => text;
            set => SetText(value == null ? null : new Java.Lang.String(value), BufferType.Normal);
        }

        public Java.Lang.ICharSequence TextFormatted
        {
            get => TextFormattedValue ?? new Java.Lang.String(text);
            set => SetText(value, BufferType.Normal);
        }

        private Java.Lang.ICharSequence TextFormattedValue { get; set; }

        /// <summary>
        /// Each read builds a new copy of the current text, so edits made to the returned object
        /// never reach the view; on the device an edit text hands back its own live buffer, so
        /// edits there do change the view.
        /// </summary>
        public IEditable EditableText => new HostEditable(text);

        public void SetText(string value)
        {
            SetText(value == null ? null : new Java.Lang.String(value), BufferType.Normal);
        }

        public void SetText(int resid, BufferType type)
        {
            SetText(new Java.Lang.String(Context?.GetString(resid) ?? AppResources.String(resid)), type);
        }

        public void SetText(int resid)
        {
            SetText(new Java.Lang.String(Context?.GetString(resid) ?? AppResources.String(resid)), BufferType.Normal);
        }

        public void SetText(Java.Lang.ICharSequence value)
        {
            SetText(value, BufferType.Normal);
        }

        public void SetText(string value, BufferType type)
        {
            SetText(value == null ? null : new Java.Lang.String(value), type);
        }

        /// <summary>
        /// Input filters are not run here. On the device, setText passes new text through the
        /// view's filters, for example a length filter that cuts it short.
        /// </summary>
        public virtual void SetText(Java.Lang.ICharSequence value, BufferType type)
        {
            var newText = value?.ToString() ?? string.Empty;
            var oldText = text;
            TextFormattedValue = value is ISpanned ? value : null;
            foreach (var watcher in watchers.ToList())
            {
                watcher.BeforeTextChanged(new Java.Lang.String(oldText), 0, oldText.Length, newText.Length);
            }
            BeforeTextChanged?.Invoke(this, new TextChangedEventArgs(oldText, 0, oldText.Length, newText.Length));
            text = newText;
            foreach (var watcher in watchers.ToList())
            {
                watcher.OnTextChanged(new Java.Lang.String(newText), 0, oldText.Length, newText.Length);
            }
            TextChanged?.Invoke(this, new TextChangedEventArgs(newText, 0, oldText.Length, newText.Length));
            var editable = new HostEditable(newText);
            foreach (var watcher in watchers.ToList())
            {
                watcher.AfterTextChanged(editable);
            }
            AfterTextChanged?.Invoke(this, new AfterTextChangedEventArgs(editable));
        }

        public void Append(string value)
        {
            Text = text + value;
        }

        /// <summary>
        /// An edit as the keyboard makes it: <paramref name="before"/> characters at <paramref name="start"/>
        /// are replaced by <paramref name="inserted"/>; the change events carry those positions.
        /// </summary>
        internal void ReplaceRange(int start, int before, string inserted)
        {
            var oldText = text;
            var newText = oldText.Substring(0, start) + inserted + oldText.Substring(start + before);
            foreach (var watcher in watchers.ToList())
            {
                watcher.BeforeTextChanged(new Java.Lang.String(oldText), start, before, inserted.Length);
            }
            BeforeTextChanged?.Invoke(this, new TextChangedEventArgs(oldText, start, before, inserted.Length));
            text = newText;
            TextFormattedValue = null;
            foreach (var watcher in watchers.ToList())
            {
                watcher.OnTextChanged(new Java.Lang.String(newText), start, before, inserted.Length);
            }
            TextChanged?.Invoke(this, new TextChangedEventArgs(newText, start, before, inserted.Length));
            var editable = new HostEditable(newText);
            foreach (var watcher in watchers.ToList())
            {
                watcher.AfterTextChanged(editable);
            }
            AfterTextChanged?.Invoke(this, new AfterTextChangedEventArgs(editable));
        }

        public event EventHandler<TextChangedEventArgs> BeforeTextChanged;

        public event EventHandler<TextChangedEventArgs> TextChanged;

        public event EventHandler<AfterTextChangedEventArgs> AfterTextChanged;

        public event EventHandler<EditorActionEventArgs> EditorAction;

        public void AddTextChangedListener(ITextWatcher watcher)
        {
            watchers.Add(watcher);
        }

        public void RemoveTextChangedListener(ITextWatcher watcher)
        {
            watchers.Remove(watcher);
        }

        /// <summary>The IME action key (host: Device.Type then Enter): raises EditorAction.</summary>
        public virtual void OnEditorAction(ImeAction actionCode)
        {
            var args = new EditorActionEventArgs(false, actionCode, null);
            EditorAction?.Invoke(this, args);
        }

        public string Hint { get; set; }

        public void SetHint(int resid)
        {
            Hint = Context?.GetString(resid);
        }

        public Java.Lang.ICharSequence HintFormatted
        {
            get => Hint == null ? null : new Java.Lang.String(Hint);
            set => Hint = value?.ToString();
        }

        public string Error { get; set; }

        /// <summary>
        /// The icon is ignored; only the message is kept.
        /// </summary>
        public void SetError(string error, Drawable icon)
        {
            Error = error;
        }

        public virtual InputTypes InputType { get; set; } = InputTypes.ClassText;

        public void SetRawInputType(InputTypes type)
        {
            InputType = type;
        }

        public ImeAction ImeOptions { get; set; }

        public ITransformationMethod TransformationMethod { get; set; }

        public IKeyListener KeyListener { get; set; }

        public IMovementMethod MovementMethod { get; set; }

        public IInputFilter[] GetFilters()
        {
            return filters;
        }

        public void SetFilters(IInputFilter[] value)
        {
            // A null array becomes an empty one here, whereas the device throws
            // IllegalArgumentException for null.
            filters = value ?? new IInputFilter[0];
        }

        public GravityFlags Gravity { get; set; }

        public void SetGravity(GravityFlags gravity)
        {
            Gravity = gravity;
        }

        public TextPaint Paint => paint ?? (paint = new TextPaint { TextSize = textSize });

        public PaintFlags PaintFlags
        {
            get => Paint.Flags;
            set => Paint.Flags = value;
        }

        public float TextSize
        {
            get => textSize;
            set => SetTextSize(ComplexUnitType.Px, value);
        }

        public void SetTextSize(ComplexUnitType unit, float size)
        {
            textSize = TypedValue.ApplyDimension(unit, size, Resources.DisplayMetrics);
            Paint.TextSize = textSize;
        }

        public void SetTextSize(float size)
        {
            SetTextSize(ComplexUnitType.Sp, size);
        }

        public Typeface Typeface { get; set; }

        public void SetTypeface(Typeface tf)
        {
            Typeface = tf;
        }

        /// <summary>
        /// The style is dropped and only the typeface is stored; the device applies the style, such
        /// as bold or italic, on top of the typeface.
        /// </summary>
        public void SetTypeface(Typeface tf, TypefaceStyle style)
        {
            Typeface = tf;
        }

        public Color CurrentTextColor { get; private set; } = Color.Black;

        public Android.Content.Res.ColorStateList TextColors => Android.Content.Res.ColorStateList.ValueOf(CurrentTextColor);

        public void SetTextColor(Color color)
        {
            CurrentTextColor = color;
        }

        public void SetTextColor(Android.Content.Res.ColorStateList colors)
        {
            CurrentTextColor = new Color(colors?.DefaultColor ?? 0);
        }

        /// <summary>
        /// This setter and the other hint color, link color, text appearance and line spacing
        /// setters have empty bodies here, so nothing they are given can be read back. On the
        /// device each one changes how the text is drawn.
        /// </summary>
        public void SetHintTextColor(Color color)
        {
        }

        public void SetHintTextColor(Android.Content.Res.ColorStateList colors)
        {
        }

        public void SetLinkTextColor(Color color)
        {
        }

        public void SetTextAppearance(int resId)
        {
        }

        public void SetTextAppearance(Context context, int resId)
        {
        }

        public void SetLineSpacing(float add, float mult)
        {
        }

        public int MaxLines { get; private set; } = int.MaxValue;

        public void SetMaxLines(int maxLines)
        {
            MaxLines = maxLines;
        }

        public void SetLines(int lines)
        {
            MaxLines = lines;
        }

        public void SetSingleLine()
        {
            SetSingleLine(true);
        }

        public void SetSingleLine(bool singleLine)
        {
            MaxLines = singleLine ? 1 : int.MaxValue;
        }

        public int MinWidth { get; private set; }

        public void SetMinWidth(int minPixels)
        {
            MinWidth = minPixels;
        }

        public void SetWidth(int pixels)
        {
            // This stub replaces the view's layout params with new margin params that carry the
            // given width. The device's setWidth leaves the layout params alone and instead fixes
            // both the minimum and maximum width to that many pixels.
            LayoutParameters = new ViewGroup.MarginLayoutParams(pixels, LayoutParameters?.Height ?? ViewGroup.LayoutParams.WrapContent);
        }

        public void SetHeight(int pixels)
        {
            LayoutParameters = new ViewGroup.MarginLayoutParams(LayoutParameters?.Width ?? ViewGroup.LayoutParams.WrapContent, pixels);
        }

        /// <summary>
        /// Both this setter and SetEms store nothing here.
        /// </summary>
        public void SetMaxWidth(int maxPixels)
        {
        }

        public void SetEms(int ems)
        {
        }

        /// <summary>Lines are the text's own lines (no wrapping on the plain screen).</summary>
        public int LineCount => Math.Max(1, text.Split('\n').Length);

        public Layout Layout => new Layout(line =>
        {
            var lines = text.Split('\n');
            var end = 0;
            for (var i = 0; i <= line && i < lines.Length; i++)
            {
                end += lines[i].Length + (i < lines.Length - 1 ? 1 : 0);
            }
            return end;
        });

        private Drawable[] compoundDrawables = new Drawable[4];

        public Drawable[] GetCompoundDrawables()
        {
            return compoundDrawables.ToArray();
        }

        public void SetCompoundDrawablesWithIntrinsicBounds(Drawable left, Drawable top, Drawable right, Drawable bottom)
        {
            compoundDrawables = new[] { left, top, right, bottom };
        }

        public void SetCompoundDrawablesWithIntrinsicBounds(int left, int top, int right, int bottom)
        {
            compoundDrawables = new[] { left, top, right, bottom }.Select(id => id == 0 ? null : Resources.GetDrawable(id)).ToArray();
        }

        public void SetCompoundDrawables(Drawable left, Drawable top, Drawable right, Drawable bottom)
        {
            compoundDrawables = new[] { left, top, right, bottom };
        }

        public int CompoundDrawablePadding { get; set; }

        public bool AllCaps { get; set; }

        public void SetAllCaps(bool allCaps)
        {
            AllCaps = allCaps;
        }

        public bool TextIsSelectable { get; set; }

        public void SetTextIsSelectable(bool selectable)
        {
            TextIsSelectable = selectable;
        }

        public int SelectionStart { get; protected set; }

        public int SelectionEnd { get; protected set; }

        public sealed class BufferType : Java.Lang.Object
        {
            private readonly string name;

            private BufferType(string name)
            {
                this.name = name;
            }

            public static BufferType Normal { get; } = new BufferType("NORMAL");

            public static BufferType Spannable { get; } = new BufferType("SPANNABLE");

            public static BufferType Editable { get; } = new BufferType("EDITABLE");

            public override string ToString() => name;
        }

        public class EditorActionEventArgs : EventArgs
        {
            public EditorActionEventArgs(bool handled, ImeAction actionId, KeyEvent e)
            {
                Handled = handled;
                ActionId = actionId;
                Event = e;
            }

            public bool Handled { get; set; }

            public ImeAction ActionId { get; }

            public KeyEvent Event { get; }
        }
    }

    public partial class EditText : TextView
    {
        public EditText(Context context)
            : base(context)
        {
            Focusable = true;
            FocusableInTouchMode = true;
            Background ??= DefaultBackground();
        }

        public EditText(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
            Focusable = true;
            FocusableInTouchMode = true;
            Background ??= DefaultBackground();
        }

        /// <summary>As on the device, a field without a background of its own has the theme's (blank here).</summary>
        private static Android.Graphics.Drawables.Drawable DefaultBackground() =>
            new Android.Graphics.Drawables.ColorDrawable(Android.Graphics.Color.Transparent);

        public EditText(Context context, IAttributeSet attrs, int defStyleAttr)
            : base(context, attrs, defStyleAttr)
        {
            Focusable = true;
            FocusableInTouchMode = true;
        }

        protected EditText(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }

        public void SetSelection(int index)
        {
            SetSelection(index, index);
        }

        public void SetSelection(int start, int stop)
        {
            // Only a negative start or an end beyond the text is rejected here. A start beyond the
            // text or a negative end passes this check, while on the device those throw
            // IndexOutOfBoundsException as well.
            if (start < 0 || stop > Text.Length)
            {
                throw new Java.Lang.IndexOutOfBoundsException("setSpan (" + start + " ... " + stop + ") ends beyond length " + Text.Length);
            }
            SelectionStart = start;
            SelectionEnd = stop;
        }

        public void SelectAll()
        {
            SetSelection(0, Text.Length);
        }

        /// <summary>
        /// The host's typing: clears the field, then types each character at the end as a keyboard
        /// would (one change per character). Characters the key listener refuses, or beyond a
        /// length filter, are dropped.
        /// </summary>
        public void HostType(string value)
        {
            if (Text.Length > 0)
            {
                ReplaceRange(0, Text.Length, string.Empty);
            }
            foreach (var c in value ?? string.Empty)
            {
                if (KeyListener is DigitsKeyListener digits && !digits.Accepts(c))
                {
                    continue;
                }
                if (GetFilters().OfType<InputFilterLengthFilter>().Any(f => Text.Length >= f.Max))
                {
                    continue;
                }
                if ((InputType & InputTypes.ClassNumber) == InputTypes.ClassNumber && (InputType & InputTypes.ClassText) == 0 && !char.IsDigit(c)
                    && (InputType & (InputTypes.NumberFlagDecimal | InputTypes.NumberFlagSigned)) == 0)
                {
                    continue;
                }
                ReplaceRange(Text.Length, 0, c.ToString());
                SelectionStart = SelectionEnd = Text.Length;
            }
        }

        public override void SetText(Java.Lang.ICharSequence value, BufferType type)
        {
            base.SetText(value, type);
            SelectionStart = SelectionEnd = Math.Min(SelectionEnd, Text.Length);
        }
    }

    public class AutoCompleteTextView : EditText
    {
        public AutoCompleteTextView(Context context)
            : base(context)
        {
        }

        public AutoCompleteTextView(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
        }

        public AutoCompleteTextView(Context context, IAttributeSet attrs, int defStyleAttr)
            : base(context, attrs, defStyleAttr)
        {
        }

        public IListAdapter Adapter { get; private set; }

        public int Threshold { get; set; } = 2;

        public event EventHandler<AdapterView.ItemClickEventArgs> ItemClick;

        public void SetAdapter<T>(T adapter) where T : IListAdapter
        {
            Adapter = adapter;
        }

        /// <summary>
        /// Neither dropdown method shows or hides anything here. Suggestions reach the code only
        /// through RaiseItemClick.
        /// </summary>
        public void ShowDropDown()
        {
        }

        public void DismissDropDown()
        {
        }

        internal void RaiseItemClick(int position)
        {
            ItemClick?.Invoke(this, new AdapterView.ItemClickEventArgs(null, null, position, position));
        }
    }

    public class Button : TextView
    {
        public Button(Context context)
            : base(context)
        {
            Clickable = true;
        }

        public Button(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
            Clickable = true;
        }

        public Button(Context context, IAttributeSet attrs, int defStyleAttr)
            : base(context, attrs, defStyleAttr)
        {
            Clickable = true;
        }

        public Button(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes)
            : base(context, attrs, defStyleAttr, defStyleRes)
        {
            Clickable = true;
        }

        protected Button(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }
    }

    public abstract partial class CompoundButton : Button
    {
        private bool isChecked;
        private IOnCheckedChangeListener checkedChangeListener;
        private bool broadcasting;

        protected CompoundButton(Context context)
            : base(context)
        {
        }

        protected CompoundButton(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
            isChecked = attrs?.GetAttributeValue("checked") == "true";
        }

        protected CompoundButton(Context context, IAttributeSet attrs, int defStyleAttr)
            : base(context, attrs, defStyleAttr)
        {
            isChecked = attrs?.GetAttributeValue("checked") == "true";
        }

        protected CompoundButton(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }

        /// <summary>Checked state; a change raises CheckedChange and the listener.</summary>
        public virtual bool Checked
        {
            get => isChecked;
            set
            {
                if (isChecked == value)
                {
                    return;
                }
                isChecked = value;
                if (broadcasting)
                {
                    return;
                }
                broadcasting = true;
                try
                {
                    checkedChangeListener?.OnCheckedChanged(this, value);
                    CheckedChange?.Invoke(this, new CheckedChangeEventArgs(value));
                    OnCheckedChangedInternal(value);
                }
                finally
                {
                    broadcasting = false;
                }
            }
        }

        internal virtual void OnCheckedChangedInternal(bool value)
        {
        }

        public event EventHandler<CheckedChangeEventArgs> CheckedChange;

        public void SetOnCheckedChangeListener(IOnCheckedChangeListener listener)
        {
            checkedChangeListener = listener;
        }

        public virtual void Toggle()
        {
            Checked = !Checked;
        }

        public Drawable ButtonDrawable { get; set; }

        public void SetButtonDrawable(int resId)
        {
            ButtonDrawable = resId == 0 ? null : Resources.GetDrawable(resId);
        }

        public Android.Content.Res.ColorStateList ButtonTintList { get; set; }

        /// <summary>A tap toggles, then the click listeners run (as on the device).</summary>
        public override bool PerformClick()
        {
            Toggle();
            return base.PerformClick();
        }

        public class CheckedChangeEventArgs : EventArgs
        {
            public CheckedChangeEventArgs(bool isChecked)
            {
                IsChecked = isChecked;
            }

            public bool IsChecked { get; }
        }

        public interface IOnCheckedChangeListener : IJavaObject
        {
            void OnCheckedChanged(CompoundButton buttonView, bool isChecked);
        }
    }

    public class CheckBox : CompoundButton
    {
        public CheckBox(Context context)
            : base(context)
        {
        }

        public CheckBox(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
        }

        public CheckBox(Context context, IAttributeSet attrs, int defStyleAttr)
            : base(context, attrs, defStyleAttr)
        {
        }

        protected CheckBox(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }
    }

    public class Switch : CompoundButton
    {
        public Switch(Context context)
            : base(context)
        {
        }

        public Switch(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
        }

        public Switch(Context context, IAttributeSet attrs, int defStyleAttr)
            : base(context, attrs, defStyleAttr)
        {
        }
    }

    public class RadioButton : CompoundButton
    {
        public RadioButton(Context context)
            : base(context)
        {
        }

        public RadioButton(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
        }

        public RadioButton(Context context, IAttributeSet attrs, int defStyleAttr)
            : base(context, attrs, defStyleAttr)
        {
        }

        protected RadioButton(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }

        /// <summary>A radio button only checks on a tap; it does not uncheck.</summary>
        public override void Toggle()
        {
            if (!Checked)
            {
                Checked = true;
            }
        }

        internal override void OnCheckedChangedInternal(bool value)
        {
            if (value && Parent is RadioGroup group)
            {
                group.OnChildChecked(this);
            }
        }
    }

    public class RadioGroup : LinearLayout
    {
        private IOnCheckedChangeListener listener;

        public RadioGroup(Context context)
            : base(context)
        {
        }

        public RadioGroup(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
        }

        protected RadioGroup(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }

        public int CheckedRadioButtonId { get; private set; } = NoId;

        public event EventHandler<CheckedChangeEventArgs> CheckedChange;

        public void SetOnCheckedChangeListener(IOnCheckedChangeListener value)
        {
            listener = value;
        }

        private IEnumerable<RadioButton> Buttons => Children.OfType<RadioButton>();

        public void Check(int id)
        {
            if (id != NoId && id == CheckedRadioButtonId)
            {
                return;
            }
            var button = Buttons.FirstOrDefault(b => b.Id == id);
            if (button != null)
            {
                button.Checked = true;
            }
            else
            {
                // When no child button has this id, the id is recorded but the button that was
                // checked stays checked. On the device, check first unchecks the current button
                // and then records the id.
                SetChecked(id);
            }
        }

        public void ClearCheck()
        {
            foreach (var button in Buttons.Where(b => b.Checked).ToList())
            {
                button.Checked = false;
            }
            SetChecked(NoId);
        }

        internal void OnChildChecked(RadioButton button)
        {
            foreach (var other in Buttons.Where(b => b != button && b.Checked).ToList())
            {
                other.Checked = false;
            }
            SetChecked(button.Id);
        }

        private void SetChecked(int id)
        {
            if (CheckedRadioButtonId == id)
            {
                return;
            }
            CheckedRadioButtonId = id;
            listener?.OnCheckedChanged(this, id);
            CheckedChange?.Invoke(this, new CheckedChangeEventArgs(id));
        }

        public override void AddView(View child, int index, ViewGroup.LayoutParams @params)
        {
            base.AddView(child, index, @params);
            if (child is RadioButton button && button.Checked)
            {
                OnChildChecked(button);
            }
        }

        public class CheckedChangeEventArgs : EventArgs
        {
            public CheckedChangeEventArgs(int checkedId)
            {
                CheckedId = checkedId;
            }

            public int CheckedId { get; }
        }

        public interface IOnCheckedChangeListener : IJavaObject
        {
            void OnCheckedChanged(RadioGroup group, int checkedId);
        }
    }

    public class ImageView : View
    {
        public ImageView(Context context)
            : base(context)
        {
        }

        public ImageView(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
        }

        public ImageView(Context context, IAttributeSet attrs, int defStyleAttr)
            : base(context, attrs, defStyleAttr)
        {
        }

        public ImageView(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes)
            : base(context, attrs, defStyleAttr, defStyleRes)
        {
        }

        protected ImageView(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }

        public Drawable Drawable { get; private set; }

        public int ImageResource { get; private set; }

        public Bitmap Bitmap { get; private set; }

        public ColorFilter ColorFilter { get; private set; }

        public Android.Content.Res.ColorStateList ImageTintList { get; set; }

        public ScaleType ScaleTypeValue { get; private set; }

        public int[] ImageState { get; private set; }

        public bool AdjustViewBounds { get; set; }

        public virtual void SetImageDrawable(Drawable drawable)
        {
            Drawable = drawable;
        }

        public virtual void SetImageResource(int resId)
        {
            ImageResource = resId;
            Drawable = resId == 0 ? null : Resources.GetDrawable(resId);
        }

        public virtual void SetImageBitmap(Bitmap bm)
        {
            Bitmap = bm;
            Drawable = bm == null ? null : new BitmapDrawable(Resources, bm);
        }

        public void SetImageURI(Android.Net.Uri uri)
        {
            // No image is loaded from the URI here. A non-null URI only gives a blank transparent
            // drawable, where the device would decode the image it points to.
            Drawable = uri == null ? null : new ColorDrawable(Color.Transparent);
        }

        public void SetColorFilter(Color color)
        {
            ColorFilter = new PorterDuffColorFilter(color, PorterDuff.Mode.SrcAtop);
        }

        public void SetColorFilter(Color color, PorterDuff.Mode mode)
        {
            ColorFilter = new PorterDuffColorFilter(color, mode);
        }

        public void SetColorFilter(ColorFilter cf)
        {
            ColorFilter = cf;
        }

        public void ClearColorFilter()
        {
            ColorFilter = null;
        }

        public void SetScaleType(ScaleType scaleType)
        {
            ScaleTypeValue = scaleType;
        }

        public void SetImageState(int[] state, bool merge)
        {
            // The merge flag is ignored here and the given state replaces the stored one.
            ImageState = state;
        }

        public Matrix ImageMatrix { get; set; }

        public sealed class ScaleType : Java.Lang.Object
        {
            private readonly string name;

            private ScaleType(string name)
            {
                this.name = name;
            }

            public static ScaleType Center { get; } = new ScaleType("CENTER");

            public static ScaleType CenterCrop { get; } = new ScaleType("CENTER_CROP");

            public static ScaleType CenterInside { get; } = new ScaleType("CENTER_INSIDE");

            public static ScaleType FitCenter { get; } = new ScaleType("FIT_CENTER");

            public static ScaleType FitXy { get; } = new ScaleType("FIT_XY");

            public static ScaleType Matrix { get; } = new ScaleType("MATRIX");

            public override string ToString() => name;
        }
    }

    public class ImageButton : ImageView
    {
        public ImageButton(Context context)
            : base(context)
        {
            Clickable = true;
        }

        public ImageButton(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
            Clickable = true;
        }

        public ImageButton(Context context, IAttributeSet attrs, int defStyleAttr)
            : base(context, attrs, defStyleAttr)
        {
            Clickable = true;
        }

        protected ImageButton(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }
    }

    public class ProgressBar : View
    {
        public ProgressBar(Context context)
            : base(context)
        {
        }

        public ProgressBar(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
        }

        public ProgressBar(Context context, IAttributeSet attrs, int defStyleAttr)
            : base(context, attrs, defStyleAttr)
        {
        }

        protected ProgressBar(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }

        public bool Indeterminate { get; set; }

        /// <summary>
        /// Values are stored as given here, with no clamping to Min and Max, and
        /// IncrementProgressBy does the same. The device constrains progress to that range.
        /// </summary>
        public int Progress { get; set; }

        public int Max { get; set; } = 100;

        public int Min { get; set; }

        public Drawable IndeterminateDrawable { get; set; }

        public Drawable ProgressDrawable { get; set; }

        public Android.Content.Res.ColorStateList IndeterminateTintList { get; set; }

        public Android.Content.Res.ColorStateList ProgressTintList { get; set; }

        public Android.Content.Res.ColorStateList ProgressBackgroundTintList { get; set; }

        public void SetProgress(int progress, bool animate)
        {
            Progress = progress;
        }

        public void IncrementProgressBy(int diff)
        {
            Progress += diff;
        }
    }

    public class FrameLayout : ViewGroup
    {
        public FrameLayout(Context context)
            : base(context)
        {
        }

        public FrameLayout(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
        }

        public FrameLayout(Context context, IAttributeSet attrs, int defStyleAttr)
            : base(context, attrs, defStyleAttr)
        {
        }

        public FrameLayout(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes)
            : base(context, attrs, defStyleAttr, defStyleRes)
        {
        }

        protected FrameLayout(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }

        public bool MeasureAllChildren { get; set; }

        public override ViewGroup.LayoutParams GenerateLayoutParams(IAttributeSet attrs) => new LayoutParams(Context, attrs);

        protected override ViewGroup.LayoutParams GenerateLayoutParams(ViewGroup.LayoutParams p) => new LayoutParams(p);

        protected override bool CheckLayoutParams(ViewGroup.LayoutParams p) => p is LayoutParams;

        protected override ViewGroup.LayoutParams GenerateDefaultLayoutParams() => new LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent);

        public new class LayoutParams : MarginLayoutParams
        {
            public LayoutParams(int width, int height)
                : base(width, height)
            {
            }

            public LayoutParams(int width, int height, GravityFlags gravity)
                : base(width, height)
            {
                Gravity = gravity;
            }

            public LayoutParams(ViewGroup.LayoutParams source)
                : base(source)
            {
            }

            public LayoutParams(Context context, IAttributeSet attrs)
                : base(context, attrs)
            {
            }

            public GravityFlags Gravity { get; set; }
        }
    }

    public class LinearLayout : ViewGroup
    {
        public LinearLayout(Context context)
            : base(context)
        {
        }

        public LinearLayout(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
            Orientation = attrs?.GetAttributeValue("orientation") == "vertical" ? Orientation.Vertical : Orientation.Horizontal;
        }

        public LinearLayout(Context context, IAttributeSet attrs, int defStyleAttr)
            : base(context, attrs, defStyleAttr)
        {
            Orientation = attrs?.GetAttributeValue("orientation") == "vertical" ? Orientation.Vertical : Orientation.Horizontal;
        }

        public LinearLayout(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes)
            : base(context, attrs, defStyleAttr, defStyleRes)
        {
            Orientation = attrs?.GetAttributeValue("orientation") == "vertical" ? Orientation.Vertical : Orientation.Horizontal;
        }

        protected LinearLayout(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }

        public Orientation Orientation { get; set; }

        public float WeightSum { get; set; } = -1f;

        public override ViewGroup.LayoutParams GenerateLayoutParams(IAttributeSet attrs) => new LayoutParams(Context, attrs);

        protected override ViewGroup.LayoutParams GenerateLayoutParams(ViewGroup.LayoutParams p) => new LayoutParams(p);

        protected override bool CheckLayoutParams(ViewGroup.LayoutParams p) => p is LayoutParams;

        protected override ViewGroup.LayoutParams GenerateDefaultLayoutParams() => Orientation == Orientation.Horizontal
            ? new LayoutParams(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent)
            : new LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent);

        public GravityFlags Gravity { get; private set; }

        public void SetGravity(GravityFlags gravity)
        {
            Gravity = gravity;
        }

        public void SetHorizontalGravity(GravityFlags gravity)
        {
            Gravity = gravity;
        }

        public void SetVerticalGravity(GravityFlags gravity)
        {
            Gravity = gravity;
        }

        public Drawable DividerDrawable { get; set; }

        public new class LayoutParams : MarginLayoutParams
        {
            public LayoutParams(int width, int height)
                : base(width, height)
            {
            }

            public LayoutParams(int width, int height, float weight)
                : base(width, height)
            {
                Weight = weight;
            }

            public LayoutParams(ViewGroup.LayoutParams source)
                : base(source)
            {
            }

            public LayoutParams(Context context, IAttributeSet attrs)
                : base(context, attrs)
            {
                var weight = attrs?.GetAttributeValue("layout_weight");
                if (weight != null && float.TryParse(weight, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out var value))
                {
                    Weight = value;
                }
            }

            public float Weight { get; set; }

            public GravityFlags Gravity { get; set; }
        }
    }

    public class RelativeLayout : ViewGroup
    {
        public RelativeLayout(Context context)
            : base(context)
        {
        }

        public RelativeLayout(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
        }

        public RelativeLayout(Context context, IAttributeSet attrs, int defStyleAttr)
            : base(context, attrs, defStyleAttr)
        {
        }

        public RelativeLayout(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes)
            : base(context, attrs, defStyleAttr, defStyleRes)
        {
        }

        protected RelativeLayout(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }

        public GravityFlags Gravity { get; private set; }

        public void SetGravity(GravityFlags gravity)
        {
            Gravity = gravity;
        }

        public override ViewGroup.LayoutParams GenerateLayoutParams(IAttributeSet attrs) => new LayoutParams(Context, attrs);

        protected override ViewGroup.LayoutParams GenerateLayoutParams(ViewGroup.LayoutParams p) => new LayoutParams(p);

        protected override bool CheckLayoutParams(ViewGroup.LayoutParams p) => p is LayoutParams;

        public new class LayoutParams : MarginLayoutParams
        {
            public LayoutParams(int width, int height)
                : base(width, height)
            {
            }

            public LayoutParams(ViewGroup.LayoutParams source)
                : base(source)
            {
            }

            public LayoutParams(Context context, IAttributeSet attrs)
                : base(context, attrs)
            {
            }
        }
    }

    public class ScrollView : FrameLayout
    {
        public ScrollView(Context context)
            : base(context)
        {
        }

        public ScrollView(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
        }

        public ScrollView(Context context, IAttributeSet attrs, int defStyleAttr)
            : base(context, attrs, defStyleAttr)
        {
        }

        protected ScrollView(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }

        public bool FillViewport { get; set; }

        public bool SmoothScrollingEnabled { get; set; } = true;

        public bool FullScroll(FocusSearchDirection direction)
        {
            // Any direction other than Up scrolls to the first child's full height here, not to
            // its bottom minus the view's own height. The result is always true, whereas the
            // device reports whether it handled the scroll.
            ScrollTo(0, direction == FocusSearchDirection.Up ? 0 : Math.Max(0, GetChildAt(0)?.Height ?? 0));
            return true;
        }

        public void SmoothScrollTo(int x, int y)
        {
            // Smooth scrolling jumps straight to the target here, with no animation.
            ScrollTo(x, y);
        }

        public void SmoothScrollBy(int dx, int dy)
        {
            ScrollBy(dx, dy);
        }

        public override void ScrollTo(int x, int y)
        {
            base.ScrollTo(x, y);
            ViewTreeObserver.DispatchOnScrollChanged();
        }
    }

    public class HorizontalScrollView : FrameLayout
    {
        public HorizontalScrollView(Context context)
            : base(context)
        {
        }

        public HorizontalScrollView(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
        }

        protected HorizontalScrollView(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }

        public void SmoothScrollTo(int x, int y)
        {
            ScrollTo(x, y);
        }

        public bool FullScroll(FocusSearchDirection direction)
        {
            // This does not scroll at all and always returns true.
            return true;
        }
    }

    public class Scroller : Java.Lang.Object
    {
        public Scroller(Context context)
        {
        }

        public Scroller(Context context, Android.Views.Animations.IInterpolator interpolator)
        {
        }

        public Scroller(Context context, Android.Views.Animations.IInterpolator interpolator, bool flywheel)
        {
        }

        public bool IsFinished { get; private set; } = true;

        public int CurrX { get; private set; }

        public int CurrY { get; private set; }

        public int FinalX { get; private set; }

        public int FinalY { get; private set; }

        public virtual void StartScroll(int startX, int startY, int dx, int dy)
        {
            StartScroll(startX, startY, dx, dy, 250);
        }

        public virtual void StartScroll(int startX, int startY, int dx, int dy, int duration)
        {
            // The scroll completes at once here: current and final positions are equal and
            // IsFinished is true, whatever the duration. On the device it animates over the given
            // time.
            FinalX = startX + dx;
            FinalY = startY + dy;
            CurrX = FinalX;
            CurrY = FinalY;
            IsFinished = true;
        }

        public bool ComputeScrollOffset()
        {
            // Always false here, since a scroll has already ended by the time it starts. On the
            // device this returns true while an animation is still running.
            return false;
        }

        public void ForceFinished(bool finished)
        {
            IsFinished = finished;
        }

        public void AbortAnimation()
        {
            IsFinished = true;
        }
    }

    public class NumberPicker : LinearLayout
    {
        private int value;

        public NumberPicker(Context context)
            : base(context)
        {
        }

        public NumberPicker(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
        }

        public int MinValue { get; set; }

        public int MaxValue { get; set; }

        public bool WrapSelectorWheel { get; set; }

        public string[] GetDisplayedValues() => DisplayedValues;

        public string[] DisplayedValues { get; private set; }

        public void SetDisplayedValues(string[] displayedValues)
        {
            DisplayedValues = displayedValues;
        }

        public int Value
        {
            get => value;
            // The value is always clamped to MinValue..MaxValue here, even when WrapSelectorWheel
            // is set. On the device, wrapping is used instead of clamping in that case.
            set => this.value = Math.Max(MinValue, Math.Min(MaxValue, value));
        }
    }

    public class DatePicker : FrameLayout
    {
        public DatePicker(Context context)
            : base(context)
        {
            var today = DateTime.Today;
            UpdateDate(today.Year, today.Month - 1, today.Day);
        }

        public DatePicker(Context context, IAttributeSet attrs)
            : this(context)
        {
        }

        public int Year { get; private set; }

        /// <summary>0-based month, as on the device.</summary>
        public int Month { get; private set; }

        public int DayOfMonth { get; private set; }

        public long MinDate { get; set; }

        public long MaxDate { get; set; }

        public DateTime DateTime => new DateTime(Year, Month + 1, DayOfMonth);

        public void UpdateDate(int year, int month, int dayOfMonth)
        {
            Year = year;
            Month = month;
            DayOfMonth = dayOfMonth;
        }
    }

    public class Toast : Java.Lang.Object
    {
        private readonly Context context;

        public Toast(Context context)
        {
            this.context = context;
        }

        public string Text { get; private set; }

        public ToastLength Duration { get; set; }

        public View View { get; set; }

        public GravityFlags Gravity { get; private set; }

        public static Toast MakeText(Context context, string text, ToastLength duration)
        {
            // As on the device, a made toast has its default view (a text view with the text).
            return new Toast(context) { Text = text, Duration = duration, View = new TextView(context) { Text = text } };
        }

        public static Toast MakeText(Context context, Java.Lang.ICharSequence text, ToastLength duration)
        {
            return MakeText(context, text?.ToString(), duration);
        }

        public static Toast MakeText(Context context, int resId, ToastLength duration)
        {
            return MakeText(context, context.GetString(resId), duration);
        }

        public void SetText(string text)
        {
            Text = text;
        }

        public void SetText(int resId)
        {
            Text = context.GetString(resId);
        }

        public void SetGravity(GravityFlags gravity, int xOffset, int yOffset)
        {
            // The x and y offsets are ignored; only the gravity is kept.
            Gravity = gravity;
        }

        /// <summary>Puts the toast on top of the screen the host prints.</summary>
        public void Show()
        {
            Device.ShowToast(this);
        }

        public void Cancel()
        {
            Device.HideToast(this);
        }

        public override string ToString()
        {
            if (Text != null)
            {
                return Text;
            }
            return View == null ? string.Empty : string.Join(" ", View.Descendants().OfType<TextView>().Select(t => t.Text).Where(t => !string.IsNullOrEmpty(t)));
        }
    }
}
