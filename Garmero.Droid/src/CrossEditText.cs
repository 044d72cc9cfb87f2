/*
 * Wraps a Material text field whose behaviour is set by a CrossEditTextInputType, given in XML or
 * through SetInputType. Initialize inflates the layout, hooks the inner editor's TextChanged and
 * EditorAction events, styles the error output and then applies the styled attributes. Each input
 * type sets the hint, input flags, single-line mode and usually a length cap, and several store a
 * mask in mApplyMask. Every text change runs that mask before raising OnTextChanged. The SELECT
 * type turns the field into a non-focusable display covered by a clickable overlay that raises
 * OnClick.
 */
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Text;
using Android.Text.Method;
using Android.Util;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using AndroidX.Core.Content.Resources;
using Garmero.Core;
using Garmero.Core.Managers;
using Garmero.Droid.Components.EditTexts.MaterialTextInput;
using Garmero.Droid.Utils.Views;
using Garmero.Droid.Utils.Views.LayoutParams;
using Google.Android.Material.TextField;
using System;
using static Android.Widget.TextView;

namespace Garmero.Droid
{
    public class CrossEditText : FrameLayout
    {
        private TextInputEditText mEditText;
        /// <summary>
        /// Set by the masked input types and null until one of them runs. While null, text changes
        /// go straight to OnTextChanged.
        /// </summary>
        private Action<TextChangedEventArgs> mApplyMask;
        private CustomTextInputLayout mTextInputLayout;
        private ImageView mDropdownImageView;
        /// <summary>
        /// An overlay shown only for the SELECT type. It catches taps and forwards them to OnClick.
        /// </summary>
        private FrameLayout mSelectLayout;

        public CrossEditText(Context context, IAttributeSet attrs) : base(context, attrs)
           => Initialize(attrs);

        public Action OnTextChanged { get; set; }
        public Action OnActionGo { get; set; }
        public Action OnClick { get; set; }

        #region Properties

        public string Text
        {
            get => mEditText.Text;
            set => mEditText.Text = value;
        }

        public string Hint
        {
            get => mTextInputLayout.Hint;
            set => mTextInputLayout.Hint = value;
        }

        public string HelperMessage
        {
            set
            {
                mTextInputLayout.HelperText = value;
                // Passing null both clears the text and disables helper output.
                mTextInputLayout.HelperTextEnabled = value.IsNotNull();
            }
        }

        public string ErrorMessage
        {
            set
            {
                var oldValue = mTextInputLayout.Error;

                mTextInputLayout.Error = value;
                mTextInputLayout.ErrorEnabled = value.IsNotNull();

                // When an existing error is cleared while a helper is enabled, the helper is
                // switched off and back on with the same text so it is applied again. For example,
                // going from error "x" to null with helper "y" sets HelperText to null, then back
                // to "y".
                if (ObjectUtils.IsNotNull(oldValue) && ObjectUtils.IsNull(value)
                    && mTextInputLayout.HelperTextEnabled)
                {
                    var helperMessage = mTextInputLayout.HelperText;

                    HelperMessage = null;
                    HelperMessage = helperMessage;
                }
            }
        }

        #endregion

