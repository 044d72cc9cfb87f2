/*
 * Captures the CPF into Data.Cpf on every edit and checks it locally with CpfValidator. On Proceed
 * it asks the API whether the CPF may be used for a new account: a failed request shows a
 * snackbar, a taken CPF shows an inline error, and either case keeps the user on this step.
 */
using System.Threading.Tasks;
using Android.Views;
using Garmero.Core;
using Garmero.Droid.Components.SnackBar;

namespace Garmero.Droid
{
    public class ExternalOnboardingCpfStepView : BaseExternalOnboardingStepView
    {
        private CrossEditText mCpfText;

        public ExternalOnboardingCpfStepView(ExternalOnboardingHostActivity activity) 
            : base(activity, Resource.Layout.ExternalOnboardingCpfStep)
        {
        }

        protected override void OnInitialize(View view)
        {
            base.OnInitialize(view);
            mCpfText = this.FindViewById<CrossEditText>(Resource.Id.cpfText);
            mCpfText.OnTextChanged = () =>
            {
                Data.Cpf = mCpfText.Text;
                mCpfText.ErrorMessage = null;
                // 14 is the length of a masked CPF, 000.000.000-00, which matches the output of
                // MaskCpf in FillFields. The warning therefore appears only once the field is
                // full.
                if (Data.Cpf.Length == 14 && !IsAbleToProceed())
                    NotAbleToProceedWarning();
                OnDataChanged();
            };
            mCpfText.OnActionGo = () =>
            {
                OnProceedRequested();
            };
        }

        public override void FillFields()
        {
            mCpfText.Text = CpfCnpjMaskViewModel.MaskCpf(Data.Cpf);
        }

        public async override Task<bool> Proceed()
        {
            SetNextButtonLoading(true);
            // The nullable result separates a failed request (null) from a CPF that is already in
            // use (false).
            var canCreateAccountWithMyDocument = await ApiExternalOnboardingActions.ValidateIfCpfCnpjCanBeUsed(Data.Cpf);
            if (canCreateAccountWithMyDocument == null)
            {
                GarmeroSnackbar.Build(Activity).WithText(Resource.String.common_generic_error_message).Show(true);
                SetNextButtonLoading(false);
                return false;
            }
            else if (canCreateAccountWithMyDocument == false)
            {
                mCpfText.ErrorMessage = "O CPF informado já está em uso.";
                SetNextButtonLoading(false);
                return false;
            }
            // Success also clears the loading state before returning true, so the next step starts
            // with an idle button.
            SetNextButtonLoading(false);
            return true;
        }

        public override bool IsAbleToProceed()
        {
            return CpfValidator.Validate(mCpfText.Text);
        }

        public override void NotAbleToProceedWarning()
        {
            mCpfText.ErrorMessage = "É necessário informar um CPF válido.";
        }
    }
}
