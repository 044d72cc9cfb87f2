/*
 * Activity that walks the user through authorizing one critical action, one step fragment at a
 * time. OnCreate reads the CriticalActionModel from the intent and builds the step adapter. Back
 * and home presses go to the current step. The static Start method launches the activity and waits
 * until it is open, then returns it, so the caller can set the authorized and cancelled callbacks
 * that the steps invoke.
 */
using System;
using System.Threading.Tasks;
using Android.App;
using Android.OS;
using Garmero.Core;
using Garmero.Core.Managers;
using Garmero.Core.Models.CriticalAction.Authorization;
using Garmero.Droid.Views.AccountConfiguration.CriticalAction.SingleAuthorization.Adapters;
using Garmero.Droid.Views.AccountConfiguration.CriticalAction.SingleAuthorization.Interfaces;

namespace Garmero.Droid.Views.AccountConfiguration.CriticalAction.SingleAuthorization.Activities
{
    [Activity]
    public class CriticalActionSingleAuthorizationHostActivity : BaseCompatActivity, ICriticalActionSingleAuthorizationStepHost
    {
        private CriticalActionSingleAuthorizationHostAdapter mAdapter;
        protected override int LayoutResource => Resource.Layout.activity_critical_action_single_authorization_host;
        public CriticalActionModel CriticalAction { get; set; }
        /// <summary>
        /// Set by the caller on the instance that Start returns. The steps call them through the
        /// step-host interface.
        /// </summary>
        public Action OnRequestAuthorized { get; set; }
        public Action OnRequestCancelled { get; set; }

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            this.OpenFromTheLeft();
            SetToolbarTitle("Autorizar evento");

            CriticalAction = IntentUtils.GetModel<CriticalActionModel>(Intent);
            mAdapter = new CriticalActionSingleAuthorizationHostAdapter(this, CriticalAction);
        }

        public void OnProceedRequested()
        {
            mAdapter.SetNextFragment();
        }

        public override void OnBackPressed()
        {
            // Before OnCreate has built the adapter, a back press reports an alert with the
            // model's parameters and closes the activity.
            if (mAdapter == null)
            {
                MobileAlertManager.Alert("CriticalActionSingleAuthorizationHostActivity.OnBackPressed", MobileAlertManager.ValidateParameters(CriticalAction));
                this.CloseActivity();
                return;
            }

            // The current step decides how to handle back. Its return value is ignored.
            mAdapter.OnBackPressed();
        }

        public override void OnHomeButtonClick()
        {
            OnBackPressed();
        }

        public static async Task<CriticalActionSingleAuthorizationHostActivity> Start(Activity activity, CriticalActionModel criticalActionModel)
        {
            ActivityUtils.StartActivityForResult(activity, typeof(CriticalActionSingleAuthorizationHostActivity), BundleUtils.CreateModel(criticalActionModel));
            // Waits for GetOpenedActivity to change its value, then returns the opened instance,
            // or null when none is found.
            await ValueWatcher.WaitValueChange(GetOpenedActivity<CriticalActionSingleAuthorizationHostActivity>);
            return TryGetOpenedActivity<CriticalActionSingleAuthorizationHostActivity>(out CriticalActionSingleAuthorizationHostActivity criticalActionSingleAuthorizationHostActivity) ? criticalActionSingleAuthorizationHostActivity : null;
        }
    }
}
