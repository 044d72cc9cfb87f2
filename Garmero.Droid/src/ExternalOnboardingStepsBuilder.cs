/*
 * Assembles the onboarding wizard's fixed set of 33 step descriptions and hands them out as one
 * list. The constructor calls one private factory per step and stores the results in list order.
 * GetSteps later returns that same list. Each description holds a step id, button titles, flags
 * for visibility and back navigation, and a lambda that creates the step's view only when invoked,
 * passing the shared host activity to every view. Four layout-only screens go through
 * GetDefaultStepView instead of a dedicated view class, and only the email factory reads outside
 * state while the list is built.
 */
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
        /// <summary>
        /// Host activity passed to every step view that the factory lambdas create. The lambdas
        /// read this field when they run, not when the list is built.
        /// </summary>
        private readonly ExternalOnboardingHostActivity mActivity;
        /// <summary>
        /// Holds the step descriptions in construction order. Readonly fixes only the reference;
        /// the list itself stays mutable.
        /// </summary>
        private readonly List<ExternalOnboardingStepViewModel> mSteps;

        /// <summary>
        /// The activity is not checked for null. A null value is stored as is and reaches the view
        /// constructors only when some step's factory lambda is invoked.
        /// </summary>
        public ExternalOnboardingStepsBuilder(ExternalOnboardingHostActivity activity)
        {
            // The field is set before the step list is filled. The lambdas capture this instance,
            // so they would read the field at invocation time in any case. Zero-based, Password
            // lands at index 0 and End at index 32; the position in this list, not the order of
            // the methods below, decides where a step sits.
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
            // No steps are rebuilt here. Every caller shares the instances made in the
            // constructor, and each view is still created only when its BuildBaseStepViewFunc
            // runs.
            return mSteps;
        }

        /// <summary>
        /// Welcome has no left title, so IsSingleButton is true and it shows only the forward
        /// button.
        /// </summary>
        private ExternalOnboardingStepViewModel GetWelcomeStep()
        {
            // Besides Welcome, the steps that set ShouldHideCloseButton are Password,
            // LoginRegister, Email, Document, DocumentSelfie and End. Welcome sits at index 3 and
            // is the only step whose right title is forward_confirm.
            return new ExternalOnboardingStepViewModel
            {
                Id = ExternalOnboadingStepId.WELCOME,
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
            // PersonType sits at index 4, right after Welcome. It sets CanBackToPreviousStep
            // explicitly, while the plain input steps leave that property untouched.
            return new ExternalOnboardingStepViewModel
            {
                Id = ExternalOnboadingStepId.PERSON_TYPE,
                RightButtonTitle = Resource.String.forward,
                BuildBaseStepViewFunc = () => { return new ExternalOnboardingPersonTypeStepView(mActivity); },
                CanBackToPreviousStep = false
            };
        }

        /// <summary>
        /// CPF, CNPJ, Company, BirthDate, Name, PostalCode and similar input steps share one shape:
        /// back on the left, forward on the right, and a dedicated view class. Only the Id and the
        /// view type differ.
        /// </summary>
        private ExternalOnboardingStepViewModel GetCpfStep()
        {
            // The lambda builds a new view on every call and nothing caches it, so invoking
            // BuildBaseStepViewFunc twice yields two separate view instances.
            return new ExternalOnboardingStepViewModel
            {
                Id = ExternalOnboadingStepId.CPF,
                LeftButtonTitle = Resource.String.back,
                RightButtonTitle = Resource.String.forward,
                BuildBaseStepViewFunc = () => { return new ExternalOnboardingCpfStepView(mActivity); }
            };
        }

        /// <summary>
        /// CNPJ sits at index 17, right after Name, while CPF sits at index 5. Moving this factory
        /// method within the class would not change either position; only the constructor list
        /// does.
        /// </summary>
        private ExternalOnboardingStepViewModel GetCnpjStep()
        {
            return new ExternalOnboardingStepViewModel
            {
                Id = ExternalOnboadingStepId.CNPJ,
                LeftButtonTitle = Resource.String.back,
                RightButtonTitle = Resource.String.forward,
                BuildBaseStepViewFunc = () => { return new ExternalOnboardingCnpjStepView(mActivity); }
            };
        }

        /// <summary>
        /// Company directly follows CNPJ in the list, at index 18.
        /// </summary>
        private ExternalOnboardingStepViewModel GetCompanyStep()
        {
            return new ExternalOnboardingStepViewModel
            {
                Id = ExternalOnboadingStepId.COMPANY,
                LeftButtonTitle = Resource.String.back,
                RightButtonTitle = Resource.String.forward,
                BuildBaseStepViewFunc = () => { return new ExternalOnboardingCompanyStepView(mActivity); }
            };
        }

        /// <summary>
        /// BirthDate follows CPF in the list, at index 6, and comes before Email.
        /// </summary>
        private ExternalOnboardingStepViewModel GetBirthDateStep()
        {
            return new ExternalOnboardingStepViewModel
            {
                Id = ExternalOnboadingStepId.BIRTH_DATE,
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
            // The model is built in two stages so the branch below can set the back-navigation
            // fields.
            var model = new ExternalOnboardingStepViewModel
            {
                Id = ExternalOnboadingStepId.EMAIL,
                RightButtonTitle = Resource.String.forward,
                BuildBaseStepViewFunc = () => { return new ExternalOnboardingEmailStepView(mActivity); },
                ShouldHideCloseButton = true
            };

            // The setting is read once, while the constructor runs. A later change to it does not
            // alter this model after it is built.
            if (!AppSharedSettings.CanShowExternalOnboardingIntruduction)
            {
                // In this branch LeftButtonTitle is never assigned; each branch touches exactly
                // one of the two back-related fields.
                model.CanBackToPreviousStep = false;
            }
            else
            {
                // Here CanBackToPreviousStep is left unassigned and keeps whatever default the
                // model declares.
                model.LeftButtonTitle = Resource.String.back;
            }

            return model;
        }

        /// <summary>
        /// Name sits at index 16, after the mobile phone screens and before CNPJ.
        /// </summary>
        private ExternalOnboardingStepViewModel GetNameStep()
        {
            return new ExternalOnboardingStepViewModel
            {
                Id = ExternalOnboadingStepId.NAME,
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
            // DataConfirmation is at index 8, directly after Email. Its left button keeps the
            // standard back title, so only the right label differs from a plain input step.
            return new ExternalOnboardingStepViewModel
            {
                Id = ExternalOnboadingStepId.DATA_CONFIRMATION,
                LeftButtonTitle = Resource.String.back,
                RightButtonTitle = Resource.String.correct_data,
                BuildBaseStepViewFunc = () => { return new ExternalOnboardingDataConfirmationStepView(mActivity); }
            };
        }

        /// <summary>
        /// PostalCode (index 9) comes directly before Address (index 10).
        /// </summary>
        private ExternalOnboardingStepViewModel GetPostalCodeStep()
        {
            return new ExternalOnboardingStepViewModel
            {
                Id = ExternalOnboadingStepId.POSTAL_CODE,
                LeftButtonTitle = Resource.String.back,
                RightButtonTitle = Resource.String.forward,
                BuildBaseStepViewFunc = () => { return new ExternalOnboardingPostalCodeStepView(mActivity); }
            };
        }

        /// <summary>
        /// Address uses the same button pair as DataConfirmation. No other step in this class uses
        /// correct_data.
        /// </summary>
        private ExternalOnboardingStepViewModel GetAddressStep()
        {
            return new ExternalOnboardingStepViewModel
            {
                Id = ExternalOnboadingStepId.ADDRESS,
                LeftButtonTitle = Resource.String.back,
                RightButtonTitle = Resource.String.correct_data,
                BuildBaseStepViewFunc = () => { return new ExternalOnboardingAddressStepView(mActivity); }
            };
        }

        private ExternalOnboardingStepViewModel GetBusinessActivityTypeStep()
        {
            // BusinessActivityType is at index 11, far from BusinessActivity at index 1. The two
            // have distinct ids and separate view classes.
            return new ExternalOnboardingStepViewModel
            {
                Id = ExternalOnboadingStepId.BUSINESS_ACTIVITY_TYPE,
                LeftButtonTitle = Resource.String.back,
                RightButtonTitle = Resource.String.forward,
                BuildBaseStepViewFunc =
                    () => { return new ExternalOnboardingBusinessActivityTypeStepView(mActivity); }
            };
        }

        /// <summary>
        /// Both buttons carry actions instead of back and forward, so VerticalButton stacks the two
        /// long titles: the left one (back) opens login, the right one (forward) starts sign-up.
        /// </summary>
        private ExternalOnboardingStepViewModel GetLoginRegisterStep()
        {
            // LoginRegister is the only step that sets VerticalButton. It is also the only step
            // with a left title other than the back resource.
            return new ExternalOnboardingStepViewModel
            {
                Id = ExternalOnboadingStepId.LOGIN_REGISTER,
                LeftButtonTitle = Resource.String.fragment_external_onboarding_login_register_button_access_account,
                RightButtonTitle = Resource.String.fragment_external_onboarding_login_register_button_register,
                VerticalButton = true,
                ShouldHideCloseButton = true,
                BuildBaseStepViewFunc = () => { return new ExternalOnboardingLoginRegisterStepView(mActivity); }
            };
        }

        private ExternalOnboardingStepViewModel GetBusinessActivityStep()
        {
            // BusinessActivity is at index 1, between Password and LoginRegister, and uses the
            // ordinary back and forward pair.
            return new ExternalOnboardingStepViewModel
            {
                Id = ExternalOnboadingStepId.BUSINESS_ACTIVITY,
                LeftButtonTitle = Resource.String.back,
                RightButtonTitle = Resource.String.forward,
                BuildBaseStepViewFunc = () => { return new ExternalOnboardingBusinessActivityStepView(mActivity); }
            };
        }

        private ExternalOnboardingStepViewModel GetPasswordStep()
        {
            // Password is the first entry, at index 0. Unlike the other back-and-forward input
            // steps, it also hides the close button.
            return new ExternalOnboardingStepViewModel
            {
                Id = ExternalOnboadingStepId.PASSWORD,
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
            // MobilePhone is followed by its validation step and then the success and skipped
            // screens, so these four fill indices 12 to 15.
            return new ExternalOnboardingStepViewModel
            {
                Id = ExternalOnboadingStepId.MOBILE_PHONE,
                RightButtonTitle = Resource.String.forward,
                BuildBaseStepViewFunc = () => { return new ExternalOnboardingMobilePhoneStepView(mActivity); }
            };
        }

        private ExternalOnboardingStepViewModel GetMobilePhoneValidationStep()
        {
            // Of those four, only the validation step has a back title. The two result screens
            // after it turn back navigation off.
            return new ExternalOnboardingStepViewModel
            {
                Id = ExternalOnboadingStepId.MOBILE_PHONE_VALIDATION,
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
            // Success and skipped differ only in Id and layout resource. Each passes a layout id
            // to GetDefaultStepView instead of naming a view class.
            return new ExternalOnboardingStepViewModel
            {
                Id = ExternalOnboadingStepId.MOBILE_PHONE_VALIDATION_SUCCESS,
                RightButtonTitle = Resource.String.forward,
                CanBackToPreviousStep = false,
                BuildBaseStepViewFunc =
                    () => { return GetDefaultStepView(Resource.Layout.view_external_onboarding_mobile_phone_success); }
            };
        }

        private ExternalOnboardingStepViewModel GetMobilePhoneValidationSkippedStep()
        {
            // Both result screens are in the list side by side, at indices 14 and 15.
            return new ExternalOnboardingStepViewModel
            {
                Id = ExternalOnboadingStepId.MOBILE_PHONE_VALIDATION_SKIPPED,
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
            // The right title comes from external_onboarding_registration_continue instead of
            // forward, and no left title is set.
            return new ExternalOnboardingStepViewModel
            {
                Id = ExternalOnboadingStepId.BANK_ACCOUNT_INFO_INTRODUCTION,
                RightButtonTitle = Resource.String.external_onboarding_registration_continue,
                CanBackToPreviousStep = false,
                BuildBaseStepViewFunc =
                    () => { return new ExternalOnboardingBankAccountInfoIntroductionStepView(mActivity); }
            };
        }

        private ExternalOnboardingStepViewModel GetBankAccountInfoSelectBankStep()
        {
            // SelectBank is listed after ThirdParty, so in list order the third-party step (index
            // 20) comes before bank selection (index 21).
            return new ExternalOnboardingStepViewModel
            {
                Id = ExternalOnboadingStepId.BANK_ACCOUNT_INFO_SELECT_BANK,
                LeftButtonTitle = Resource.String.back,
                RightButtonTitle = Resource.String.forward,
                BuildBaseStepViewFunc = () => { return new ExternalOnboardingBankAccountInfoSelectBankStepView(mActivity); }
            };
        }

        private ExternalOnboardingStepViewModel GetBankAccountInfoThirdPartyStep()
        {
            // The bank section runs from index 19 to 24: introduction, third party, select bank,
            // type, data, saved.
            return new ExternalOnboardingStepViewModel
            {
                Id = ExternalOnboadingStepId.BANK_ACCOUNT_INFO_THIRD_PARTY,
                LeftButtonTitle = Resource.String.back,
                RightButtonTitle = Resource.String.forward,
                BuildBaseStepViewFunc = () => { return new ExternalOnboardingBankAccountInfoThirdPartySelectStepView(mActivity); }
            };
        }

        private ExternalOnboardingStepViewModel GetBankAccountInfoTypeStep()
        {
            // Type (index 22) and Data (index 23) both allow going back and use the standard
            // button pair.
            return new ExternalOnboardingStepViewModel
            {
                Id = ExternalOnboadingStepId.BANK_ACCOUNT_INFO_TYPE,
                LeftButtonTitle = Resource.String.back,
                RightButtonTitle = Resource.String.forward,
                BuildBaseStepViewFunc =
                    () => { return new ExternalOnboardingBankAccountInfoTypeBankStepView(mActivity); }
            };
        }

        private ExternalOnboardingStepViewModel GetBankAccountInfoDataStep()
        {
            // Data is the last bank step with a back title. The saved screen after it turns back
            // navigation off.
            return new ExternalOnboardingStepViewModel
            {
                Id = ExternalOnboadingStepId.BANK_ACCOUNT_INFO_DATA,
                LeftButtonTitle = Resource.String.back,
                RightButtonTitle = Resource.String.forward,
                BuildBaseStepViewFunc =
                    () => { return new ExternalOnboardingBankAccountInfoDataStepView(mActivity); }
            };
        }

        private ExternalOnboardingStepViewModel GetBankAccountInfoSavedStep()
        {
            // Unlike the document and selfie saved screens, the bank saved screen has its own view
            // class instead of going through GetDefaultStepView.
            return new ExternalOnboardingStepViewModel
            {
                Id = ExternalOnboadingStepId.BANK_ACCOUNT_INFO_SAVED,
                RightButtonTitle = Resource.String.forward,
                CanBackToPreviousStep = false,
                BuildBaseStepViewFunc =
                    () => { return new ExternalOnboardingBankAccountInfoSavedStepView(mActivity); }
            };
        }

        private ExternalOnboardingStepViewModel GetDocumentIntroductionStep()
        {
            // The document introduction opens the document section at index 25 with a single
            // forward title and back disabled, the same setup as the bank introduction apart from
            // the title.
            return new ExternalOnboardingStepViewModel
            {
                Id = ExternalOnboadingStepId.DOCUMENT_INTRODUCTION,
                RightButtonTitle = Resource.String.forward,
                CanBackToPreviousStep = false,
                BuildBaseStepViewFunc = () => { return new ExternalOnboardingDocumentIntroductionStepView(mActivity); }
            };
        }

        private ExternalOnboardingStepViewModel GetDocumentTypeStep()
        {
            // DocumentType (index 26) is the only step in the document section with a back title.
            // None of the three selfie steps has one.
            return new ExternalOnboardingStepViewModel
            {
                Id = ExternalOnboadingStepId.DOCUMENT_TYPE,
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
            // Document and DocumentSelfie are the only steps that set ShouldHideBottomButtons or
            // IgnoreInteractionBlockDialog.
            return new ExternalOnboardingStepViewModel
            {
                Id = ExternalOnboadingStepId.DOCUMENT,
                RightButtonTitle = Resource.String.forward,
                ShouldHideBottomButtons = true,
                IgnoreInteractionBlockDialog = true,
                ShouldHideCloseButton = true,
                BuildBaseStepViewFunc = () => { return new ExternalOnboardingDocumentStepView(mActivity); }
            };
        }

        private ExternalOnboardingStepViewModel GetDocumentSavedStep()
        {
            // DocumentSaved (index 28) ends the document section with the layout-only view built
            // from view_external_onboarding_document_saved.
            return new ExternalOnboardingStepViewModel
            {
                Id = ExternalOnboadingStepId.DOCUMENT_SAVED,
                RightButtonTitle = Resource.String.forward,
                CanBackToPreviousStep = false,
                BuildBaseStepViewFunc =
                    () => { return GetDefaultStepView(Resource.Layout.view_external_onboarding_document_saved); }
            };
        }

        private ExternalOnboardingStepViewModel GetDocumentSelfieIntroductionStep()
        {
            // The selfie introduction starts the last section at index 29 and, like the other
            // introductions, turns off going back.
            return new ExternalOnboardingStepViewModel
            {
                Id = ExternalOnboadingStepId.DOCUMENT_SELFIE_INTRODUCTION,
                RightButtonTitle = Resource.String.forward,
                CanBackToPreviousStep = false,
                BuildBaseStepViewFunc =
                    () => { return new ExternalOnboardingDocumentSelfieIntroductionStepView(mActivity); }
            };
        }

        private ExternalOnboardingStepViewModel GetDocumentSelfieStep()
        {
            // This step uses the same flag set as GetDocumentStep; only the Id and the view class
            // differ.
            return new ExternalOnboardingStepViewModel
            {
                Id = ExternalOnboadingStepId.DOCUMENT_SELFIE,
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
            // This is the fourth caller of GetDefaultStepView, here with the
            // view_external_onboarding_selfie_saved layout, at index 31.
            return new ExternalOnboardingStepViewModel
            {
                Id = ExternalOnboadingStepId.DOCUMENT_SELFIE_SAVED,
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
            // End is the last entry, at index 32. It is the only step whose right title is a
            // string literal rather than a Resource.String id.
            return new ExternalOnboardingStepViewModel
            {
                Id = ExternalOnboadingStepId.END,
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
            // Each call builds a new base view bound to the host activity and passes the layout id
            // to the constructor without checking it.
            return new BaseExternalOnboardingStepView(mActivity, layoutResource);
        }
    }
}
