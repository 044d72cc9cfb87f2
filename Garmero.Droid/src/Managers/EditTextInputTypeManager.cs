/*
 * Configures an Android EditText for one kind of input at a time. Each Set call first resets the
 * field through Detach, then applies a keyboard class, a character limit, single-line mode and,
 * for some types, a mask callback. The constructor subscribes one private handler to the field's
 * TextChanged event. That handler only forwards to whichever mask callback the last Set stored, so
 * changing types swaps the callback without touching the event subscription. ApplyOn combines
 * construction with the first Set.
 */
using System;
using Android.Text;
using Android.Widget;

namespace Garmero.Droid.Managers
{
    /// <summary>
    /// This class converts {@link EditText} into different inputs types.
    /// </summary>
    public class EditTextInputTypeManager
    {
        private readonly EditText mEditText;
        /// <summary>
        /// When false, Set still applies the keyboard class, the limit and single-line mode, but
        /// never stores a mask callback, so text changes reach nothing.
        /// </summary>
        private readonly bool mApplyMask;
        /// <summary>
        /// Mask callback for the current input type. Each Set replaces it, Detach clears it, and it
        /// stays null for types without a mask.
        /// </summary>
        private Action<TextChangedEventArgs> OnTextChanged;

        /// <summary>
        /// Creates an instance and listens to the text changes of the given {@link EditText}.
        /// </summary>
        public EditTextInputTypeManager(EditText editText, bool applyMask = true)
        {
            mEditText = editText;
            mApplyMask = applyMask;

            // Removing before adding leaves at most one subscription of this instance's handler.
            // An exception from the removal is swallowed so the subscription below still runs.
            try
            {
                mEditText.TextChanged -= EditTextOnTextChanged;
            }
            catch (Exception) { }

            mEditText.TextChanged += EditTextOnTextChanged;
        }

        /// <summary>
        /// Runs on every text change for as long as the subscription lasts, and does nothing while
        /// no mask callback is stored.
        /// </summary>
        private void EditTextOnTextChanged(object sender, TextChangedEventArgs e)
        {
            OnTextChanged?.Invoke(e);
        }

        /// <summary>
        /// Remove all already applied custom input types.
        /// </summary>
        public void Detach()
        {
            // Resets the field to a neutral state: no input class, an int.MaxValue length limit
            // and multi-line mode. It also drops the mask, so later edits reach no callback.
            mEditText.InputType = InputTypes.Null;
            EditTextUtils.SetMaxLength(mEditText, int.MaxValue);
            mEditText.SetSingleLine(false);

            OnTextChanged = null;
        }

        /// <summary>
        /// Defines the input type for the received {@link EditText}.
        /// </summary>
        /// <param name="type">Type of input you want the EditText to represent.</param>
        public void Set(InputType type)
        {
            // Resetting first stops the previous type from leaking into the new one. For example,
            // switching from CPF to EMAIL removes the 14-character limit and the CPF mask, since
            // EMAIL sets neither. An unknown type still goes through this reset before the
            // exception below is thrown.
            Detach();

            switch (type)
            {
                case InputType.CPF:
                    SetCpf();
                    break;
                case InputType.CNPJ:
                    SetCnpj();
                    break;
                case InputType.CPF_CNPJ:
                    SetCpfCnpj();
                    break;
                case InputType.EMAIL:
                    SetEmail();
                    break;
                case InputType.MOBILE_PHONE:
                    SetMobilePhone();
                    break;
                case InputType.MONETARY:
                    SetMoney();
                    break;
                case InputType.BANK_ACCOUNT_AGENCY:
                    SetBankAccountAgency();
                    break;
                case InputType.BANK_ACCOUNT_NUMBER:
                    SetBankAccountNumber();
                    break;
                case InputType.BANK_ACCOUNT_DIGIT:
                    SetBankAccountDigit();
                    break;
                case InputType.PERCENTAGE:
                    SetPercentage();
                    break;
                case InputType.PERSON_NAME:
                    SetPersonName();
                    break;
                case InputType.CRITICAL_ACTION_CODE:
                    SetCriticalActionCode();
                    break;
                default:
                    throw new ArgumentOutOfRangeException(nameof(type), type, null);
            }

        }

