using Garmero.Core;
using Garmero.Core.Managers;

namespace Garmero.Droid
{
    /// <summary>
    /// Step routing. GetCurrentStepId finds the first incomplete step from the saved data, for
    /// resuming; GetNextStepId gives the step after the current one.
    /// </summary>
    public class ExternalOnboardingStepManagerHelper
    {
        /// <summary>
        /// Checks run in flow order and return the first gap, so reordering them changes where a
        /// resumed session lands. Intro, separator and validation steps are never returned here.
        /// </summary>
        public static ExternalOnboadingStepId GetCurrentStepId()
        {
            ExternalOnboardingDataModel data = SharedExternalOnboarding.Data;

            if ( data.PersonType.IsNull() )
                return ExternalOnboadingStepId.PERSON_TYPE;

            if ( data.PersonType == PersonTypeEnum.FISICA )
            {
                if ( data.Cpf.IsNullOrEmpty() )
                    return ExternalOnboadingStepId.TAX_ID;

                bool nameOrBirthDayAreMissing = data.BirthDate.IsNullOrEmpty() || data.Name.IsNullOrEmpty();
                if ( nameOrBirthDayAreMissing )
                    return ExternalOnboadingStepId.MORE_INFORMATION_PERSON;
            }
            else
            {
                // A company needs both the tax number and the company name, and both are collected
                // on one step.
                if ( data.Cnpj.IsNullOrEmpty() || data.Company.IsNullOrEmpty() )
                    return ExternalOnboadingStepId.MORE_INFORMATION_COMPANY;
            }

            // With no postal code, resuming opens the house-number step, not the postal-code step.
            if ( data.Address.PostalCode.IsNullOrEmpty() )
                return ExternalOnboadingStepId.ADDRESS_HOUSE_NUMBER;

            if ( data.IsAddressCompleted() == false )
                return ExternalOnboadingStepId.ADDRESS_COMPLEMENT;

            // Asked only when the commercial-info response said it is required; otherwise a
            // missing activity is no gap.
            if ( data.BusinessActivity.IsNull() && data.ShouldRequestBusinessActivity )
                return ExternalOnboadingStepId.BUSINESS_ACTIVITY_INFO;

            if ( data.MobilePhone.IsNullOrEmpty() )
                return ExternalOnboadingStepId.MOBILE_PHONE;

            if ( data.BankAccountInfo.BankAccountInfoId.IsNull() )
                return ExternalOnboadingStepId.BANK_ACCOUNT_INFO;

            if ( ExternalOnboardingService.ShouldRequestIdentificationDocument() )
                return ExternalOnboadingStepId.DOCUMENT;

            if ( ExternalOnboardingService.ShouldRequestIdentificationSelfieDocument() )
                return ExternalOnboadingStepId.SELFIE_DOCUMENT;

            return ExternalOnboadingStepId.REVIEW;
        }

