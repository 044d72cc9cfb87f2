/*
 * Collects the birth date, shows format errors while the user types, and on Proceed runs server
 * checks before saving. Proceed first asks the API whether the date allows registration. It then
 * looks up revenue-service commercial info for Data.Cpf plus the date, stores the name and record
 * in Data, and finishes with SaveCommercialInfo, whose result becomes the step's result.
 */
using System.Threading.Tasks;
using Android.Views;
using Garmero.Core;
using Garmero.Core.Models.AccountConfiguration.Information.Commercial;
using Garmero.Droid.Components.SnackBar;

namespace Garmero.Droid
{
    public class ExternalOnboardingBirthDateStepView : BaseExternalOnboardingStepView
    {
        private CrossEditText mBirthDateText;

        #region Construtores
        public ExternalOnboardingBirthDateStepView(ExternalOnboardingHostActivity activity) 
            : base(activity, Resource.Layout.ExternalOnboardingBirthDateStep)
        {
        }
        #endregion

        #region Funções Públicas
        protected override void OnInitialize(View view)
        {
            base.OnInitialize(view);
            mBirthDateText = this.FindViewById<CrossEditText>(Resource.Id.birthDateText);
            mBirthDateText.OnTextChanged = () =>
            {
                Data.BirthDate = mBirthDateText.Text;
                mBirthDateText.ErrorMessage = null;
                // The warning waits until the text is 10 characters long, the length
                // IsAbleToProceed requires, so a date still being typed is never flagged.
                if (Data.BirthDate.Length == 10 && !IsAbleToProceed())
                    NotAbleToProceedWarning();
                OnDataChanged();
            };
            mBirthDateText.OnActionGo = () =>
            {
                OnProceedRequested();
            };
        }

        public async override Task<bool> Proceed()
        {
            SetNextButtonLoading(true);
            // The result has three states: null means the request failed and shows a generic
            // snackbar, false means the date blocks registration and shows an inline error, and
            // true continues.
            bool? canCreateAccountWithMyDocument = await ApiExternalOnboardingActions.ValidateBirthDate(Data.BirthDate);
            if (canCreateAccountWithMyDocument == null)
            {
                GarmeroSnackbar.Build(Activity).WithText(Resource.String.common_generic_error_message).Show(true);
                SetNextButtonLoading(false);
                return false;
            }
            else if (canCreateAccountWithMyDocument == false)
            {
                mBirthDateText.ErrorMessage = "Para se cadastrar, você deve ser maior de idade ou ser emancipado.";
                SetNextButtonLoading(false);
                return false;
            }
            else
            {
                // A failed lookup does not stop the step. Name and RevenueService are cleared, so
                // values from an earlier attempt don't linger, and saving still runs.
                var apiResponse = await ApiExternalOnboardingActions.RevenueServiceRequest(Data.Cpf, Data.BirthDate);
                if (apiResponse.GetResponse(out CommercialInfoDTO commercialInfo))
                {
                    Data.Name = commercialInfo.Name;
                    Data.RevenueService = commercialInfo;
                }
                else
                {
                    Data.Name = null;
                    Data.RevenueService = null;
                }
            }
            return await SaveCommercialInfo();
        }

        public override void FillFields()
        {
            mBirthDateText.Text = Data.BirthDate;
        }

        public override bool IsAbleToProceed()
        {
            // The length check runs first, so DateValidator only ever sees complete input.
            return mBirthDateText.Text.Length == 10 && DateValidator.Validate(mBirthDateText.Text);
        }

        public override void NotAbleToProceedWarning()
        {
            mBirthDateText.ErrorMessage = "Por favor informe uma data de nascimento válida.";
        }
        #endregion
    }
}
