using System.Collections.Generic;
using Garmero.Core;

namespace Garmero.Droid
{
    /// <summary>
    /// Builds every wizard step once, in the order the host walks them, so moving an entry in the
    /// list changes the flow.
    /// </summary>
    public class ExternalOnboardingStepsBuilder
    {
        private readonly ExternalOnboardingHostActivity mActivity;
        private readonly List<ExternalOnboardingStepViewModel> mSteps;

        public ExternalOnboardingStepsBuilder(ExternalOnboardingHostActivity activity)
        {
            mActivity = activity;

            // The list starts with Password, BusinessActivity and LoginRegister, before Welcome;
            // the host may skip steps, but this order is the one it has to pick from.
            mSteps = new List<ExternalOnboardingStepViewModel>
            {
                GetPasswordStep(),
                GetBusinessActivityStep(),
                GetLoginRegisterStep(),
                GetWelcomeStep(),
                GetPersonTypeStep(),
                GetCpfStep(),
                GetBirthDateStep(),
                GetEmailStep(),
                GetDataConfirmationStep(),
                GetPostalCodeStep(),
                GetAddressStep(),
                GetBusinessActivityTypeStep(),
                GetMobilePhoneStep(),
                GetMobilePhoneValidationStep(),
                GetMobilePhoneValidationSuccessStep(),
                GetMobilePhoneValidationSkippedStep(),
                GetNameStep(),
                GetCnpjStep(),
                GetCompanyStep(),
                GetBankAccountInfoIntroductionStep(),
                GetBankAccountInfoThirdPartyStep(),
                GetBankAccountInfoSelectBankStep(),
                GetBankAccountInfoTypeStep(),
                GetBankAccountInfoDataStep(),
                GetBankAccountInfoSavedStep(),
                GetDocumentIntroductionStep(),
                GetDocumentTypeStep(),
                GetDocumentStep(),
                GetDocumentSavedStep(),
                GetDocumentSelfieIntroductionStep(),
                GetDocumentSelfieStep(),
                GetDocumentSelfieSavedStep(),
                GetEndStep()
            };
        }

        /// <summary>
        /// Returns the live list, not a copy, so a change made by a caller is seen by the host.
        /// </summary>
        public List<ExternalOnboardingStepViewModel> GetSteps()
        {
            return mSteps;
        }

        /// <summary>
        /// Welcome has no left title, so IsSingleButton is true and it shows only the forward
        /// button.
        /// </summary>
        private ExternalOnboardingStepViewModel GetWelcomeStep()
        {
            return new ExternalOnboardingStepViewModel
            {
                Id = ExternalOnboadingStepId.Welcome,
                RightButtonTitle = Resource.String.forward_confirm,
                BuildBaseStepViewFunc = () => { return new ExternalOnboardingWelcomeStepView(mActivity); },
                ShouldHideCloseButton = true
            };
        }

        /// <summary>
        /// Going back is turned off, so the person type is where the user lands when stepping back
        /// from later steps.
        /// </summary>
        private ExternalOnboardingStepViewModel GetPersonTypeStep()
        {
            return new ExternalOnboardingStepViewModel
            {
                Id = ExternalOnboadingStepId.PersonType,
                RightButtonTitle = Resource.String.forward,
                BuildBaseStepViewFunc = () => { return new ExternalOnboardingPersonTypeStepView(mActivity); },
                CanBackToPreviousStep = false
            };
        }

        private ExternalOnboardingStepViewModel GetCpfStep()
        {
            return new ExternalOnboardingStepViewModel
            {
                Id = ExternalOnboadingStepId.Cpf,
                LeftButtonTitle = Resource.String.back,
                RightButtonTitle = Resource.String.forward,
                BuildBaseStepViewFunc = () => { return new ExternalOnboardingCpfStepView(mActivity); }
            };
        }

        private ExternalOnboardingStepViewModel GetCnpjStep()
        {
            return new ExternalOnboardingStepViewModel
            {
                Id = ExternalOnboadingStepId.Cnpj,
                LeftButtonTitle = Resource.String.back,
                RightButtonTitle = Resource.String.forward,
                BuildBaseStepViewFunc = () => { return new ExternalOnboardingCnpjStepView(mActivity); }
            };
        }

        private ExternalOnboardingStepViewModel GetCompanyStep()
        {
            return new ExternalOnboardingStepViewModel
            {
                Id = ExternalOnboadingStepId.Company,
                LeftButtonTitle = Resource.String.back,
                RightButtonTitle = Resource.String.forward,
                BuildBaseStepViewFunc = () => { return new ExternalOnboardingCompanyStepView(mActivity); }
            };
        }