        /// <summary>
        /// Unlisted steps, REVIEW included, give NONE. Each call is logged with the current step.
        /// </summary>
        public static ExternalOnboadingStepId GetNextStepId()
        {
            ExternalOnboadingStepId current = SharedExternalOnboarding.CurrentStep.Value;

            MobileAlertManager.TrackAction( "ExternalOnboardingManagerView", $"GetNextStepId - {current}" );

            if ( current == ExternalOnboadingStepId.WELCOME )
                return ExternalOnboadingStepId.SEPARATOR_1;

            if ( current == ExternalOnboadingStepId.SEPARATOR_1 )
                return ExternalOnboadingStepId.BANKS_INFO;

            if ( current == ExternalOnboadingStepId.PERSON_TYPE )
                return NextStepFromPersonType();

            // Individuals are always sent from the tax-number step to name and birth date, even
            // when those are already filled.
            if ( current == ExternalOnboadingStepId.TAX_ID )
                return ExternalOnboadingStepId.MORE_INFORMATION_PERSON;

            if ( current == ExternalOnboadingStepId.MORE_INFORMATION_COMPANY )
                return NextStepFromCnpj();

            if ( current == ExternalOnboadingStepId.MORE_INFORMATION_PERSON )
                return NextStepFromBirthDate();

            if ( current == ExternalOnboadingStepId.HAS_APPLIED_FOR_LOAN )
                return ExternalOnboadingStepId.ADDRESS_POSTAL_CODE;

            if ( current == ExternalOnboadingStepId.MORE_INFORMATION_COMPANY_WITH_SUGGESTION )
                return ExternalOnboadingStepId.ADDRESS_POSTAL_CODE;

            if ( current == ExternalOnboadingStepId.BANKS_INFO )
                return ExternalOnboadingStepId.SEPARATOR_2;

            if ( current == ExternalOnboadingStepId.SEPARATOR_2 )
                return ExternalOnboadingStepId.PERSON_TYPE;

            if ( current == ExternalOnboadingStepId.ADDRESS_POSTAL_CODE )
                return ExternalOnboadingStepId.ADDRESS_HOUSE_NUMBER;

            if ( current == ExternalOnboadingStepId.ADDRESS_HOUSE_NUMBER )
                return ExternalOnboadingStepId.ADDRESS_COMPLEMENT;

            if ( current == ExternalOnboadingStepId.ADDRESS_COMPLEMENT )
                return NextStepFromAddress();

            if ( current == ExternalOnboadingStepId.BUSINESS_ACTIVITY_INFO )
                return ExternalOnboadingStepId.BUSINESS_ACTIVITY;

            if ( current == ExternalOnboadingStepId.BUSINESS_ACTIVITY )
                return NextStepFromBusinessActivity();

            if ( current == ExternalOnboadingStepId.MOBILE_PHONE )
                return ExternalOnboadingStepId.MOBILE_PHONE_VALIDATION;

            if ( current == ExternalOnboadingStepId.MOBILE_PHONE_VALIDATION )
                return NextStepFromMobilePhoneValidation();

            if ( current == ExternalOnboadingStepId.MOBILE_PHONE_VALIDATION_SKIPPED )
                return NextStepFromMobilePhoneValidationSkipped();

            if ( current == ExternalOnboadingStepId.MOBILE_PHONE_VALIDATION_SUCCESS )
                return NextStepFromMobilePhoneValidationSuccess();

            if ( current == ExternalOnboadingStepId.BANK_ACCOUNT_INFO )
                return ExternalOnboadingStepId.SEPARATOR_1_FINANCIAL_DATA;

            if ( current == ExternalOnboadingStepId.SEPARATOR_1_FINANCIAL_DATA )
                return ExternalOnboadingStepId.BANKS_INFO_FINANCIAL_DATA;

            if ( current == ExternalOnboadingStepId.BANKS_INFO_FINANCIAL_DATA )
                return ExternalOnboadingStepId.SEPARATOR_2_FINANCIAL_DATA;

            if ( current == ExternalOnboadingStepId.SEPARATOR_2_FINANCIAL_DATA )
                return ExternalOnboadingStepId.FINANCIAL_DATA_INFO;

            if ( current == ExternalOnboadingStepId.FINANCIAL_DATA_INFO )
                return ExternalOnboadingStepId.BANK_ACCOUNT;

            if ( current == ExternalOnboadingStepId.BANK_ACCOUNT )
                return NextStepFromBankAccountInfoSaved();

            if ( current == ExternalOnboadingStepId.DOCUMENT )
                return ExternalOnboadingStepId.DOCUMENT_FRONT;

            if ( current == ExternalOnboadingStepId.DOCUMENT_FRONT )
                return ExternalOnboadingStepId.DOCUMENT_BACK;

            if ( current == ExternalOnboadingStepId.DOCUMENT_BACK )
                return ExternalOnboadingStepId.DOCUMENT_PENDING;

            if ( current == ExternalOnboadingStepId.DOCUMENT_PENDING )
                return NextStepFromDocumentSaved();

            if ( current == ExternalOnboadingStepId.SELFIE_DOCUMENT )
                return ExternalOnboadingStepId.SELFIE_DOCUMENT_FRONT;

            if ( current == ExternalOnboadingStepId.SELFIE_DOCUMENT_FRONT )
                return ExternalOnboadingStepId.SELFIE_DOCUMENT_PENDING;

            if ( current == ExternalOnboadingStepId.SELFIE_DOCUMENT_PENDING )
                return ExternalOnboadingStepId.REVIEW;

            return ExternalOnboadingStepId.NONE;
        }

