/*
 * Binds the bank account detail fields to Data.BankAccountInfo and decides whether the step may
 * advance. OnInitialize finds the views and wires each one to copy edits into the model and to
 * pass focus along the entry chain. FillFields relies on those views to restore saved values and
 * to choose between the editable mCpfCnpjText and the read-only mCpfCnpjDisplayText.
 * IsAbleToProceed and NotAbleToProceedWarning share the same five validation methods. Proceed
 * posts the whole model through ApiBankAccountActions.
 */
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Graphics;
using Garmero.Core;
using Garmero.Droid.Components.SnackBar;
using Garmero.Droid.Utils.Views;
using Android.Widget;

namespace Garmero.Droid
{
    /// <summary>
    /// Step for the holder document, branch, account and digit. The fields shown and the rules
    /// applied depend on the person type and on whether the account belongs to a third party.
    /// </summary>
    public class ExternalOnboardingBankAccountInfoDataStepView : BaseExternalOnboardingStepView
    {
        /// <summary>
        /// Editable document field. FillForFisica and FillForJuridica set its input type, CPF or
        /// CPF_CNPJ, and its masked starting text.
        /// </summary>
        private CrossEditText mCpfCnpjText;
        private CrossEditText mAgencyText;
        private CrossEditText mAccountText;
        private CrossEditText mAccountDigitText;

        /// <summary>
        /// Read-only view of the stored document, filled with the masked BankAccountInfo.CpfCnpj
        /// when the account is the applicant's own.
        /// </summary>
        private CrossDisplayText mCpfCnpjDisplayText;

        /// <summary>
        /// Holder name, shown only for third-party accounts. Its text is written to
        /// BankAccountInfo.Name.
        /// </summary>
        private CrossEditText mResponsibleText;

        /// <summary>
        /// Heading whose wording FillFields switches between the third-party and own-account
        /// variants.
        /// </summary>
        private TextView mTitleText;

        public ExternalOnboardingBankAccountInfoDataStepView(ExternalOnboardingHostActivity activity) : base(activity, Resource.Layout.external_onboarding_bank_account_info_data_step)
        {
        }

        /// <summary>
        /// Every view is looked up before any handler is wired, because the handlers below move
        /// focus between fields and so refer to each other's views.
        /// </summary>
        protected override void OnInitialize(Android.Views.View view)
        {
            mCpfCnpjText = FindViewById<CrossEditText>(Resource.Id.cpf_cnpj_text);
            mAgencyText = FindViewById<CrossEditText>(Resource.Id.agency_text);
            mAccountText = FindViewById<CrossEditText>(Resource.Id.account_text);
            mAccountDigitText = FindViewById<CrossEditText>(Resource.Id.account_digit_text);

            mCpfCnpjDisplayText = FindViewById<CrossDisplayText>(Resource.Id.cpf_cnpj_display_text);

            mResponsibleText = FindViewById<CrossEditText>(Resource.Id.responsible_name_text);

            mTitleText = FindViewById<TextView>(Resource.Id.title_text);

            // Each edit clears that field's error and writes straight into Data.BankAccountInfo,
            // so the model always holds what is on screen.
            mCpfCnpjText.OnTextChanged = () =>
            {
                mCpfCnpjText.ErrorMessage = null;
                Data.BankAccountInfo.CpfCnpj = mCpfCnpjText.Text;
                OnDataChanged();
            };

            mAgencyText.OnTextChanged = () =>
            {
                mAgencyText.ErrorMessage = null;
                Data.BankAccountInfo.Agency = mAgencyText.Text;
                OnDataChanged();
            };

            mAccountText.OnTextChanged = () =>
            {
                mAccountText.ErrorMessage = null;
                Data.BankAccountInfo.Account = mAccountText.Text;
                OnDataChanged();
            };

            mAccountDigitText.OnTextChanged = () =>
            {
                mAccountDigitText.ErrorMessage = null;
                Data.BankAccountInfo.AccountDigit = mAccountDigitText.Text;
                OnDataChanged();
            };

            mResponsibleText.OnTextChanged = () =>
            {
                mResponsibleText.ErrorMessage = null;
                Data.BankAccountInfo.Name = mResponsibleText.Text;
                OnDataChanged();
            };

            mCpfCnpjText.OnActionGo = () =>
            {
                // The name field is visible only for third-party accounts, so the focus chain
                // skips it otherwise.
                if (Data.IsThirdPartyBankAccountInfo == true) mResponsibleText.RequestFocus();
                else mAgencyText.RequestFocus();
            };

            mResponsibleText.OnActionGo = () =>
            {
                mAgencyText.RequestFocus();
            };

            mAgencyText.OnActionGo = () =>
            {
                mAccountText.RequestFocus();
            };

            mAccountText.OnActionGo = () =>
            {
                mAccountDigitText.RequestFocus();
            };

            // Go on the last field requests proceeding instead of moving focus.
            mAccountDigitText.OnActionGo = () =>
            {
                OnProceedRequested();
            };

            // The helper text is drawn in white. The helper message itself is set only in
            // FillForJuridica, for legal entities that are neither MEI nor individual.
            mCpfCnpjText.SetHelperTextColor(Color.White);
        }

