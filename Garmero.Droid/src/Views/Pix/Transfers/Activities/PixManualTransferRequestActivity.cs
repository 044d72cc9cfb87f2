/*
 * Collects a Pix transfer destination typed in by hand: an institution picked through the search
 * view, agency, account number and check digit, account type, holder name and CPF/CNPJ, and the
 * amount. Each text field's TextChanged handler copies its text into the shared external-account
 * DTO or the request DTO and clears that field's error. Validation therefore reads the DTOs, not
 * the widgets. Proceed runs CanProceed and, if it passes, attaches the account to the request and
 * opens the transfer summary with the extra-data config that arrived in the intent.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using Garmero.Core;
using Garmero.Core.Models.Pix;
using Garmero.Core.Models.Pix.Transfer.Enums;
using Garmero.Core.Models.Pix.Transfer.Request;
using Garmero.Core.Services;
using Garmero.Droid.Components.SnackBar;
using Garmero.Droid.Managers;
using Garmero.Droid.Views.Pix.Transfers.Views;
using System;

namespace Garmero.Droid.Views.Pix.Transfers.Activities
{
    [Activity()]
    public class PixManualTransferRequestActivity : BaseCompatActivity
    {
        /// <summary>
        /// Request code used when this screen is started for a result, so the caller can match the
        /// returned result to it.
        /// </summary>
        public const int REQUEST_CODE = 4774;
        protected override int LayoutResource => Resource.Layout.activity_manual_pix_request;

        PixInstitutionSearchView mPixInstitutionSearchView;

        EditText mAgencyEditText;
        EditText mAccountEditText;
        EditText mAccountDigitEditText;
        EditText mNameEditText;
        EditText mCpfCnpjEditText;
        EditText mValueEditText;

        /// <summary>
        /// Request being built; only its Value is set here, from the amount field, and
        /// ExternalAccount is attached on proceed.
        /// </summary>
        PixTransferRequestDTO mPixTransferRequestDTO;
        /// <summary>
        /// Destination account; filled field by field from the text and radio handlers and from the
        /// institution selection.
        /// </summary>
        PixTransferExternalAccountDTO mExternalAccountDTO;
        /// <summary>
        /// Limits read from the launching intent; used to validate the amount and passed on to the
        /// summary screen.
        /// </summary>
        PixExtraDataConfigDTO mPixExtraDataConfig;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            ActivityUtils.OpenFromTheLeft(this);

            SetToolbarTitle(Resource.String.title_pix_transfer);

            mPixTransferRequestDTO = new PixTransferRequestDTO();
            mExternalAccountDTO = new PixTransferExternalAccountDTO();
            // Comes from the model that Start puts into the intent.
            mPixExtraDataConfig = IntentUtils.GetModel<PixExtraDataConfigDTO>(Intent);

            mPixInstitutionSearchView = FindViewById<PixInstitutionSearchView>(Resource.Id.pixInstitutionSearchView);
            // The search view gets a separate parent frame, presumably where it shows its results
            // list.
            mPixInstitutionSearchView.ParentView = FindViewById<FrameLayout>(Resource.Id.pixInstitutionSearchParentView);
            // Picking an institution shows its code and name in the field and stores its ISPB and
            // name on the account; CanProceed only checks that Ispb has a value.
            mPixInstitutionSearchView.OnItemSelected += institution =>
            {
                mPixInstitutionSearchView.Text = institution.CodeAndName;
                mExternalAccountDTO.Ispb = institution.Ispb;
                mExternalAccountDTO.IspbName = institution.Name;
            };

            // Each field subscribes to the shared OnTextChanged before SetAccountOwnership runs,
            // so the text that method assigns also reaches the DTO.
            mAgencyEditText = FindViewById<EditText>(Resource.Id.agencyEditText);
            mAgencyEditText.TextChanged += OnTextChanged;
            EditTextInputTypeManager.ApplyOn(mAgencyEditText, Managers.InputType.BANK_ACCOUNT_AGENCY, true);

            mAccountEditText = FindViewById<EditText>(Resource.Id.accountEditText);
            mAccountEditText.TextChanged += OnTextChanged;
            EditTextInputTypeManager.ApplyOn(mAccountEditText, Managers.InputType.BANK_ACCOUNT_NUMBER, true);

            mAccountDigitEditText = FindViewById<EditText>(Resource.Id.accountDigitEditText);
            mAccountDigitEditText.TextChanged += OnTextChanged;
            EditTextInputTypeManager.ApplyOn(mAccountDigitEditText, Managers.InputType.BANK_ACCOUNT_DIGIT, true);

            mNameEditText = FindViewById<EditText>(Resource.Id.nameEditText);
            mNameEditText.TextChanged += OnTextChanged;
            EditTextInputTypeManager.ApplyOn(mNameEditText, Managers.InputType.PERSON_NAME, true);

            mCpfCnpjEditText = FindViewById<EditText>(Resource.Id.cpfCnpjEditText);
            mCpfCnpjEditText.TextChanged += OnTextChanged;
            EditTextInputTypeManager.ApplyOn(mCpfCnpjEditText, Managers.InputType.CPF_CNPJ, true);

            mValueEditText = FindViewById<EditText>(Resource.Id.valueEditText);
            mValueEditText.TextChanged += OnTextChanged;
            EditTextInputTypeManager.ApplyOn(mValueEditText, Managers.InputType.MONETARY, true);

            FindViewById<RadioGroup>(Resource.Id.accountOwnershipRadioGroup).CheckedChange += OnAccountOwnershipChecked;
            FindViewById<RadioGroup>(Resource.Id.accountTypeRadioGroup).CheckedChange += OnAccountTypeChecked;

            // Validation runs first; on failure the handler returns and nothing is sent or
            // started.
            ViewUtils.SetOnClickListener(FindViewById(Resource.Id.proceedButton), () =>
            {
                if (!CanProceed())
                    return;

                mPixTransferRequestDTO.ExternalAccount = mExternalAccountDTO;
                // The stored Account joins the number and the check digit with no separator, for
                // example "12345" and "6" give "123456"; the DTO also keeps them separately in
                // AccountNumber and AccountDigit.
                mPixTransferRequestDTO.ExternalAccount.Account = $"{mAccountEditText.Text}{mAccountDigitEditText.Text}";

                PixTransferSummaryActivity.Start(this, mPixTransferRequestDTO, null, mPixExtraDataConfig);
            });

            // The screen starts in the same-owner state: the user's own name and CPF/CNPJ are
            // filled in and locked.
            SetAccountOwnership();

            // Maps the selected radio id to an account type. Any id other than checking or payment
            // account counts as savings.
            void OnAccountTypeChecked(object sender, RadioGroup.CheckedChangeEventArgs e)
            {
                if (e.CheckedId == Resource.Id.checkingType)
                    mExternalAccountDTO.AccountType = PixAccountType.CHECKING_ACCOUNT;
                else if (e.CheckedId == Resource.Id.paymentAccount)
                    mExternalAccountDTO.AccountType = PixAccountType.TRANSACIONAL_ACCOUNT;
                else
                    mExternalAccountDTO.AccountType = PixAccountType.SAVINGS_ACCOUNT;
            }
            // Choosing same ownership fills in the user's data again. Any other choice clears both
            // fields and unlocks them so a third party can be entered.
            void OnAccountOwnershipChecked(object sender, RadioGroup.CheckedChangeEventArgs e)
            {
                if (e.CheckedId == Resource.Id.sameOwnership)
                    SetAccountOwnership();
                else
                {
                    TextViewUtils.Clear(mNameEditText);
                    TextViewUtils.Clear(mCpfCnpjEditText);

                    mNameEditText.Enabled = true;
                    mCpfCnpjEditText.Enabled = true;
                }
            }
        }

        /// <summary>
        /// Assigning Text fires OnTextChanged, which copies the name and the unmasked digits of the
        /// CPF/CNPJ into the DTO. The masked value only affects what is shown.
        /// </summary>
        void SetAccountOwnership()
        {
            mNameEditText.Text = UserSharedSettings.CommercialInfo.TradingName;
            mCpfCnpjEditText.Text = CpfCnpjMaskViewModel.Mask(UserSharedSettings.CommercialInfo.CpfCnpj);

            mNameEditText.Enabled = false;
            mCpfCnpjEditText.Enabled = false;
        }

        /// <summary>
        /// Checks every rule and marks every failing field, not just the first. Each failure
        /// overwrites focusedView, so the failure checked last gets the scroll and focus. The
        /// checks run from the amount up to the institution, so if both the amount and the
        /// institution fail, the institution wins.
        /// </summary>
        bool CanProceed()
        {
            View focusedView = null;

            // Uses the amount that OnTextChanged parsed into the request DTO. If the amount field
            // was never edited, the DTO's initial Value is what gets checked.
            if (!PixService.IsValidTransactionValue(mPixExtraDataConfig, mPixTransferRequestDTO.Value, out string valueValidationError))
            {
                focusedView = mValueEditText;
                EditTextUtils.SetErrorMessage(mValueEditText, true, valueValidationError);
            }

            // The CPF/CNPJ is stored with its mask removed, so the validator sees digits only.
            if (string.IsNullOrWhiteSpace(mExternalAccountDTO.CpfCnpj))
            {
                focusedView = mCpfCnpjEditText;
                EditTextUtils.SetErrorMessage(mCpfCnpjEditText, true, "Informe o Cpf/Cnpj do titular da conta de destino");
            }
            else if (!CpfCnpjValidator.Validate(mExternalAccountDTO.CpfCnpj))
            {
                focusedView = mCpfCnpjEditText;
                EditTextUtils.SetErrorMessage(mCpfCnpjEditText, true, "O Cpf/Cnpj informado é inválido");
            }

            if (string.IsNullOrWhiteSpace(mExternalAccountDTO.Name))
            {
                focusedView = mNameEditText;
                EditTextUtils.SetErrorMessage(mNameEditText, true, "Informe o nome do destinatário");
            }

            if (string.IsNullOrWhiteSpace(mExternalAccountDTO.AccountNumber))
            {
                focusedView = mAccountEditText;
                EditTextUtils.SetErrorMessage(mAccountEditText, true, "Informe o número da conta");
            }

            if (string.IsNullOrWhiteSpace(mExternalAccountDTO.AccountDigit))
            {
                focusedView = mAccountDigitEditText;
                EditTextUtils.SetErrorMessage(mAccountDigitEditText, true, "Informe o dígito da conta");
            }

            if (string.IsNullOrWhiteSpace(mExternalAccountDTO.Agency))
            {
                focusedView = mAgencyEditText;
                EditTextUtils.SetErrorMessage(mAgencyEditText, true, "Informe a agência de destino");
            }

            // Ispb is nullable and set only when an item is chosen, so typed text that was never
            // picked from the list fails this check.
            if (!mExternalAccountDTO.Ispb.HasValue)
            {
                focusedView = mPixInstitutionSearchView;
                mPixInstitutionSearchView.ErrorMessage = "Selecione uma instituição";
            }

            // A null focusedView means no check failed.
            var isValid = focusedView == null;

            if (isValid)
                return true;

            GarmeroSnackbar.Build(this).WithText("Verifique as inconsistências e tente novamente").Show(true);
            ViewUtils.ForceFocusOnScrollView(focusedView);

            return false;
        }

        /// <summary>
        /// Shared handler for all six fields. It compares the sender to each field, copies that
        /// field's text into the matching DTO property and removes the field's error, so a
        /// corrected field stops showing its error as soon as it changes.
        /// </summary>
        void OnTextChanged(object sender, Android.Text.TextChangedEventArgs e)
        {
            if (sender == mAgencyEditText)
            {
                mExternalAccountDTO.Agency = mAgencyEditText.Text;
                EditTextUtils.SetErrorMessage(mAgencyEditText, false);
            }
            if (sender == mAccountEditText)
            {
                EditTextUtils.SetErrorMessage(mAccountEditText, false);
                mExternalAccountDTO.AccountNumber = mAccountEditText.Text;
            }
            if (sender == mAccountDigitEditText)
            {
                EditTextUtils.SetErrorMessage(mAccountDigitEditText, false);
                mExternalAccountDTO.AccountDigit = mAccountDigitEditText.Text;
            }
            if (sender == mNameEditText)
            {
                mExternalAccountDTO.Name = mNameEditText.Text;
                EditTextUtils.SetErrorMessage(mNameEditText, false);
            }
            if (sender == mCpfCnpjEditText)
            {
                // Keeps digits only, for example "123.456.789-09" becomes "12345678909".
                mExternalAccountDTO.CpfCnpj = StringUtils.RemoveAllExceptNumbers(mCpfCnpjEditText.Text);
                EditTextUtils.SetErrorMessage(mCpfCnpjEditText, false);
            }
            if (sender == mValueEditText)
            {
                // The amount is parsed on every keystroke, so the request always holds the latest
                // typed value.
                mPixTransferRequestDTO.Value = DecimalUtils.ToDecimal(mValueEditText.Text);
                EditTextUtils.SetErrorMessage(mValueEditText, false);
            }
        }

        public override void OnHomeButtonClick()
        {
            base.OnHomeButtonClick();
            OnBackPressed();
        }
        public override void OnBackPressed()
        {
            // The search view gets the back press first. If it reports that it handled it, the
            // activity stays open.
            if (mPixInstitutionSearchView.OnBackPressed())
                return;

            base.OnBackPressed();
            // Runs after the base back handling and plays the closing transition to the right.
            ActivityUtils.CloseActivityToRight(this);
        }

        /// <summary>
        /// Puts the extra-data config into the intent, where OnCreate reads it back, and starts the
        /// screen for a result under REQUEST_CODE.
        /// </summary>
        public static void Start(Activity activity, PixExtraDataConfigDTO pixExtraDataConfig)
        {
            var intent = new Intent(activity, typeof(PixManualTransferRequestActivity));
            IntentUtils.PutModel(intent, pixExtraDataConfig);
            activity.StartActivityForResult(intent, REQUEST_CODE);
        }
    }
}
