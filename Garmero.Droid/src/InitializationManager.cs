/*
 * Decides which screen follows the current initialization step and launches it from the given
 * activity. On the splash step, logged-out users go to external onboarding (when allowed) or
 * login. Logged-in users, and every other step, go through the navigation decision. That decision
 * may show external onboarding, then reauthentication (splash only), and otherwise the main
 * navigation screen. An onboarding check that fails to answer is retried through an error dialog
 * until it yields a value.
 */
using System;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.OS;
using Garmero.Core;
using Garmero.Core.Managers;
using Garmero.Core.Managers.Segment;
using Garmero.Core.Services;
using Garmero.Core.Api.Actions;
using Garmero.Core.Models;
using Garmero.Droid.Views.Authentication.Reauthentication.Activities;

namespace Garmero.Droid
{
    public class InitializationManager
    {
        private readonly Activity mActivity;

        public InitializationManager(Activity activity)
        {
            mActivity = activity;
        }
        private async Task StartNextStep(InitializationStep currentStep, Bundle extras = null)
        {
            MobileAlertManager.TrackAction("InicializationTestAbManager", $"CurrentStep: {currentStep}");

            Intent intent = null;

            if (currentStep == InitializationStep.SPLASH_SCREEN)
            {
                MobileAlertManager.TrackAction("SplashActivity", SharedCurrentUser.Logged ? "Logged" : "Not Logged");

                if (SharedCurrentUser.Logged)
                {
                    // Segment's app-start hook runs only for logged-in users on the splash step,
                    // after the target intent is known.
                    intent = await GetNavigationIntent(currentStep);

                    SegmentManager.OnAppStart();
                }
                else if (AppSharedSettings.CanShowExternalOnboarding)
                    intent = GetIntent(typeof(ExternalOnboardingHostActivity));

                else
                    intent = GetIntent(typeof(Views.Authentication.Login.Activities.LoginActivity));
            }
            else
            {
                intent = await GetNavigationIntent(currentStep);
            }

            if (extras != null)
            {
                // Extras are copied onto whichever intent was chosen.
                intent.PutExtras(extras);
            }

            mActivity.StartActivityForResult(intent, 0);
        }

        private async Task<Intent> GetNavigationIntent(InitializationStep initializationStep)
        {
            if (await ShouldOpenExternalOnboarding())
            {
                // Opening onboarding from here also clears the introduction flag.
                AppSharedSettings.CanShowExternalOnboardingIntruduction = false;

                return GetIntent(typeof(ExternalOnboardingHostActivity));
            }

            // Reauthentication is only considered on the splash step. Later steps skip straight to
            // navigation.
            if (initializationStep == InitializationStep.SPLASH_SCREEN && AccountSecurityService.ShouldRequestReauthentication())
            {
                return GetIntent(typeof(AuthenticationActivity));
            }

            return GetIntent(typeof(NavigationActivity));
        }

        private async Task<bool> ShouldOpenExternalOnboarding()
        {
            var result = await ExternalOnboardingService.ShouldOpenExternalOnboarding();

            // A null answer means the check did not decide. The user is then asked to retry rather
            // than given a default.
            if (result == null)
            {
                return await ShouldOpenExternalOnboardingTryAgainDialog();
            }

            return result.Value;
        }

        /// <summary>
        /// Suspends until the user retries from the error dialog. Each retry runs the full check
        /// again, so repeated failures reopen the dialog. If no retry ever happens, the returned
        /// task never completes.
        /// </summary>
        private async Task<bool> ShouldOpenExternalOnboardingTryAgainDialog()
        {
            var tryAgainCompletion = new SafeTaskCompletionSource<bool>();
            ExternalOnboardingErrorDialog.Start(mActivity, async () =>
            {
                bool result = await ShouldOpenExternalOnboarding();
                tryAgainCompletion.SetResult(result);
            });

            return await tryAgainCompletion.Task;
        }

        private Intent GetIntent(Type type)
        {
            MobileAlertManager.TrackAction("InicializationTestAbManager", $"GetIntent - {type.Name}");
            // Every next screen carries over the launching activity's intent action and data.
            return new Intent(mActivity.Intent.Action, mActivity.Intent.Data, mActivity, type);
        }

        /// <summary>
        /// Runs on the UI thread with a new manager per call. Callers do not await the launch.
        /// </summary>
        public static void StartNextStep(Activity activity, InitializationStep step, Bundle extras = null)
        {
            activity.RunOnUiThread(async () =>
            {
                await new InitializationManager(activity).StartNextStep(step, extras);
            });
        }
    }
}
