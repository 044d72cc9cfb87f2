/*
 * Routes the onboarding flow from the shared state in SharedExternalOnboarding. GetCurrentStepId
 * checks the saved Data field by field to pick a resume point. GetNextStepId maps the current step
 * to its successor, calling a private NextStepFrom helper wherever the choice depends on data or
 * on ExternalOnboardingService. The forward path runs from login, welcome, email and password
 * through person type. It then goes through either the CPF, birth-date and name steps or the CNPJ
 * and company steps, then confirmation, address, the optional business-activity steps, phone, bank
 * account and the document and selfie steps, and finally END.
 */
using Garmero.Core;
using Garmero.Core.Managers;

namespace Garmero.Droid
{
    /// <summary>
    /// Step routing over the steps ExternalOnboardingStepsBuilder builds. GetCurrentStepId finds
    /// the first incomplete step from the saved data, for resuming; GetNextStepId gives the step
    /// after the current one.
    /// </summary>
    public class ExternalOnboardingStepManagerHelper
    {
        /// <summary>
        /// Checks run in flow order and return the first gap, so reordering them changes where a
        /// resumed session lands. Intro, confirmation and validation steps are never returned here.
        /// </summary>
        public static ExternalOnboadingStepId GetCurrentStepId()
        {
            // Address and BankAccountInfo are dereferenced below without null checks, so the
            // shared data must carry both objects.
            ExternalOnboardingDataModel data = SharedExternalOnboarding.Data;

            if ( data.PersonType.IsNull() )
                return ExternalOnboadingStepId.PERSON_TYPE;

            // Any non-null type other than FISICA takes the company branch, matching
            // NextStepFromPersonType.
            if ( data.PersonType == PersonTypeEnum.FISICA )
            {
                if ( data.Cpf.IsNullOrEmpty() )
                    return ExternalOnboadingStepId.CPF;

                // Both missing fields resume at BIRTH_DATE. For example, with a CPF and birth date
                // but no name, resuming lands on BIRTH_DATE, and NextStepFromBirthDate then sends
                // the user to NAME when there is no revenue-service result.
                bool nameOrBirthDayAreMissing = data.BirthDate.IsNullOrEmpty() || data.Name.IsNullOrEmpty();
                if ( nameOrBirthDayAreMissing )
                    return ExternalOnboadingStepId.BIRTH_DATE;
            }
            else
            {
                // A company needs both the tax number and the company name; the CNPJ step leads
                // to the company step when the name is not found.
                if ( data.Cnpj.IsNullOrEmpty() || data.Company.IsNullOrEmpty() )
                    return ExternalOnboadingStepId.CNPJ;
            }

            // With no postal code, resuming opens the postal-code step, whose lookup fills the address.
            if ( data.Address.PostalCode.IsNullOrEmpty() )
                return ExternalOnboadingStepId.POSTAL_CODE;

            // A postal code with other address fields still missing resumes at ADDRESS.
            if ( data.IsAddressCompleted() == false )
                return ExternalOnboadingStepId.ADDRESS;

            // Both conditions are needed: when ShouldRequestBusinessActivity is false, a missing
            // activity is not treated as a gap.
            if ( data.BusinessActivity.IsNull() && data.ShouldRequestBusinessActivity )
                return ExternalOnboadingStepId.BUSINESS_ACTIVITY_TYPE;

            // Only the phone number itself is checked; whether it was validated or skipped is not.
            if ( data.MobilePhone.IsNullOrEmpty() )
                return ExternalOnboadingStepId.MOBILE_PHONE;

            // A null account id means no bank account has been saved yet, so resuming starts at
            // the bank introduction.
            if ( data.BankAccountInfo.BankAccountInfoId.IsNull() )
                return ExternalOnboadingStepId.BANK_ACCOUNT_INFO_INTRODUCTION;

            if ( ExternalOnboardingService.ShouldRequestIdentificationDocument() )
                return ExternalOnboadingStepId.DOCUMENT_INTRODUCTION;

            if ( ExternalOnboardingService.ShouldRequestIdentificationSelfieDocument() )
                return ExternalOnboadingStepId.DOCUMENT_SELFIE_INTRODUCTION;

            return ExternalOnboadingStepId.END;
        }

