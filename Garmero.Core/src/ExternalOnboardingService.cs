/*
 * Decides whether the external onboarding flow must open, and which identification documents it
 * asks for. It reads the shared onboarding data and user settings. PreparePersonTypeSteps saves,
 * for each onboarding step, the step that precedes it. This gives the flow a back-navigation chain
 * that depends on whether the person type is FISICA or not.
 */
using System.Linq;
using System.Threading.Tasks;
using Garmero.Core.Extensions;
using Garmero.Core.Managers;
using Garmero.Core.Models;

namespace Garmero.Core;

public class ExternalOnboardingService
{
    private static ExternalOnboardingDataModel Data
    {
        get => SharedExternalOnboarding.Data;
    }

    /// <summary>
    /// Returns a three-state result. It returns false when completion is already cached locally. It
    /// returns null when the API gives no answer, so the state is unknown. Otherwise it returns
    /// true while onboarding is still incomplete.
    /// </summary>
    public static async Task<bool?> ShouldOpenExternalOnboarding()
    {
        if (UserSharedSettings.IsExternalOnboardingCompleted)
        {
            return false;
        }

        var isCompletedResponse = await ApiExternalOnboardingActions.IsCompleted();
        if (isCompletedResponse is null)
        {
            return null;
        }

        // Caches the API answer. Once it is true, later calls return false without calling the
        // API.
        UserSharedSettings.IsExternalOnboardingCompleted = isCompletedResponse.Value;
        return !UserSharedSettings.IsExternalOnboardingCompleted;
    }

    public static bool ShouldRequestIdentificationSelfieDocument()
    {
        // When PendingDocuments is non-null it takes precedence over the flag, even when the list
        // is empty. An empty list yields false.
        if (ObjectUtils.IsNotNull(Data.PendingDocuments))
        {
            return Data.PendingDocuments.Any(item => item.IsSelfieDocument);
        }
        else
        {
            return Data.ShouldRequestIdentificationSelfieDocument;
        }
    }

    public static bool ShouldRequestIdentificationDocument()
    {
        return Data.ShouldRequestIdentificationDocument;
    }

    /// <summary>
    /// Does nothing until a person type is chosen. Any value other than FISICA takes the JURIDICA
    /// path. The shared POSTAL_CODE and ADDRESS links are saved after the type-specific ones.
    /// </summary>
    public static void PreparePersonTypeSteps()
    {
        if (!Data.PersonType.HasValue)
        {
            return;
        }

        if (Data.PersonType == PersonTypeEnum.FISICA)
        {
            PrepareForFisica();
        }
        else
        {
            PrepareForJuridica();
        }

        // Common
        AppSharedSettings.SaveExternalOnboardingPreviousStep(currentStepId: ExternalOnboadingStepId.POSTAL_CODE, previousStepId: ExternalOnboadingStepId.DATA_CONFIRMATION);
        AppSharedSettings.SaveExternalOnboardingPreviousStep(currentStepId: ExternalOnboadingStepId.ADDRESS, previousStepId: ExternalOnboadingStepId.POSTAL_CODE);
    }

    /// <summary>
    /// Resulting back chain for FISICA: PERSON_TYPE, CPF, BIRTH_DATE, DATA_CONFIRMATION,
    /// POSTAL_CODE, ADDRESS, BUSINESS_ACTIVITY_TYPE. Both BUSINESS_ACTIVITY and MOBILE_PHONE go
    /// back to BUSINESS_ACTIVITY_TYPE.
    /// </summary>
    private static void PrepareForFisica()
    {
        AppSharedSettings.SaveExternalOnboardingPreviousStep(currentStepId: ExternalOnboadingStepId.CPF, previousStepId: ExternalOnboadingStepId.PERSON_TYPE);
        AppSharedSettings.SaveExternalOnboardingPreviousStep(currentStepId: ExternalOnboadingStepId.BIRTH_DATE, previousStepId: ExternalOnboadingStepId.CPF);
        AppSharedSettings.SaveExternalOnboardingPreviousStep(currentStepId: ExternalOnboadingStepId.DATA_CONFIRMATION, previousStepId: ExternalOnboadingStepId.BIRTH_DATE);
        AppSharedSettings.SaveExternalOnboardingPreviousStep(currentStepId: ExternalOnboadingStepId.BUSINESS_ACTIVITY_TYPE, previousStepId: ExternalOnboadingStepId.ADDRESS);
        AppSharedSettings.SaveExternalOnboardingPreviousStep(currentStepId: ExternalOnboadingStepId.BUSINESS_ACTIVITY, previousStepId: ExternalOnboadingStepId.BUSINESS_ACTIVITY_TYPE);
        AppSharedSettings.SaveExternalOnboardingPreviousStep(currentStepId: ExternalOnboadingStepId.MOBILE_PHONE, previousStepId: ExternalOnboadingStepId.BUSINESS_ACTIVITY_TYPE);
    }

    /// <summary>
    /// For JURIDICA, CNPJ replaces CPF and BIRTH_DATE. MOBILE_PHONE goes straight back to ADDRESS,
    /// with no business-activity steps.
    /// </summary>
    private static void PrepareForJuridica()
    {
        AppSharedSettings.SaveExternalOnboardingPreviousStep(currentStepId: ExternalOnboadingStepId.CNPJ, previousStepId: ExternalOnboadingStepId.PERSON_TYPE);
        AppSharedSettings.SaveExternalOnboardingPreviousStep(currentStepId: ExternalOnboadingStepId.DATA_CONFIRMATION, previousStepId: ExternalOnboadingStepId.CNPJ);
        AppSharedSettings.SaveExternalOnboardingPreviousStep(currentStepId: ExternalOnboadingStepId.MOBILE_PHONE, previousStepId: ExternalOnboadingStepId.ADDRESS);
    }
}
