/*
 * Shows the home-screen token app card. In the unlocked state it shows a code and a circular
 * progress bar driven by TokenAppLayoutUpdater, plus the number of critical actions awaiting
 * authorization. In the locked state it shows a button that starts the device unlock flow. Set
 * picks one of three outcomes: hide the whole view, show the locked layout, or show the unlocked
 * layout and start the updater. After a successful unlock, the callback updates the stored model's
 * device and raises OnTokenAppUnlocked.
 */
using System;
using Android.Content;
using Android.Util;
using Android.Views;
using Android.Widget;
using Garmero.Core;
using Garmero.Core.Managers;
using Garmero.Core.Models.CriticalAction.Authorization;
using Garmero.Droid.Utils.Views;
using Garmero.Droid.Views.AccountConfiguration.CriticalAction.DeviceUpdateRequest.Helpers;
using Garmero.Droid.Views.AccountConfiguration.CriticalAction.TokenApp.Helper;

namespace Garmero.Droid.Views.Home.Views
{
    public class TokenAppView : FrameLayout
    {
        /// <summary>
        /// Raised after the unlock flow succeeds. It is invoked without a null check, so it must be
        /// assigned before the unlock button can be tapped.
        /// </summary>
        public Action OnTokenAppUnlocked { get; set; }

        #region Private Fields

        private CircularProgressBar mCircularProgressBar;

        private TextView mCodeText;

        private TextView mCriticalActionsInfoText;

        private CriticalActionInfoModel mCriticalActionInfoModel;

        private TokenAppLayoutUpdater mTokenAppLayoutUpdater;

        private BaseFragment mFragment;

        private LinearLayout mUnlockedLayout;

        private LinearLayout mLockedLayout;

        private GarmeroCardView mGarmeroCardView;

        #endregion

        public TokenAppView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Init();
        }

        #region Private Methods

        public void Set(BaseFragment fragment, CriticalActionInfoModel criticalActionInfoModel)
        {
            // Usuários muito antigos não possuem token pois existe dependência de versão de dispositivo
            // Precisamos ocultar caso esse seja seu caso.
            if(!TokenAppService.IsSecureDevice() || criticalActionInfoModel is null)
            {
                ViewVisibilityUtils.SetVisible(this, false);
                return;
            }

            ViewVisibilityUtils.SetVisible(this, true);

            mCriticalActionInfoModel = criticalActionInfoModel;
            mFragment = fragment;

            // A locked authorization device gets the locked layout and never creates or starts the
            // updater.
            if (mCriticalActionInfoModel.AuthorizationDevice.Locked)
            {
                SetupForLockedDevice();
                return;
            }

            SetupForUnlockDevice();
        }

        private void Init()
        {
            LayoutInflater
                .FromContext(Context)
                .Inflate(Resource.Layout.home_token_app_view, this);

            mCircularProgressBar = FindViewById<CircularProgressBar>(Resource.Id.progress);
            mCodeText = FindViewById<TextView>(Resource.Id.code);
            mCriticalActionsInfoText = FindViewById<TextView>(Resource.Id.criticalActionsInfoText);
            mUnlockedLayout = FindViewById<LinearLayout>(Resource.Id.unlockedLayout);
            mLockedLayout = FindViewById<LinearLayout>(Resource.Id.lockedLayout);
            mGarmeroCardView = FindViewById<GarmeroCardView>(Resource.Id.tokenAppMenu);

            // The chevron opens the critical action tab, passing 1 as the second argument. It
            // reads mFragment when tapped, so it depends on an earlier Set.
            mGarmeroCardView.AddIconOption(Resource.Drawable.blue_chevron_right, () => mFragment.HostActivity.ChangeFragment(SideBarTabId.CRITICAL_ACTION, 1));
        }

        private void SetupForLockedDevice()
        {
            ViewVisibilityUtils.SetVisible(mLockedLayout, true);
            ViewVisibilityUtils.SetVisible(mUnlockedLayout, false);

            // The listener is attached again each time the locked state is set up. It reads
            // mFragment and the model when tapped, not when attached.
            ViewUtils.SetOnClickListener(FindViewById(Resource.Id.changeThisDeviceButton), () =>
            {
                DeviceUpdateRequestHelper.UnlockTokenApp(mFragment.Activity, () =>
                {
                    // Copies the device state saved in UserSharedSettings into the held model, so
                    // the model matches the stored device once the unlock completes.
                    mCriticalActionInfoModel.AuthorizationDevice = UserSharedSettings.AuthorizationDevice;
                    OnTokenAppUnlocked.Invoke();
                });
            });
        }

        private void SetupForUnlockDevice()
        {
            // If the progress bar was not found in the inflated layout, an alert carrying the
            // fragment's state is reported and the card is hidden instead of starting the updater.
            if (mCircularProgressBar == null)
            {
                MobileAlertManager.Alert($"{nameof(TokenAppView)}.{nameof(SetupForUnlockDevice)}", 
                    MobileAlertManager.ValidateParameters(mFragment, mFragment?.IsAdded));
                ViewVisibilityUtils.SetVisible(this, false);
                return;
            }

            ViewVisibilityUtils.SetVisible(mLockedLayout, false);
            ViewVisibilityUtils.SetVisible(mUnlockedLayout, true);

            // The updater is created once and reused, so it keeps the fragment and views from its
            // first creation even if a later Set passes another fragment. Begin is still called on
            // every setup.
            if (mTokenAppLayoutUpdater == null)
            {
                mTokenAppLayoutUpdater = new TokenAppLayoutUpdater(mFragment, mCircularProgressBar, mCodeText);
            }

            mTokenAppLayoutUpdater.Begin();

            // A count of zero or less hides the line, and exactly 1 uses the singular text. For
            // example, 3 gives "Você possui 3 autorizações pendentes."
            if (mCriticalActionInfoModel.PendingOrAwaitingAuthorizationActionsCount > 0)
            {
                if (mCriticalActionInfoModel.PendingOrAwaitingAuthorizationActionsCount == 1)
                {
                    mCriticalActionsInfoText.Text = $"Você possui {mCriticalActionInfoModel.PendingOrAwaitingAuthorizationActionsCount} autorização pendente.";
                }
                else
                {
                    mCriticalActionsInfoText.Text = $"Você possui {mCriticalActionInfoModel.PendingOrAwaitingAuthorizationActionsCount} autorizações pendentes.";
                }

                ViewVisibilityUtils.SetVisible(mCriticalActionsInfoText, true);
            }
            else
            {
                ViewVisibilityUtils.SetVisible(mCriticalActionsInfoText, false);
            }
        }
        #endregion
    }
}
