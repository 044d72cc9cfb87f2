/*
 * Sends fingerprint login events, each a fixed action text passed to SegmentManager.TrackAction
 * under the mobile_fingerprint category.
 */
using Segment.Model;

namespace Garmero.Core.Managers.Segment.Trackers
{
    public class FingerprintTracker
    {
        public static void AuthenticatedWithPassword() => Track("Autenticou com senha");

        public static void AuthenticatedWithFingerprint() => Track("Autenticou com digital");

        public static void ActivateFingerprintClick() => Track("Clicou em ativar digital");

        public static void AuthenticateWithFingerprintClick() => Track("Clicou em entrar com digital");

        public static void LogoutClick() => Track("Clicou em sair");

        public static void FingerprintActivated() => Track("Ativou digital");

        public static void FingerprintActivatedFromPasswordScreen() => Track("Ativou digital pela tela de senha");

        public static void FingerprintDeactivatedFromPasswordScreen() => Track("Desativou digital pela tela de senha");

        /// <summary>
        /// None of the public methods here supplies the optional properties argument, so every
        /// event in this class goes out with null properties.
        /// </summary>
        private static void Track(string action, Dict properties = null) => SegmentManager.TrackAction("mobile_fingerprint", action, properties);
    }
}