        #region Methods
        private void Initialize(IAttributeSet attrs)
        {
            try
            {
                LayoutInflater.FromContext(Context).Inflate(Resource.Layout.layout_cross_edit_text, this);
            }
            catch (Exception ex)
            {
                MobileAlertManager.Alert(ex, "CrossEditText.Initialize()");
                // If inflation fails, the failure is reported and setup stops here, so no inner
                // view, event or attribute is set up.
                return;
            }

            mTextInputLayout = FindViewById<CustomTextInputLayout>(Resource.Id.textInputLayout);
            mSelectLayout = FindViewById<FrameLayout>(Resource.Id.selectLayout);
            mEditText = FindViewById<TextInputEditText>(Resource.Id.editText);

            // These handlers connect the inner editor to the public OnTextChanged and OnActionGo
            // callbacks.
            mEditText.TextChanged += TextChanged;
            mEditText.EditorAction += EditorAction;

            mTextInputLayout.SetErrorTextColor(ColorStateList.ValueOf(ColorUtils.EXT_WARNING));
            mTextInputLayout.SetErrorIconTintList(ColorStateList.ValueOf(ColorUtils.EXT_WARNING));
            mTextInputLayout.Typeface = ResourcesCompat.GetFont(Context, Resource.Font.OpenSansRegular);

            mDropdownImageView = FindViewById<ImageView>(Resource.Id.dropdownImageView);

            var typedArray = Context.ObtainStyledAttributes(attrs, Resource.Styleable.CrossEditText, 0, 0);

            if (ObjectUtils.IsNotNull(typedArray))
            {
                var inputType = TypedArrayUtils.GetEnum(typedArray, Resource.Styleable.CrossEditText_inputType,
                    CrossEditTextInputType.TEXT);

                var hint = TypedArrayUtils.GetString(typedArray, Resource.Styleable.CrossEditText_hint, string.Empty);
                var singleLine = typedArray.GetBoolean(Resource.Styleable.CrossEditText_singleLine, false);
                var maxLength = TypedArrayUtils.GetInteger(typedArray, Resource.Styleable.CrossEditText_maxLength);

                // Single-line is applied before the input type, so the type's own single-line
                // choice wins. The hint and max length come after it, so explicit attributes are
                // set last. For example, maxLength 11 on a CPF field is applied after that type's
                // cap of 14.
                SetSingleLine(singleLine);
                SetInputType(inputType);

                // An empty hint attribute leaves the hint chosen by the input type in place.
                if (!StringUtils.IsNullOrEmpty(hint))
                    Hint = hint;

                if (maxLength.HasValue)
                    EditTextUtils.SetMaxLength(mEditText, maxLength.Value);
            }
        }

        public void SetSingleLine(bool singleLine)
            => mEditText.SetSingleLine(singleLine);

        public void SetHelperTextColor(Color color)
            => mTextInputLayout.SetHelperTextColor(ColorStateList.ValueOf(color));

        public void SetInputType(CrossEditTextInputType inputType)
        {
            // Every type except SELECT first undoes what SetAsSelect changes (focusability, right
            // padding and the overlay), so a field can switch back from SELECT.
            if (inputType != CrossEditTextInputType.SELECT)
            {
                mEditText.Focusable = true;
                mEditText.FocusableInTouchMode = true;
                mEditText.SetPaddingRightInDp(0);

                mSelectLayout.SetVisible(false);
            }

            // Types with no case here, such as the default TEXT, get only the reset above.
            switch (inputType)
            {
                case CrossEditTextInputType.CPF:
                    SetCpfInputType();
                    break;

                case CrossEditTextInputType.CNPJ:
                    SetCnpjInputType();
                    break;

                case CrossEditTextInputType.BIRTH_DATE:
                    SetBirthDateInputType();
                    break;

                case CrossEditTextInputType.EMAIL:
                    SetEmailInputType();
                    break;

                case CrossEditTextInputType.POSTAL_CODE:
                    SetPostalCodeInputType();
                    break;

                case CrossEditTextInputType.SELECT:
                    SetAsSelect();
                    break;

                case CrossEditTextInputType.PASSWORD:
                    SetPasswordInputType();
                    break;

                case CrossEditTextInputType.MOBILE_PHONE:
                    SetMobilePhoneInputType();
                    break;

                case CrossEditTextInputType.PERSON_NAME:
                    SetNameInputType();
                    break;

                case CrossEditTextInputType.DESCRIPTION:
                    SetDescriptionInputType();
                    break;

                case CrossEditTextInputType.CPF_CNPJ:
                    SetCpfCnpjInputType();
                    break;

                case CrossEditTextInputType.COMPANY_NAME:
                    SetCompanyNameInputType();
                    break;

                case CrossEditTextInputType.BANK_AGENCY:
                    SetBankAgencyInputType();
                    break;

                case CrossEditTextInputType.BANK_ACCOUNT_NUMBER:
                    SetBankAccountNumberInputType();
                    break;

                case CrossEditTextInputType.BANK_ACCOUNT_DIGIT:
                    SetBankAccountDigitInputType();
                    break;
            }
        }