        private ExternalOnboardingStepViewModel GetBirthDateStep()
        {
            return new ExternalOnboardingStepViewModel
            {
                Id = ExternalOnboadingStepId.BirthDate,
                LeftButtonTitle = Resource.String.back,
                RightButtonTitle = Resource.String.forward,
                BuildBaseStepViewFunc = () => { return new ExternalOnboardingBirthDateStepView(mActivity); }
            };
        }

        /// <summary>
        /// Email has a back button only when the introduction can be shown; otherwise going back is
        /// turned off and the step shows a single button.
        /// </summary>
        private ExternalOnboardingStepViewModel GetEmailStep()
        {
            var model = new ExternalOnboardingStepViewModel
            {
                Id = ExternalOnboadingStepId.Email,
                RightButtonTitle = Resource.String.forward,
                BuildBaseStepViewFunc = () => { return new ExternalOnboardingEmailStepView(mActivity); },
                ShouldHideCloseButton = true
            };

            if (!AppSharedSettings.CanShowExternalOnboardingIntruduction)
            {
                model.CanBackToPreviousStep = false;
            }
            else
            {
                model.LeftButtonTitle = Resource.String.back;
            }

            return model;
        }

        private ExternalOnboardingStepViewModel GetNameStep()
        {
            return new ExternalOnboardingStepViewModel
            {
                Id = ExternalOnboadingStepId.Name,
                LeftButtonTitle = Resource.String.back,
                RightButtonTitle = Resource.String.forward,
                BuildBaseStepViewFunc = () => { return new ExternalOnboardingNameStepView(mActivity); }
            };
        }

        /// <summary>
        /// Both DataConfirmation and Address use the correct_data title on the right button in
        /// place of forward.
        /// </summary>
        private ExternalOnboardingStepViewModel GetDataConfirmationStep()
        {
            return new ExternalOnboardingStepViewModel
            {
                Id = ExternalOnboadingStepId.DataConfirmation,
                LeftButtonTitle = Resource.String.back,
                RightButtonTitle = Resource.String.correct_data,
                BuildBaseStepViewFunc = () => { return new ExternalOnboardingDataConfirmationStepView(mActivity); }
            };
        }

        private ExternalOnboardingStepViewModel GetPostalCodeStep()
        {
            return new ExternalOnboardingStepViewModel
            {
                Id = ExternalOnboadingStepId.PostalCode,
                LeftButtonTitle = Resource.String.back,
                RightButtonTitle = Resource.String.forward,
                BuildBaseStepViewFunc = () => { return new ExternalOnboardingPostalCodeStepView(mActivity); }
            };
        }

        private ExternalOnboardingStepViewModel GetAddressStep()
        {
            return new ExternalOnboardingStepViewModel
            {
                Id = ExternalOnboadingStepId.Address,
                LeftButtonTitle = Resource.String.back,
                RightButtonTitle = Resource.String.correct_data,
                BuildBaseStepViewFunc = () => { return new ExternalOnboardingAddressStepView(mActivity); }
            };
        }

        private ExternalOnboardingStepViewModel GetBusinessActivityTypeStep()
        {
            return new ExternalOnboardingStepViewModel
            {
                Id = ExternalOnboadingStepId.BusinessActivityType,
                LeftButtonTitle = Resource.String.back,
                RightButtonTitle = Resource.String.forward,
                BuildBaseStepViewFunc =
                    () => { return new ExternalOnboardingBusinessActivityTypeStepView(mActivity); }
            };
        }

        /// <summary>
        /// Both buttons carry actions instead of back and forward, so VerticalButton stacks the two
        /// long titles.
        /// </summary>
        private ExternalOnboardingStepViewModel GetLoginRegisterStep()
        {
            return new ExternalOnboardingStepViewModel
            {
                Id = ExternalOnboadingStepId.LoginRegister,
                LeftButtonTitle = Resource.String.fragment_external_onboarding_login_register_button_register,
                RightButtonTitle = Resource.String.fragment_external_onboarding_login_register_button_access_account,
                VerticalButton = true,
                ShouldHideCloseButton = true,
                BuildBaseStepViewFunc = () => { return new ExternalOnboardingLoginRegisterStepView(mActivity); }
            };
        }

        private ExternalOnboardingStepViewModel GetBusinessActivityStep()
        {
            return new ExternalOnboardingStepViewModel
            {
                Id = ExternalOnboadingStepId.BusinessActivity,
                LeftButtonTitle = Resource.String.back,
                RightButtonTitle = Resource.String.forward,
                BuildBaseStepViewFunc = () => { return new ExternalOnboardingBusinessActivityStepView(mActivity); }
            };
        }

        private ExternalOnboardingStepViewModel GetPasswordStep()
        {
            return new ExternalOnboardingStepViewModel
            {
                Id = ExternalOnboadingStepId.Password,
                LeftButtonTitle = Resource.String.back,
                RightButtonTitle = Resource.String.forward,
                ShouldHideCloseButton = true,
                BuildBaseStepViewFunc = () => { return new ExternalOnboardingPasswordStepView(mActivity); }
            };
        }