        private void SetCpf()
        {
            EditTextUtils.SetMaxLength(mEditText, 14);
            mEditText.InputType = InputTypes.ClassNumber;
            mEditText.SetSingleLine();

            // This mask, like the CNPJ, CPF/CNPJ and phone masks, receives the field, this
            // manager's own handler and the change arguments.
            if (mApplyMask)
                OnTextChanged = args => { EditTextUtils.ApplyCpfMask(mEditText, EditTextOnTextChanged, args); };
        }

        private void SetEmail()
        {
            mEditText.InputType = InputTypes.ClassText | InputTypes.TextVariationEmailAddress;
            mEditText.SetSingleLine();
        }

        private void SetCnpj()
        {
            EditTextUtils.SetMaxLength(mEditText, 18);
            mEditText.InputType = InputTypes.ClassNumber;
            mEditText.SetSingleLine();

            if (mApplyMask)
                OnTextChanged = args => { EditTextUtils.ApplyCnpjMask(mEditText, EditTextOnTextChanged, args); };
        }

        private void SetCpfCnpj()
        {
            // Uses 18, the larger of the CPF (14) and CNPJ (18) limits above, so a number of
            // either kind fits.
            EditTextUtils.SetMaxLength(mEditText, 18);
            mEditText.InputType = InputTypes.ClassNumber;
            mEditText.SetSingleLine();

            if (mApplyMask)
                OnTextChanged = args => { EditTextUtils.ApplyCpfCnpjMask(mEditText, EditTextOnTextChanged, args); };
        }

        private void SetMobilePhone()
        {
            EditTextUtils.SetMaxLength(mEditText, 15);
            mEditText.InputType = InputTypes.ClassNumber;
            mEditText.SetSingleLine();

            if (mApplyMask)
                OnTextChanged = args => { EditTextUtils.ApplyPhoneMask(mEditText, EditTextOnTextChanged, args); };
        }

        private void SetMoney()
        {
            EditTextUtils.SetMaxLength(mEditText, 15);
            mEditText.InputType = InputTypes.ClassNumber;
            mEditText.SetSingleLine();

            // Unlike the CPF, CNPJ and phone masks, this callback discards the change arguments
            // and passes only the field and the handler.
            if (mApplyMask)
                OnTextChanged = args => EditTextUtils.ApplyMoneyMask(mEditText, EditTextOnTextChanged);
        }

        private void SetBankAccountAgency()
        {
            // The agency, account number, account digit and critical action code types only limit
            // length and request digits. They never install a mask, whatever mApplyMask says.
            EditTextUtils.SetMaxLength(mEditText, 4);
            mEditText.InputType = InputTypes.ClassNumber;
            mEditText.SetSingleLine();
        }

        private void SetPercentage()
        {
            EditTextUtils.SetMaxLength(mEditText, 7);
            mEditText.InputType = InputTypes.ClassNumber;
            mEditText.SetSingleLine();

            if (mApplyMask)
                OnTextChanged = args => EditTextUtils.ApplyPercentageMask(mEditText, EditTextOnTextChanged);
        }

        private void SetBankAccountNumber()
        {
            EditTextUtils.SetMaxLength(mEditText, 13);
            mEditText.InputType = InputTypes.ClassNumber;
            mEditText.SetSingleLine();
        }

        private void SetBankAccountDigit()
        {
            EditTextUtils.SetMaxLength(mEditText, 2);
            mEditText.InputType = InputTypes.ClassNumber;
            mEditText.SetSingleLine();
        }

        private void SetPersonName()
        {
            // Names get no length cap: int.MaxValue matches the value Detach already set, so the
            // field stays unbounded.
            EditTextUtils.SetMaxLength(mEditText, int.MaxValue);
            // The person-name variation needs the text class, or the keyboard gets no class.
            mEditText.InputType = InputTypes.ClassText | InputTypes.TextVariationPersonName;
            mEditText.SetSingleLine();
        }

        private void SetCriticalActionCode()
        {
            EditTextUtils.SetMaxLength(mEditText, 6);
            mEditText.InputType = InputTypes.ClassNumber;
            mEditText.SetSingleLine();
        }

        /// <summary>
        /// Apply an input type for the received {@link EditText}.
        /// </summary>
        public static EditTextInputTypeManager ApplyOn(EditText editText, InputType inputType, bool applyMask = true)
        {
            // The manager is returned so the caller keeps the handle needed to call Set with
            // another type, or Detach, later.
            var manager = new EditTextInputTypeManager(editText, applyMask);
            manager.Set(inputType);
            return manager;
        }
    }
}