        private void EditorAction(object sender, EditorActionEventArgs e)
        {
            // Only the Go IME action is forwarded; all other editor actions are ignored.
            if (e.ActionId == ImeAction.Go)
                OnActionGo?.Invoke();
        }

        /// <summary>
        /// Resolves the hint text from a string resource.
        /// </summary>
        private void SetHint(int resId)
            => Hint = AndroidString.Get(resId);

        private void SetCpfInputType()
        {
            SetHint(Resource.String.cpf);

            // Caps input at 14 characters. The mask stored below works within this cap.
            EditTextUtils.SetMaxLength(mEditText, 14);

            mEditText.InputType = InputTypes.ClassNumber;
            mEditText.SetSingleLine(true);

            // The mask receives the editor, the TextChanged handler itself and the event args.
            mApplyMask = (TextChangedEventArgs args) => EditTextUtils.ApplyCpfMask(mEditText, TextChanged, args);
        }

        private void SetCnpjInputType()
        {
            SetHint(Resource.String.cnpj);

            // The 18-character cap is shared with CPF_CNPJ.
            EditTextUtils.SetMaxLength(mEditText, 18);

            mEditText.InputType = InputTypes.ClassNumber;
            mEditText.SetSingleLine(true);

            mApplyMask = (TextChangedEventArgs args) => EditTextUtils.ApplyCnpjMask(mEditText, TextChanged, args);
        }

        private void SetCpfCnpjInputType()
        {
            SetHint(Resource.String.cpf_cnpj);

            // Uses the CNPJ cap of 18, the larger of the two types this field accepts.
            EditTextUtils.SetMaxLength(mEditText, 18);

            mEditText.InputType = InputTypes.ClassNumber;
            mEditText.SetSingleLine(true);

            mApplyMask = (TextChangedEventArgs args) => EditTextUtils.ApplyCpfCnpjMask(mEditText, TextChanged, args);
        }

        private void SetBirthDateInputType()
        {
            SetHint(Resource.String.birth_date);

            EditTextUtils.SetMaxLength(mEditText, 10);

            mEditText.InputType = InputTypes.ClassNumber;
            mEditText.SetSingleLine(true);

            mApplyMask = (TextChangedEventArgs args) => EditTextUtils.ApplyBirthDateMask(mEditText, TextChanged, args);
        }

        private void SetEmailInputType()
        {
            SetHint(Resource.String.email);

            mEditText.InputType = InputTypes.ClassText | InputTypes.TextVariationEmailAddress;
            mEditText.SetSingleLine(true);
        }

        private void SetPostalCodeInputType()
        {
            SetHint(Resource.String.cep);

            EditTextUtils.SetMaxLength(mEditText, 9);

            mEditText.InputType = InputTypes.ClassNumber;
            mEditText.SetSingleLine(true);

            mApplyMask = (TextChangedEventArgs args) => EditTextUtils.ApplyPostalCodeMask(mEditText, TextChanged, args);
        }

        private void SetMobilePhoneInputType()
        {
            // Unlike the other types, this hint is a fixed literal rather than a string resource.
            Hint = "DDD + Celular";

            EditTextUtils.SetMaxLength(mEditText, 15);

            mEditText.InputType = InputTypes.ClassNumber;
            mEditText.SetSingleLine(true);

            mApplyMask = (TextChangedEventArgs args) => EditTextUtils.ApplyPhoneMask(mEditText, TextChanged, args);
        }

