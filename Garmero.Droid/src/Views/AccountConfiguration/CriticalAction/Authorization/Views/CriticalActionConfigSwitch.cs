/*
 * Switch that saves one critical-action configuration flag on the server whenever the user toggles
 * it. Set must run first, since it stores the owning fragment and config name that the save step
 * reads. Programmatic state changes go through SetChecked, which detaches the change handler so
 * they never trigger a save. A successful save that turns the flag off also starts authorization
 * of the matching critical action; a failed save flips the switch back.
 */
using AndroidX.AppCompat.Widget;
using Android.Content;
using Android.Util;
using Android.Widget;
using Garmero.Core;
using Garmero.Core.Models.CriticalAction.Configurations;
using Garmero.Droid.Components.SnackBar;
using Garmero.Droid.Views.AccountConfiguration.CriticalAction.Authorization.Fragments;
using Garmero.Droid.Views.AccountConfiguration.CriticalAction.Authorization.Managers;
using Garmero.Droid.Views.AccountConfiguration.CriticalAction.Configuration.Fragments;

namespace Garmero.Droid.Views.AccountConfiguration.CriticalAction.Authorization.Views
{
    public class CriticalActionConfigSwitch : SwitchCompat
    {
        public CriticalActionConfigSwitch(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Init();
        }

        private string mConfig;
        private TokenConfigurationFragment mTokenConfigurationFragment;

        /// <summary>
        /// The switch is only enabled when an authorization device exists and is not locked, so a
        /// toggle cannot be made without one.
        /// </summary>
        public void Set(TokenConfigurationFragment tokenConfigurationFragment, string configName, bool enabled)
        {
            mTokenConfigurationFragment = tokenConfigurationFragment;
            mConfig = configName;
            SetChecked(enabled);
            Enabled = SharedAuthorizationDevice.HasAuthorizationDevice && !SharedAuthorizationDevice.Locked;
        }

        private void Init()
        {
            CheckedChange += OnCheckChange;
        }

        private void OnCheckChange(object sender, CompoundButton.CheckedChangeEventArgs e)
        {
            SetConfigEnabled(e.IsChecked);
        }

        /// <summary>
        /// The handler is removed while Checked is assigned and then re-added; otherwise restoring
        /// or reverting the state would post the change again.
        /// </summary>
        private void SetChecked(bool @checked)
        {
            CheckedChange -= OnCheckChange;
            Checked = @checked;
            CheckedChange += OnCheckChange;
        }

        protected override void OnAttachedToWindow()
        {
            base.OnAttachedToWindow();
            TextViewUtils.SetStyle(this, Resource.Style.Body2_TextSecondaryColor);
        }

        /// <summary>
        /// The loading view's SetMessage is handed to the manager, so authorization steps can
        /// update the same loading text.
        /// </summary>
        private void SetConfigEnabled(bool enabled)
        {
            GarmeroMainThread.InvokeOnMainThread(async () =>
            {
                var fullScreenCrossLoading = FullScreenCrossLoading.Create(Context, "Salvando alterações");

                var response = await ApiCriticalActionConfigActions.Post(mConfig, enabled);

                if (response.GetResponse(out CriticalActionConfigModel model))
                {
                    if (!enabled)
                    {
                        // Finds the action whose type matches the one derived from the config
                        // name; if CriticalActions is null, criticalAction is null.
                        var criticalAction = model.CriticalActions?.Data.Find(c => c.TypeEnum == CriticalActionConfigService.GetTypeFromConfig(mConfig));

                        var manager = new ConfigCriticalActionSingleAuthorizationManager(mTokenConfigurationFragment.BaseActivity, fullScreenCrossLoading.SetMessage)
                        {
                            OnSnackbarAuthorizeClick = () =>
                            {
                                // Tapping authorize in the manager's snackbar switches the
                                // fragment to the critical-action tab.
                                mTokenConfigurationFragment.SetTab<CriticalActionFragment>();
                            }
                        };

                        await manager.Authorize(criticalAction);
                    }
                    else
                    {
                        GarmeroSnackbar.Build(mTokenConfigurationFragment.Activity).WithText(Resource.String.critical_action_change_success_message).Show(true);
                    }
                }
                else
                {
                    // On failure the switch returns to the opposite of its current state, undoing
                    // the user's toggle without a new request.
                    SetChecked(!Checked);
                    GarmeroSnackbar.Show(mTokenConfigurationFragment.Activity, response);
                }

                fullScreenCrossLoading.Dismiss();
            });
        }
    }
}