        /// <summary>
        /// Unlisted steps, END included, give NONE. Each call is logged with the current step.
        /// </summary>
        public static ExternalOnboadingStepId GetNextStepId()
        {
            // The current step is read once, and every comparison below uses that snapshot.
            ExternalOnboadingStepId current = SharedExternalOnboarding.CurrentStep.Value;

            // Logged before routing, so unmatched steps that return NONE are logged too.
            MobileAlertManager.TrackAction( "ExternalOnboardingManagerView", $"GetNextStepId - {current}" );

            // Fixed chain from login to person type, with no data checks.
            if ( current == ExternalOnboadingStepId.LOGIN_REGISTER )
                return ExternalOnboadingStepId.WELCOME;

            if ( current == ExternalOnboadingStepId.WELCOME )
                return ExternalOnboadingStepId.EMAIL;

            if ( current == ExternalOnboadingStepId.EMAIL )
                return ExternalOnboadingStepId.PASSWORD;

            if ( current == ExternalOnboadingStepId.PASSWORD )
                return ExternalOnboadingStepId.PERSON_TYPE;

            if ( current == ExternalOnboadingStepId.PERSON_TYPE )
                return NextStepFromPersonType();

            // Individuals are always sent from the tax-number step to the birth date, even when
            // it is already filled.
            if ( current == ExternalOnboadingStepId.CPF )
                return ExternalOnboadingStepId.BIRTH_DATE;

            if ( current == ExternalOnboadingStepId.CNPJ )
                return NextStepFromCnpj();

            if ( current == ExternalOnboadingStepId.BIRTH_DATE )
                return NextStepFromBirthDate();

            // The name and company steps both end at confirmation, where the two person types
            // rejoin the same path.
            if ( current == ExternalOnboadingStepId.NAME )
                return ExternalOnboadingStepId.DATA_CONFIRMATION;

            if ( current == ExternalOnboadingStepId.COMPANY )
                return ExternalOnboadingStepId.DATA_CONFIRMATION;

            if ( current == ExternalOnboadingStepId.DATA_CONFIRMATION )
                return ExternalOnboadingStepId.POSTAL_CODE;

            // Postal code always leads to the address step, even when the lookup filled the whole
            // address.
            if ( current == ExternalOnboadingStepId.POSTAL_CODE )
                return ExternalOnboadingStepId.ADDRESS;

            if ( current == ExternalOnboadingStepId.ADDRESS )
                return NextStepFromAddress();

            // The business-activity type step always precedes the activity step itself.
            if ( current == ExternalOnboadingStepId.BUSINESS_ACTIVITY_TYPE )
                return ExternalOnboadingStepId.BUSINESS_ACTIVITY;

            if ( current == ExternalOnboadingStepId.BUSINESS_ACTIVITY )
                return NextStepFromBusinessActivity();

            if ( current == ExternalOnboadingStepId.MOBILE_PHONE )
                return ExternalOnboadingStepId.MOBILE_PHONE_VALIDATION;

            // Validation branches on PhoneValidationSkipped; both outcomes continue to the bank
            // introduction.
            if ( current == ExternalOnboadingStepId.MOBILE_PHONE_VALIDATION )
                return NextStepFromMobilePhoneValidation();

            if ( current == ExternalOnboadingStepId.MOBILE_PHONE_VALIDATION_SKIPPED )
                return NextStepFromMobilePhoneValidationSkipped();

            if ( current == ExternalOnboadingStepId.MOBILE_PHONE_VALIDATION_SUCCESS )
                return NextStepFromMobilePhoneValidationSuccess();

            // Fixed five-step bank chain from the introduction to the saved step.
            if ( current == ExternalOnboadingStepId.BANK_ACCOUNT_INFO_INTRODUCTION )
                return ExternalOnboadingStepId.BANK_ACCOUNT_INFO_THIRD_PARTY;

            if ( current == ExternalOnboadingStepId.BANK_ACCOUNT_INFO_THIRD_PARTY )
                return ExternalOnboadingStepId.BANK_ACCOUNT_INFO_SELECT_BANK;

            if ( current == ExternalOnboadingStepId.BANK_ACCOUNT_INFO_SELECT_BANK )
                return ExternalOnboadingStepId.BANK_ACCOUNT_INFO_TYPE;

            if ( current == ExternalOnboadingStepId.BANK_ACCOUNT_INFO_TYPE )
                return ExternalOnboadingStepId.BANK_ACCOUNT_INFO_DATA;

            if ( current == ExternalOnboadingStepId.BANK_ACCOUNT_INFO_DATA )
                return ExternalOnboadingStepId.BANK_ACCOUNT_INFO_SAVED;

            if ( current == ExternalOnboadingStepId.BANK_ACCOUNT_INFO_SAVED )
                return NextStepFromBankAccountInfoSaved();

            // Fixed document chain: introduction, type, capture, saved.
            if ( current == ExternalOnboadingStepId.DOCUMENT_INTRODUCTION )
                return ExternalOnboadingStepId.DOCUMENT_TYPE;

            if ( current == ExternalOnboadingStepId.DOCUMENT_TYPE )
                return ExternalOnboadingStepId.DOCUMENT;

            if ( current == ExternalOnboadingStepId.DOCUMENT )
                return ExternalOnboadingStepId.DOCUMENT_SAVED;

            if ( current == ExternalOnboadingStepId.DOCUMENT_SAVED )
                return NextStepFromDocumentSaved();

            if ( current == ExternalOnboadingStepId.DOCUMENT_SELFIE_INTRODUCTION )
                return ExternalOnboadingStepId.DOCUMENT_SELFIE;

            if ( current == ExternalOnboadingStepId.DOCUMENT_SELFIE )
                return ExternalOnboadingStepId.DOCUMENT_SELFIE_SAVED;

            // The selfie is the last step, so saving it always ends the flow.
            if ( current == ExternalOnboadingStepId.DOCUMENT_SELFIE_SAVED )
                return ExternalOnboadingStepId.END;

            return ExternalOnboadingStepId.NONE;
        }

