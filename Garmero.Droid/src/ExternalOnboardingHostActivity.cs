/*
 * Hosts the external onboarding flow. On create it fetches the customer's onboarding data,
 * reopening an error dialog until a fetch succeeds, and only then initializes the step manager
 * view. The back key goes to the step manager first. If the step manager does not handle it, a
 * second press within five seconds minimizes the app, unless minimizing has been disabled for a
 * while. Each resume marks onboarding as showable, shows a fake splash screen and passes the
 * resume on to the step manager.
 */
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Garmero.Core;
using Garmero.Droid.Utils;
using Garmero.Core.Managers;
using AndroidX.AppCompat.App;

namespace Garmero.Droid
{
    [Activity(Theme = "@style/MyTheme.MaterialComponents.NoWindowTranslucentStatus",
        WindowSoftInputMode = SoftInput.AdjustPan)]
    public class ExternalOnboardingHostActivity : BaseCompatActivity
    {
        #region Private Variables

        /// <summary>
        /// Bound in OnCreate, but its Initialize only runs after the async fetch, so resume and
        /// back calls can reach it before it has built its views.
        /// </summary>
        private ExternalOnboardingStepManagerView mStepManager;

        protected override int LayoutResource => Resource.Layout.external_onboarding_step_manager_view_host;

        /// <summary>
        /// Armed by a first unhandled back press and cleared after 5000 ms. A second press while it
        /// is set minimizes the app.
        /// </summary>
        private bool mCanMinimize;
        /// <summary>
        /// While set, unhandled back presses do nothing. DisableOnBackPressMinimizeFor sets it and
        /// clears it again after a delay.
        /// </summary>
        private bool mOnBackPressMinimizeDisabled;

        #endregion

        #region Constants

        public const string FROM_EXTERNAL_ONBOARDING_PARAM = "fromExternalOnboarding";

        #endregion

        #region Events

        protected override void OnResume()
        {
            base.OnResume();

            AppSharedSettings.CanShowExternalOnboarding = true;

            // The step manager dismisses this splash once its first step has been shown.
            ShowFakeSplashScreen();

            // On the first resume after OnCreate, Initialize may not have run yet. The step
            // manager's OnResume does nothing until a first step has loaded, so this call is
            // harmless then.
            mStepManager?.OnResume();
        }

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            MobileAlertManager.TrackAction(nameof(ExternalOnboardingHostActivity), nameof(OnCreate));

            mStepManager = FindViewById<ExternalOnboardingStepManagerView>(Resource.Id.external_onboarding_step_manager);

            // The fetch must finish before Initialize, because Initialize reads the shared
            // onboarding data and the current step id that the fetch fills in.
            RunOnUiThread(async () =>
            {
                await FetchNewExternalOnboardingData();

                mStepManager.Initialize();
            });
        }

        public override void OnBackPressed()
        {
            // A true result means the step manager handled the back press, for example by moving
            // to the previous step, so the press stops here.
            if (mStepManager.OnBackPressed()) return;

            if (mOnBackPressMinimizeDisabled) return;

            if (mCanMinimize)
            {
                MinimizeApp();
                mCanMinimize = false;

                return;
            }

            mCanMinimize = true;
            // This gives a 5 s window for the second press. For example, press at t=0 shows the
            // toast, press at t=3 s minimizes, and a press at t=6 s only shows the toast again.
            ActionUtils.RunAfter(() => mCanMinimize = false, 5000);

            CustomToast.Create("Pressione novamente para minimizar o aplicativo");
        }

        public bool IsFromLoginActivity() => IntentUtils.GetBooleanExtra(Intent, "fromLoginActivityParam");

        /// <summary>
        /// For example, DisableOnBackPressMinimizeFor(2000) swallows unhandled back presses for 2
        /// s. A second call made while the first is running can be cut short when the earlier timer
        /// clears the flag.
        /// </summary>
        public void DisableOnBackPressMinimizeFor(int millis)
        {
            mOnBackPressMinimizeDisabled = true;

            ActionUtils.RunAfter(() => mOnBackPressMinimizeDisabled = false, millis);
        }

        #endregion

        /// <summary>
        /// Resolves only through a successful fetch. On failure, the retry dialog's callback calls
        /// this method again, so the returned task waits through any number of retries.
        /// </summary>
        private async Task<bool> FetchNewExternalOnboardingData()
        {
            var fetched = await FetchCustomerInfo();
            if (fetched) return true;

            return await TryFetchAgainDialog();
        }

        /// <summary>
        /// Returns false only when the customer-info response cannot be read as onboarding data. A
        /// user who is not logged in gets a reset instead of a request.
        /// </summary>
        private async Task<bool> FetchCustomerInfo()
        {
            if (!SharedCurrentUser.Logged)
            {
                SharedExternalOnboarding.ResetExternalOnboardingData();

                return true;
            }

            var response = await ApiExternalOnboardingActions.GetCustomerInfo();

            if (!response.GetResponse<ExternalOnboardingCustomerData>(out var data)) return false;

            SharedExternalOnboarding.Data = new ExternalOnboardingDataModel(data);

            // The current step id is worked out from the data just stored, so it has to come after
            // the assignment above.
            SharedExternalOnboarding.CurrentStep = ExternalOnboardingStepManagerHelper.GetCurrentStepId();

            ExternalOnboardingService.PreparePersonTypeSteps();

            return true;
        }

        private async Task<bool> TryFetchAgainDialog()
        {
            // Bridges the dialog's callback to an awaitable task. The task completes with the
            // result of the retry that the dialog triggers.
            var tcs = new SafeTaskCompletionSource<bool>();

            ExternalOnboardingErrorDialog.Start(this, async () => { tcs.SetResult(await FetchNewExternalOnboardingData()); });

            return await tcs.Task;
        }

        public static void Start(Activity activity, Bundle bundle = null)
        {
            var intent = new Intent(activity, typeof(ExternalOnboardingHostActivity));

            // Extras are copied only when a bundle is given, for example the
            // "fromLoginActivityParam" flag that IsFromLoginActivity reads.
            if (ObjectUtils.IsNotNull(bundle)) intent.PutExtras(bundle);

            activity.StartActivity(intent);
        }
    }
}
