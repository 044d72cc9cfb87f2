/*
 * Step host with two calls: request to proceed, and report that authentication succeeded.
 */
namespace Garmero.Droid.Views.Authentication.Reauthentication.FingerprintActivation.Interfaces
{
    public interface IFingerprintActivationStepHost
    {
        void OnProceedRequested();
        void OnAuthenticationSucceeded();
    }
}