        private static ExternalOnboadingStepId NextStepFromPersonType()
        {
            // Any type other than FISICA goes to CNPJ, including types that GetCurrentStepId also
            // treats as companies.
            if ( SharedExternalOnboarding.Data.PersonType == PersonTypeEnum.FISICA )
                return ExternalOnboadingStepId.CPF;

            return ExternalOnboadingStepId.CNPJ;
        }

        private static ExternalOnboadingStepId NextStepFromCnpj()
        {
            // A single name from the revenue service is taken as is; zero, several or no lookup at
            // all shows the company step.
            if ( SharedExternalOnboarding.Data.RevenueService?.CompanyNames?.Count == 1 )
                return ExternalOnboadingStepId.DATA_CONFIRMATION;

            return ExternalOnboadingStepId.COMPANY;
        }

        private static ExternalOnboadingStepId NextStepFromBirthDate()
        {
            // Any revenue-service result brings the name; no result asks for it.
            if ( SharedExternalOnboarding.Data.RevenueService.IsNotNull() )
                return ExternalOnboadingStepId.DATA_CONFIRMATION;

            return ExternalOnboadingStepId.NAME;
        }

        private static ExternalOnboadingStepId NextStepFromAddress()
        {
            // This flag is set from the commercial-info response in
            // BaseExternalOnboardingStepView.SaveCommercialInfo.
            if ( SharedExternalOnboarding.Data.ShouldRequestBusinessActivity )
                return ExternalOnboadingStepId.BUSINESS_ACTIVITY_TYPE;

            return ExternalOnboadingStepId.MOBILE_PHONE;
        }

        private static ExternalOnboadingStepId NextStepFromBusinessActivity()
        {
            // A whitespace-only phone counts as missing here, while GetCurrentStepId checks only
            // for null or empty.
            if ( SharedExternalOnboarding.Data.MobilePhone.IsNullOrWhiteSpace() )
                return ExternalOnboadingStepId.MOBILE_PHONE;

            // With a phone already on file, this jumps to the first remaining gap, for example
            // BANK_ACCOUNT_INFO_INTRODUCTION, skipping the phone steps.
            return GetCurrentStepId();
        }

        private static ExternalOnboadingStepId NextStepFromMobilePhoneValidation()
        {
            // PhoneValidationSkipped selects which result screen follows validation.
            if ( SharedExternalOnboarding.Data.PhoneValidationSkipped )
                return ExternalOnboadingStepId.MOBILE_PHONE_VALIDATION_SKIPPED;

            return ExternalOnboadingStepId.MOBILE_PHONE_VALIDATION_SUCCESS;
        }


        private static ExternalOnboadingStepId NextStepFromMobilePhoneValidationSkipped()
        {
            // Skipping validation continues exactly like a successful validation.
            return NextStepFromMobilePhoneValidationSuccess();
        }

        private static ExternalOnboadingStepId NextStepFromMobilePhoneValidationSuccess()
        {
            return ExternalOnboadingStepId.BANK_ACCOUNT_INFO_INTRODUCTION;
        }

        private static ExternalOnboadingStepId NextStepFromDocumentSaved()
        {
            // The same service check as the selfie check in GetCurrentStepId, so resuming and
            // moving forward agree.
            if ( ExternalOnboardingService.ShouldRequestIdentificationSelfieDocument() )
                return ExternalOnboadingStepId.DOCUMENT_SELFIE_INTRODUCTION;

            return ExternalOnboadingStepId.END;
        }

        private static ExternalOnboadingStepId NextStepFromBankAccountInfoSaved()
        {
            // Without a required identification document, the flow ends here and the selfie check
            // is not made.
            if ( ExternalOnboardingService.ShouldRequestIdentificationDocument() )
                return ExternalOnboadingStepId.DOCUMENT_INTRODUCTION;

            return ExternalOnboadingStepId.END;
        }
    }
}