        public override void FillFields()
        {
            base.FillFields();

            // The three account fields are restored from the model each time the step is shown.
            // The document field is handled per person type below.
            mAgencyText.Text = Data.BankAccountInfo.Agency;
            mAccountText.Text = Data.BankAccountInfo.Account;
            mAccountDigitText.Text = Data.BankAccountInfo.AccountDigit;

            if (Data.PersonType == PersonTypeEnum.FISICA)
            {
                FillForFisica();
            }
            else
            {
                FillForJuridica();
            }

            // Only an explicit true counts as third party. Any other value takes the own-account
            // branch here and in every check in this class.
            if (Data.IsThirdPartyBankAccountInfo == true)
            {
                mTitleText.Text = "Informe o nome, agência,\nnúmero da conta e dígito.";
                mResponsibleText.SetVisible(true);
            }
            else
            {
                mTitleText.Text = "Informe sua agência,\nnúmero da conta e dígito.";
                mResponsibleText.SetVisible(false);
            }
        }

        public override async Task<bool> Proceed()
        {
            // Limited companies are always sent as third-party accounts, and the name falls back
            // to the applicant's name when it was left blank.
            if (Data.GetCompanyType() == CompanyType.LIMITED)
            {
                Data.BankAccountInfo.ThirdPartyAccount = true;
                if (Data.BankAccountInfo.Name.IsNullOrEmpty()) Data.BankAccountInfo.Name = Data.Name;
            }

            // Loading is cleared as soon as the post returns and before the result is checked, so
            // the button is usable again on both outcomes.
            SetNextButtonLoading(true);

            var response = await ApiBankAccountActions.Post(Data.BankAccountInfo);

            SetNextButtonLoading(false);

            if (!response.ResponseRequest)
            {
                // On failure the whole response is handed to the snackbar, and the method returns
                // false.
                GarmeroSnackbar.Show(Activity, response);
            }

            return response.ResponseRequest;
        }

        /// <summary>
        /// Every validation runs, but only the first failure gets an error, in on-screen order.
        /// </summary>
        public override void NotAbleToProceedWarning()
        {
            base.NotAbleToProceedWarning();

            var cpfCnpjValidation = CpfCnpjValidation();
            var accountAgencyValidation = AgencyValidation();
            var accountValidation = AccountValidation();
            var accountDigitValidation = AccountDigitValidation();
            var accountResponsibleNameValidationTuple = AccountResponsibleNameValidation();

            // Each failed check sets only its own field's error and returns. The next error
            // appears only when this warning runs again after the first one is fixed.
            if (!cpfCnpjValidation.success)
            {
                mCpfCnpjText.ErrorMessage = cpfCnpjValidation.text;
                return;
            }

            if (!accountResponsibleNameValidationTuple.success)
            {
                mResponsibleText.ErrorMessage = accountResponsibleNameValidationTuple.text;
                return;
            }

            if (!accountAgencyValidation.success)
            {
                mAgencyText.ErrorMessage = accountAgencyValidation.text;
                return;
            }

            if (!accountValidation.success)
            {
                mAccountText.ErrorMessage = accountValidation.text;
                return;
            }

            if (!accountDigitValidation.success)
            {
                mAccountDigitText.ErrorMessage = accountDigitValidation.text;
                return;
            }
        }

        /// <summary>
        /// Runs the same checks as NotAbleToProceedWarning, so the proceed state and the error
        /// shown agree. It sets no error messages.
        /// </summary>
        public override bool IsAbleToProceed()
        {
            var cpfCnpjValidationTuple = CpfCnpjValidation();
            var accountAgencyValidationTuple = AgencyValidation();
            var accountValidationTuple = AccountValidation();
            var accountDigitValidationTuple = AccountDigitValidation();
            var accountResponsibleNameValidationTuple = AccountResponsibleNameValidation();

            if (!cpfCnpjValidationTuple.success) return false;
            if (!accountResponsibleNameValidationTuple.success) return false;
            if (!accountAgencyValidationTuple.success) return false;
            if (!accountValidationTuple.success) return false;
            if (!accountDigitValidationTuple.success) return false;

            return true;
        }