        private void SetNameInputType()
        {
            SetHint(Resource.String.name);

            // Only flags and a variation are set here, with no input class; the company name type
            // does the same.
            mEditText.InputType = InputTypes.TextFlagCapSentences
                | InputTypes.TextVariationPersonName;

            mEditText.SetSingleLine(true);
        }

        private void SetCompanyNameInputType()
        {
            SetHint(Resource.String.company_name);

            mEditText.InputType = InputTypes.TextFlagCapSentences
                | InputTypes.TextVariationPersonName;

            mEditText.SetSingleLine(true);
        }

        private void SetAsSelect()
        {
            // Focus is turned off so the field itself doesn't take input; the overlay made visible
            // below handles taps instead.
            mEditText.Focusable = false;
            mEditText.SetSingleLine(true);
            mEditText.InputType = InputTypes.TextFlagNoSuggestions;

            // Posted so it runs after layout, when the dropdown image has a measured Width. Before
            // layout that width would be 0.
            mDropdownImageView.Post(() =>
            {
                mEditText.SetPaddingRightInDp(mDropdownImageView.Width);
            });

            mSelectLayout.SetVisible(true);
            // Taps go to OnClick, so the owner sets it before the overlay can be tapped.
            mSelectLayout.SetOnClickListener(() => OnClick.Invoke());
        }

        private void SetPasswordInputType()
        {
            mEditText.SetSingleLine(true);
            mEditText.InputType = InputTypes.ClassText | InputTypes.TextVariationPassword;
            // The transformation hides the typed characters. The end icon is tinted white, the
            // error icon is cleared, and the visibility drawable is set only on Lollipop or later.
            mEditText.TransformationMethod = PasswordTransformationMethod.Instance;
            mTextInputLayout.EndIconMode = 1;
            mTextInputLayout.SetEndIconTintList(ColorStateList.ValueOf(ColorUtils.WHITE));
            mTextInputLayout.ErrorIconDrawable = null;
            if (AndroidVersionUtils.IsAtLeast(BuildVersionCodes.Lollipop))
            {
                mTextInputLayout.SetEndIconDrawable(Resource.Drawable.ic_visibility);
            }
        }

        private void SetDescriptionInputType()
        {
            mEditText.SetMaxLines(5);
            // Allows up to five lines. SetRawInputType changes only the input flags, leaving the
            // key listener and transformation as they are.
            mEditText.SetRawInputType
                (InputTypes.TextFlagCapSentences | InputTypes.TextFlagMultiLine);

            // Keeps any hint already set. When reached from Initialize, an XML hint is applied
            // afterwards anyway.
            if (mTextInputLayout.Hint.IsNullOrEmpty())
                SetHint(Resource.String.description);
        }

        private void SetBankAgencyInputType()
        {
            SetHint(Resource.String.bank_agency);

            EditTextUtils.SetMaxLength(mEditText, 4);

            mEditText.InputType = InputTypes.ClassNumber;
            mEditText.SetSingleLine(true);
        }

        private void SetBankAccountNumberInputType()
        {
            SetHint(Resource.String.bank_account_number);

            EditTextUtils.SetMaxLength(mEditText, 13);

            mEditText.InputType = InputTypes.ClassNumber;
            mEditText.SetSingleLine(true);
        }

        private void SetBankAccountDigitInputType()
        {
            SetHint(Resource.String.bank_account_digit);

            EditTextUtils.SetMaxLength(mEditText, 2);

            // Leaves InputType as it was; only the length cap and single-line mode change.
            mEditText.SetSingleLine(true);
        }

        private void TextChanged(object sender, TextChangedEventArgs e)
        {
            // The mask runs first, so OnTextChanged fires after any masking of this change.
            mApplyMask?.Invoke(e);
            OnTextChanged?.Invoke();
        }

        #endregion
    }
}
