/*
 * Runs a critical-action authorization and then shows a success or failure snackbar on the
 * activity that subclasses supply. Authorize first tries TokenAppService silently. If that fails
 * on a locked or secure device, it reports failure at once. Otherwise it opens
 * CriticalActionSingleAuthorizationHostActivity and waits until that activity's authorized or
 * cancelled callback completes the result. IsAuthorized is kept per instance so a later call skips
 * the silent attempt once authorization has succeeded.
 */
using System;
using System.Threading.Tasks;
using Garmero.Core;
using Garmero.Core.Models.CriticalAction.Authorization;
using Garmero.Droid.Components.SnackBar;
using Garmero.Droid.Views.AccountConfiguration.CriticalAction.Authorization.Activities;
using Garmero.Droid.Views.AccountConfiguration.CriticalAction.SingleAuthorization.Activities;

namespace Garmero.Droid.Views.AccountConfiguration.CriticalAction.SingleAuthorization.Managers
{
    public abstract class BaseCriticalActionSingleAuthorizationManager
    {
        protected readonly CriticalActionType Type;
        protected readonly BaseCompatActivity Activity;

        /// <summary>
        /// Passed to TokenAppService.TryAuthorizeOperation so it can report progress messages to
        /// the caller.
        /// </summary>
        readonly Action<string> mSetMessageFunc;
        protected bool IsAuthorized;

        /// <summary>
        /// When set, replaces the failure snackbar's retry action. When null, retry opens
        /// CriticalActionActivity instead.
        /// </summary>
        public Action OnSnackbarAuthorizeClick;

        protected abstract Task<BaseCompatActivity> GetNextActivity();

        protected abstract string GetSuccessMessage();

        protected abstract string GetFailedMessage();

        protected BaseCriticalActionSingleAuthorizationManager(BaseCompatActivity activity, CriticalActionType type, Action<string> setMessageFunc)
        {
            Type = type;
            Activity = activity;
            mSetMessageFunc = setMessageFunc;
        }

        public async Task<bool> Authorize(CriticalActionModel criticalActionModel)
        {
            // A previous success on this instance counts as authorized without asking
            // TokenAppService again.
            var authorized = IsAuthorized;

            if (authorized == false)
            {
                authorized = await TokenAppService.TryAuthorizeOperation(criticalActionModel, mSetMessageFunc);
            }

            if (authorized)
            {
                await OnAuthorizationSuccessful();

                return true;
            }

            // A locked device or a secure device ends in failure here, with no host activity
            // opened for manual authorization.
            if (SharedAuthorizationDevice.Locked || TokenAppService.IsSecureDevice())
            {
                await OnAuthorizationFailed();

                return false;
            }

            return await TryAuthorizeSingle(criticalActionModel);
        }

        async Task<bool> TryAuthorizeSingle(CriticalActionModel criticalActionModel)
        {
            var safeTaskCompletionSource = new SafeTaskCompletionSource<bool>();

            // The callbacks are attached only after Start returns the host instance. Whichever
            // callback runs first completes the awaited task.
            var hostActivity = await CriticalActionSingleAuthorizationHostActivity.Start(Activity, criticalActionModel);

            hostActivity.OnRequestAuthorized = async () =>
            {
                await OnAuthorizationSuccessful();

                hostActivity.CloseActivityToRight();

                safeTaskCompletionSource.SetResult(true);
            };

            hostActivity.OnRequestCancelled = async () =>
            {
                await OnAuthorizationFailed();

                hostActivity.CloseActivityToRight();

                safeTaskCompletionSource.SetResult(false);
            };

            return await safeTaskCompletionSource.Task;
        }

        async Task OnAuthorizationSuccessful()
        {
            // Set before the snackbar so Authorize short-circuits on any later call.
            IsAuthorized = true;

            var activity = await GetNextActivity();

            GarmeroSnackbar.Build(activity)
                .WithText(GetSuccessMessage())
                .Show();
        }

        async Task OnAuthorizationFailed()
        {
            // Cleared so the next Authorize call goes through TokenAppService again.
            IsAuthorized = false;

            var nextActivity = await GetNextActivity();

            // The text is GetFailedMessage() followed by the waiting-for-authorization phrase and
            // the device type name. The retry action uses the same next activity.
            GarmeroSnackbar.Build(nextActivity)
                .WithText($"{GetFailedMessage()} está aguardando autorização via {AuthorizationDeviceService.DeviceTypeName}")
                .WithAction(Resource.String.main_try_again, () =>
                {
                    if (OnSnackbarAuthorizeClick != null)
                    {
                        OnSnackbarAuthorizeClick();
                        return;
                    }

                    CriticalActionActivity.Start(nextActivity);
                })
                .Show();
        }
    }
}