        private (bool success, string text) CpfCnpjValidation()
        {
            // A natural person's own account uses the stored, read-only document, so there is
            // nothing to check. A third party needs a valid CPF.
            if (Data.PersonType == PersonTypeEnum.FISICA)
            {
                if (Data.IsThirdPartyBankAccountInfo == true)
                {
                    // The message is returned on success as well. Callers read it only when
                    // success is false.
                    return (CpfValidator.Validate(mCpfCnpjText.Text), "É necessário informar um CPF válido.");
                }

                return (true, null);
            }
            else if (Data.IsMeiOrIndividual() && Data.IsThirdPartyBankAccountInfo != true)
            {
                // A MEI or individual company using its own account may type either a CPF or a
                // CNPJ.
                return (CpfCnpjValidator.Validate(mCpfCnpjText.Text), "É necessário informar um CPF/CNPJ válido.");
            }
            else if (Data.IsThirdPartyBankAccountInfo == true)
            {
                // Any other legal entity with a third-party account needs a CPF.
                return (CpfValidator.Validate(mCpfCnpjText.Text), "É necessário informar um CPF válido.");
            }

            // The remaining case is a legal entity that is neither MEI nor individual and uses its
            // own account. Its document is only displayed, so nothing is checked.
            return (true, null);
        }

        private (bool success, string text) AgencyValidation()
        {
            // Only emptiness is checked. No format or length rule applies to agency, account or
            // digit.
            return (!mAgencyText.Text.IsNullOrEmpty(), "É necessário informar sua agência.");
        }

        private (bool success, string text) AccountValidation()
        {
            return (!mAccountText.Text.IsNullOrEmpty(), "É necessário informar o número de conta.");
        }

        private (bool success, string text) AccountDigitValidation()
        {
            return (!mAccountDigitText.Text.IsNullOrEmpty(), "É necessário informar o dígito do número de conta.");
        }

        private (bool success, string text) AccountResponsibleNameValidation()
        {
            // A name is required only for third-party accounts, where the field is visible.
            if (Data.IsThirdPartyBankAccountInfo == true)
            {
                return (!mResponsibleText.Text.IsNullOrEmpty(), "É necessário informar o nome do títular da conta.");
            }

            return (true, null);
        }

        /// <summary>
        /// For example, a natural person with their own account sees the masked stored CPF in the
        /// display view with the cpf hint, and the edit field is hidden. A third-party account gets
        /// the reverse, with CPF input.
        /// </summary>
        private void FillForFisica()
        {
            bool isThirdParty = Data.IsThirdPartyBankAccountInfo == true;

            if (isThirdParty)
            {
                mCpfCnpjText.SetInputType(CrossEditTextInputType.CPF);
                // The third-party select step sets CpfCnpj to null when a third party is chosen,
                // so a new third-party entry starts from that value.
                mCpfCnpjText.Text = CpfCnpjMaskViewModel.Mask(Data.BankAccountInfo.CpfCnpj);
            }
            else
            {
                mCpfCnpjDisplayText.Hint = AndroidString.Get(Resource.String.cpf);
                mCpfCnpjDisplayText.Text = CpfCnpjMaskViewModel.Mask(Data.BankAccountInfo.CpfCnpj);
            }

            mCpfCnpjText.SetVisible(isThirdParty);
            mCpfCnpjDisplayText.SetVisible(!isThirdParty);
        }

        private void FillForJuridica()
        {
            bool isThirdParty = Data.IsThirdPartyBankAccountInfo == true;

            if (isThirdParty)
            {
                mCpfCnpjText.SetInputType(CrossEditTextInputType.CPF);
                mCpfCnpjText.Text = CpfCnpjMaskViewModel.Mask(Data.BankAccountInfo.CpfCnpj);
            }
            else
            {
                // CPF_CNPJ input lets an own-account company type either document, matching the
                // MEI or individual rule in CpfCnpjValidation.
                mCpfCnpjText.SetInputType(CrossEditTextInputType.CPF_CNPJ);
                mCpfCnpjDisplayText.Hint = AndroidString.Get(Resource.String.cnpj);
                mCpfCnpjDisplayText.Text = CpfCnpjMaskViewModel.Mask(Data.BankAccountInfo.CpfCnpj);
            }

            // MEI or individual companies keep the settings above. Other legal entities get the
            // CPF-only helper.
            if (Data.IsMeiOrIndividual()) return;

            // Reached only for legal entities that are neither MEI nor individual. For example,
            // such a company on its own account gets the edit field hidden and the display showing
            // the masked CNPJ with the cnpj hint. For a third party, the edit field takes CPF
            // input with this helper.
            mCpfCnpjText.HelperMessage = "O CPF deve ser associado a sua empresa.";
            mCpfCnpjText.SetInputType(CrossEditTextInputType.CPF);
            mCpfCnpjText.SetVisible(isThirdParty);
            mCpfCnpjDisplayText.SetVisible(!isThirdParty);
        }
    }
}
