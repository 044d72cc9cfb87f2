/*
 * Sends onboarding events from the dashboard and onboarding screens through TrackAction under one
 * category, each with a fixed action text. The three click methods that take a status report only
 * when that status is PENDING. The save and send methods attach a result property that may be
 * null.
 */
using Segment.Model;

namespace Garmero.Core.Managers.Segment.Trackers
{
    public class OnboardingTracker
    {
        public static void DashboardLoaded() => Track("Abriu dashboard");
        public static void OnboardingClick() => Track("Clicou sino onboarding");
        public static void AlertClick() => Track("Clicou sino alerta");
        public static void RequestActivationCodeClick() => Track("Pediu codigo de ativacao");
        public static void ValidateActivationCodeClick() => Track("Validou codigo de ativacao");
        public static void AwnserQuestionsClick() => Track("Clicou responder perguntas auto ativacao");
        public static void FinishAwnserQuestionsClick() => Track("Respondeu perguntas auto ativacao");
        public static void BankAccountClick(StatusEnum status)
        {
            // Clicks are counted only while the item is PENDING, and any other status returns
            // without tracking. CommercialInfoClick and DocumentsClick below follow the same rule.
            if (status != StatusEnum.PENDING)
                return;

            Track("Clicou Dados Bancarios");
        }

        public static void CommercialInfoClick(StatusEnum status)
        {
            if (status != StatusEnum.PENDING)
                return;

            Track("Clicou Dados Comerciais");
        }

        public static void DocumentsClick(StatusEnum status)
        {
            if (status != StatusEnum.PENDING)
                return;

            Track("Clicou Documentos");
        }

        public static void ActivationOpen() => Track("Abriu tela de ativacao");
        public static void BankAccountOpen() => Track("Abriu contas bancarias");
        public static void CommercialInfoOpen() => Track("Abriu informacoes comerciais");
        public static void DocumentationOpen() => Track("Abriu documentos");

        /// <summary>
        /// The result key is always present. It is null when CommercialInfoSave or DocumentSent is
        /// called without a result, while BankAccountSave requires one.
        /// </summary>
        public static void CommercialInfoSave(string result = null) => Track("Salvou informacoes comerciais", new Dict() { { "result", result } });
        public static void BankAccountSave(string result) => Track("Salvou contas bancarias", new Dict() { { "result", result } });
        public static void DocumentSent(string result = null) => Track("Enviou documento", new Dict() { { "result", result } });

        private static void Track(string action, Dict properties = null) => SegmentManager.TrackAction("Mobile::Onboarding", action, properties);
    }
}
