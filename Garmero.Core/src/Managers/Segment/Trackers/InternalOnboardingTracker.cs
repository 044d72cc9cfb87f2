/*
 * Sends internal onboarding events through TrackAction under one category. The constants below are
 * the action names, and documentation, general analysis and step clicks also attach properties.
 */
using Segment.Model;

namespace Garmero.Core.Managers.Segment.Trackers
{
    public class InternalOnboardingTracker
    {

        /// <summary>
        /// These public constants are the action values that get sent, so changing one changes what
        /// analytics receives for that step.
        /// </summary>
        public const string ACTIVATION = "ativacao";
        public const string COMMERCIAL = "comercial";
        public const string BANK = "bank";
        public const string PAYMENT = "cobranca";
        public const string DOCUMENTATION = "documentacao";
        public const string GENERAL_ANALYSIS = "geral";

        public static void Activation() => Track(ACTIVATION);
        public static void CommercialInfo() => Track(COMMERCIAL);
        public static void Payment() => Track(PAYMENT);
        public static void BankAccountInfo() => Track(BANK);
        /// <summary>
        /// Reads the bank account status and whether any documentation was sent from the register
        /// status model, so the model must not be null.
        /// </summary>
        public static void Documentation(RegisterStatusModel registerStatusModel)
        {
            Dict properties = new Dict();
            properties.Add("bankAccountStatus", registerStatusModel.BankAccountInfoStatus);
            properties.Add("hasSentAnyDocumentation", registerStatusModel.HasSentAnyDocumentation);
            Track(DOCUMENTATION, properties);
        }

        public static void GeneralAnalysis(string status) => Track(GENERAL_ANALYSIS, new Dict() 
        {
            { "status", status }
        });

        /// <summary>
        /// Step clicks use their own fixed action and carry the step name as a property.
        /// </summary>
        public static void StepClick(string stepName) => Track("clicou", new Dict() 
        {
            { "passo", stepName }
        });

        private static void Track(string action, Dict properties = null) => SegmentManager.TrackAction("InternalOnboarding", action, properties);

    }
}