        private static ExternalOnboadingStepId NextStepFromPersonType()
        {
            if ( SharedExternalOnboarding.Data.PersonType == PersonTypeEnum.FISICA )
                return ExternalOnboadingStepId.TAX_ID;

            return ExternalOnboadingStepId.MORE_INFORMATION_COMPANY;
        }

        private static ExternalOnboadingStepId NextStepFromCnpj()
        {
            // A single name from the revenue service is taken as is; zero, several or no lookup at
            // all shows the suggestion step.
            if ( SharedExternalOnboarding.Data.RevenueService?.CompanyNames?.Count == 1 )
                return ExternalOnboadingStepId.ADDRESS_POSTAL_CODE;

            return ExternalOnboadingStepId.MORE_INFORMATION_COMPANY_WITH_SUGGESTION;
        }

        private static ExternalOnboadingStepId NextStepFromBirthDate()
        {
            // Any revenue-service result skips the loan question; no result asks it.
            if ( SharedExternalOnboarding.Data.RevenueService.IsNotNull() )
                return ExternalOnboadingStepId.ADDRESS_POSTAL_CODE;

            return ExternalOnboadingStepId.HAS_APPLIED_FOR_LOAN;
        }

        private static ExternalOnboadingStepId NextStepFromAddress()
        {
            if ( SharedExternalOnboarding.Data.ShouldRequestBusinessActivity )
                return ExternalOnboadingStepId.BUSINESS_ACTIVITY_INFO;

            return ExternalOnboadingStepId.MOBILE_PHONE;
        }

        private static ExternalOnboadingStepId NextStepFromBusinessActivity()
        {
            // Checks whitespace, unlike GetCurrentStepId, which checks only null or empty; a
            // whitespace-only number is asked again here but counted as present on resume.
            if ( SharedExternalOnboarding.Data.MobilePhone.IsNullOrWhiteSpace() )
                return ExternalOnboadingStepId.MOBILE_PHONE;

            // With a phone already on file, this jumps to the first remaining gap, for example
            // BANK_ACCOUNT_INFO, skipping the phone steps.
            return GetCurrentStepId();
        }

        private static ExternalOnboadingStepId NextStepFromMobilePhoneValidation()
        {
            if ( SharedExternalOnboarding.Data.PhoneValidationSkipped )
                return ExternalOnboadingStepId.MOBILE_PHONE_VALIDATION_SKIPPED;

            return ExternalOnboadingStepId.MOBILE_PHONE_VALIDATION_SUCCESS;
        }


        /// <summary>
        /// A skipped validation continues exactly as a successful one does.
        /// </summary>
        private static ExternalOnboadingStepId NextStepFromMobilePhoneValidationSkipped()
        {
            return NextStepFromMobilePhoneValidationSuccess();
        }

        private static ExternalOnboadingStepId NextStepFromMobilePhoneValidationSuccess()
        {
            return ExternalOnboadingStepId.BANK_ACCOUNT_INFO;
        }

        private static ExternalOnboadingStepId NextStepFromDocumentSaved()
        {
            if ( ExternalOnboardingService.ShouldRequestIdentificationSelfieDocument() )
                return ExternalOnboadingStepId.SELFIE_DOCUMENT;

            return ExternalOnboadingStepId.REVIEW;
        }

        private static ExternalOnboadingStepId NextStepFromBankAccountInfoSaved()
        {
            if ( ExternalOnboardingService.ShouldRequestIdentificationDocument() )
                return ExternalOnboadingStepId.DOCUMENT;

            return ExternalOnboadingStepId.REVIEW;
        }
    }
}