        /// <summary>
        /// MobilePhone has no left title, so it shows a single button even though
        /// CanBackToPreviousStep stays true.
        /// </summary>
        private ExternalOnboardingStepViewModel GetMobilePhoneStep()
        {
            return new ExternalOnboardingStepViewModel
            {
                Id = ExternalOnboadingStepId.MobilePhone,
                RightButtonTitle = Resource.String.forward,
                BuildBaseStepViewFunc = () => { return new ExternalOnboardingMobilePhoneStepView(mActivity); }
            };
        }

        private ExternalOnboardingStepViewModel GetMobilePhoneValidationStep()
        {
            return new ExternalOnboardingStepViewModel
            {
                Id = ExternalOnboadingStepId.MobilePhoneValidation,
                LeftButtonTitle = Resource.String.back,
                RightButtonTitle = Resource.String.forward,
                BuildBaseStepViewFunc =
                    () => { return new ExternalOnboardingMobilePhoneValidationStepView(mActivity); }
            };
        }

        /// <summary>
        /// The success and skipped screens reuse the base view with only a layout and turn off
        /// going back, so a finished check is not repeated.
        /// </summary>
        private ExternalOnboardingStepViewModel GetMobilePhoneValidationSuccessStep()
        {
            return new ExternalOnboardingStepViewModel
            {
                Id = ExternalOnboadingStepId.MobilePhoneValidationSuccess,
                RightButtonTitle = Resource.String.forward,
                CanBackToPreviousStep = false,
                BuildBaseStepViewFunc =
                    () => { return GetDefaultStepView(Resource.Layout.view_external_onboarding_mobile_phone_success); }
            };
        }

        private ExternalOnboardingStepViewModel GetMobilePhoneValidationSkippedStep()
        {
            return new ExternalOnboardingStepViewModel
            {
                Id = ExternalOnboadingStepId.MobilePhoneValidationSkipped,
                RightButtonTitle = Resource.String.forward,
                CanBackToPreviousStep = false,
                BuildBaseStepViewFunc =
                    () => { return GetDefaultStepView(Resource.Layout.view_external_onboarding_mobile_phone_skipped); }
            };
        }

        /// <summary>
        /// Each section introduction turns off going back, which walls the bank section off from
        /// the steps before it.
        /// </summary>
        private ExternalOnboardingStepViewModel GetBankAccountInfoIntroductionStep()
        {
            return new ExternalOnboardingStepViewModel
            {
                Id = ExternalOnboadingStepId.BankAccountInfoIntroduction,
                RightButtonTitle = Resource.String.external_onboarding_registration_continue,
                CanBackToPreviousStep = false,
                BuildBaseStepViewFunc =
                    () => { return new ExternalOnboardingBankAccountInfoIntroductionStepView(mActivity); }
            };
        }

        private ExternalOnboardingStepViewModel GetBankAccountInfoSelectBankStep()
        {
            return new ExternalOnboardingStepViewModel
            {
                Id = ExternalOnboadingStepId.BankAccountInfoSelectBank,
                LeftButtonTitle = Resource.String.back,
                RightButtonTitle = Resource.String.forward,
                BuildBaseStepViewFunc = () => { return new ExternalOnboardingBankAccountInfoSelectBankStepView(mActivity); }
            };
        }

        private ExternalOnboardingStepViewModel GetBankAccountInfoThirdPartyStep()
        {
            return new ExternalOnboardingStepViewModel
            {
                Id = ExternalOnboadingStepId.BankAccountInfoThirdParty,
                LeftButtonTitle = Resource.String.back,
                RightButtonTitle = Resource.String.forward,
                BuildBaseStepViewFunc = () => { return new ExternalOnboardingBankAccountInfoThirdPartySelectStepView(mActivity); }
            };
        }

        private ExternalOnboardingStepViewModel GetBankAccountInfoTypeStep()
        {
            return new ExternalOnboardingStepViewModel
            {
                Id = ExternalOnboadingStepId.BankAccountInfoType,
                LeftButtonTitle = Resource.String.back,
                RightButtonTitle = Resource.String.forward,
                BuildBaseStepViewFunc =
                    () => { return new ExternalOnboardingBankAccountInfoTypeBankStepView(mActivity); }
            };
        }

        private ExternalOnboardingStepViewModel GetBankAccountInfoDataStep()
        {
            return new ExternalOnboardingStepViewModel
            {
                Id = ExternalOnboadingStepId.BankAccountInfoData,
                LeftButtonTitle = Resource.String.back,
                RightButtonTitle = Resource.String.forward,
                BuildBaseStepViewFunc =
                    () => { return new ExternalOnboardingBankAccountInfoDataStepView(mActivity); }
            };
        }

