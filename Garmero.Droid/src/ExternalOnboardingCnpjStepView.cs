/*
 * CNPJ step of onboarding. It keeps Data.Cnpj in sync with the field and checks the format
 * locally. On proceed it asks the server whether the CNPJ is free, fetches company data from the
 * revenue service lookup and saves the commercial info.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Android.Views;
using Garmero.Core;
using Garmero.Core.Models.AccountConfiguration.Information.Commercial;
using Garmero.Droid.Components.SnackBar;

namespace Garmero.Droid
{
    public class ExternalOnboardingCnpjStepView : BaseExternalOnboardingStepView
    {
        private CrossEditText mCnpjText;

        public ExternalOnboardingCnpjStepView(ExternalOnboardingHostActivity activity)
            : base(activity, Resource.Layout.external_onboarding_cnpj_step_view)
        {
        }

        protected override void OnInitialize(View view)
        {
            base.OnInitialize(view);

            mCnpjText = FindViewById<CrossEditText>(Resource.Id.cnpj_text);
            mCnpjText.OnTextChanged = () =>
            {
                Data.Cnpj = mCnpjText.Text;
                mCnpjText.ErrorMessage = null;
                
				// Eighteen characters is a fully masked CNPJ such as 00.000.000/0000-00. The
				// invalid warning therefore appears only once the input is complete, not while the
				// user is still typing.
				if (Data.Cnpj.Length == 18 && IsAbleToProceed() == false)
				{
					NotAbleToProceedWarning();
				}

				OnDataChanged();
            };
            mCnpjText.OnActionGo = () =>
            {
                OnProceedRequested();
            };
        }

        public override async Task<bool> Proceed()
        {
            SetNextButtonLoading(true);
            // The loading state is reset before each early return below.
            var canUseCnpjRequest = await ApiExternalOnboardingActions.ValidateIfCpfCnpjCanBeUsed(Data.Cnpj);

            if (canUseCnpjRequest == null)
            {
                GarmeroSnackbar.Build(Activity)
                    .WithText(Resource.String.occurred_error)
                    .WithLength(GarmeroSnackbarLength.INDEFINITE).Show();

                SetNextButtonLoading(false);
                return false;
            }
            
            // A CNPJ already in use is reported on the field and blocks advancing.
            if (canUseCnpjRequest.Value == false)
            {
                mCnpjText.ErrorMessage = "O CNPJ informado já está em uso.";
                
                SetNextButtonLoading(false);
                return false;
            }

            // A failed lookup is not fatal. RevenueService and Company are cleared, so the company
            // step falls back to free-text name entry and shows the type picker.
            var revenueServiceRequest = await ApiExternalOnboardingActions.RevenueServiceRequest(Data.Cnpj);
            if (revenueServiceRequest.GetResponse(out CommercialInfoDTO revenueService))
            {
                Data.RevenueService = revenueService;

                // With exactly one company name, it becomes both Company and Name. With several
                // names, the company step offers them in a picker instead.
                if (revenueService.CompanyNames.Count == 1)
                {
                    Data.Company = revenueService.CompanyNames.First();
                    Data.Name = Data.Company;
                }
            }
            else
            {
                Data.RevenueService = null;
                Data.Company = null;
            }

            return await SaveCommercialInfo();
        }

        public override void FillFields()
        {
            mCnpjText.Text = CpfCnpjMaskViewModel.Mask(Data.Cnpj);
        }

        /// <summary>
        /// Validates the text as shown in the field, which may include the mask characters.
        /// </summary>
        public override bool IsAbleToProceed()
        {
            return CnpjValidator.Validate(mCnpjText.Text);
        }

        public override void NotAbleToProceedWarning()
        {
            mCnpjText.ErrorMessage = "É necessário informar um CNPJ válido.";
        }
    }
}