        private ExternalOnboardingStepViewModel GetBankAccountInfoSavedStep()
        {
            return new ExternalOnboardingStepViewModel
            {
                Id = ExternalOnboadingStepId.BankAccountInfoSaved,
                RightButtonTitle = Resource.String.forward,
                CanBackToPreviousStep = false,
                BuildBaseStepViewFunc =
                    () => { return new ExternalOnboardingBankAccountInfoSavedStepView(mActivity); }
            };
        }

        private ExternalOnboardingStepViewModel GetDocumentIntroductionStep()
        {
            return new ExternalOnboardingStepViewModel
            {
                Id = ExternalOnboadingStepId.DocumentIntroduction,
                RightButtonTitle = Resource.String.forward,
                CanBackToPreviousStep = false,
                BuildBaseStepViewFunc = () => { return new ExternalOnboardingDocumentIntroductionStepView(mActivity); }
            };
        }

        private ExternalOnboardingStepViewModel GetDocumentTypeStep()
        {
            return new ExternalOnboardingStepViewModel
            {
                Id = ExternalOnboadingStepId.DocumentType,
                LeftButtonTitle = Resource.String.back,
                RightButtonTitle = Resource.String.forward,
                BuildBaseStepViewFunc = () => { return new ExternalOnboardingDocumentTypeStepView(mActivity); }
            };
        }

        /// <summary>
        /// The capture steps hide the bottom bar and the close button and skip the interaction
        /// block dialog, so the user leaves only through the capture view itself.
        /// </summary>
        private ExternalOnboardingStepViewModel GetDocumentStep()
        {
            return new ExternalOnboardingStepViewModel
            {
                Id = ExternalOnboadingStepId.Document,
                RightButtonTitle = Resource.String.forward,
                ShouldHideBottomButtons = true,
                IgnoreInteractionBlockDialog = true,
                ShouldHideCloseButton = true,
                BuildBaseStepViewFunc = () => { return new ExternalOnboardingDocumentStepView(mActivity); }
            };
        }

        private ExternalOnboardingStepViewModel GetDocumentSavedStep()
        {
            return new ExternalOnboardingStepViewModel
            {
                Id = ExternalOnboadingStepId.DocumentSaved,
                RightButtonTitle = Resource.String.forward,
                CanBackToPreviousStep = false,
                BuildBaseStepViewFunc =
                    () => { return GetDefaultStepView(Resource.Layout.view_external_onboarding_document_saved); }
            };
        }

        private ExternalOnboardingStepViewModel GetDocumentSelfieIntroductionStep()
        {
            return new ExternalOnboardingStepViewModel
            {
                Id = ExternalOnboadingStepId.DocumentSelfieIntroduction,
                RightButtonTitle = Resource.String.forward,
                CanBackToPreviousStep = false,
                BuildBaseStepViewFunc =
                    () => { return new ExternalOnboardingDocumentSelfieIntroductionStepView(mActivity); }
            };
        }

        private ExternalOnboardingStepViewModel GetDocumentSelfieStep()
        {
            return new ExternalOnboardingStepViewModel
            {
                Id = ExternalOnboadingStepId.DocumentSelfie,
                RightButtonTitle = Resource.String.forward,
                ShouldHideBottomButtons = true,
                IgnoreInteractionBlockDialog = true,
                ShouldHideCloseButton = true,
                BuildBaseStepViewFunc =
                    () => { return new ExternalOnboardingDocumentSelfieStepView(mActivity); }
            };
        }

        private ExternalOnboardingStepViewModel GetDocumentSelfieSavedStep()
        {
            return new ExternalOnboardingStepViewModel
            {
                Id = ExternalOnboadingStepId.DocumentSelfieSaved,
                RightButtonTitle = Resource.String.forward,
                CanBackToPreviousStep = false,
                BuildBaseStepViewFunc =
                    () => { return GetDefaultStepView(Resource.Layout.view_external_onboarding_selfie_saved); }
            };
        }

        /// <summary>
        /// The button title is a literal string, not a resource id, which is why the title
        /// properties are typed as object.
        /// </summary>
        private ExternalOnboardingStepViewModel GetEndStep()
        {
            return new ExternalOnboardingStepViewModel
            {
                Id = ExternalOnboadingStepId.End,
                RightButtonTitle = "Acessar o Garmero",
                CanBackToPreviousStep = false,
                ShouldHideCloseButton = true,
                BuildBaseStepViewFunc = () => { return new ExternalOnboardingEndStepView(mActivity); }
            };
        }

        /// <summary>
        /// Builds a plain step view for screens that are only a layout with no logic of their own.
        /// </summary>
        private BaseExternalOnboardingStepView GetDefaultStepView(int layoutResource)
        {
            return new BaseExternalOnboardingStepView(mActivity, layoutResource);
        }
    }
}
