/*
 * Chooses at most one dialog to show when a fragment opens. It tests candidates in a fixed
 * priority order and stops at the first that applies: a bank slip file opened from an intent, the
 * mandatory acquisition-channel question, a net promoter score survey, the rating reminder, then
 * the anticipation and Pix promotions. IsDisplaying is set true before the candidates are checked
 * and reset to false only when none applies. Any exception is reported with context instead of
 * propagating.
 */
using System;
using Android.Content;
using AndroidX.Fragment.App;
using Garmero.Core;
using Garmero.Core.Managers;
using Garmero.Core.Managers.Segment;
using Garmero.Core.Managers.Segment.Trackers;
using Garmero.Droid.Components.SnackBar;
using Garmero.Droid.Utils;
using Garmero.Droid.Views.Pix;
using Segment;

namespace Garmero.Droid.Managers
{
    public class InitialDialogManager
    {
        #region VARIABLES

        private readonly BaseFragment mFragment;
        private NetPromoterScoreView mNetPromoterScoreView;
        /// <summary>
        /// Reads true once Show has opened a dialog. The three early returns in Show leave it at
        /// whatever value it had before.
        /// </summary>
        public bool IsDisplaying;

        #endregion VARIABLES

        public InitialDialogManager(BaseFragment fragment)
        {
            mFragment = fragment;
        }

        public void Show(NetPromoterScoreModel netPromoterScoreModel, bool isCustomerAcquisitionChannelAnswerMandatory)
        {
            try
            {
                if (!mFragment.IsAdded)
                    return;

                if (DeviceIdentifierManager.IsNecessaryRequestReadPhoneStatePermission())
                    return;

                if (mFragment is DashboardFragment && AbTestService.HasHomeBVariant())
                    return;

                // Set before the candidates, so it already reads true when any branch below
                // returns after opening its dialog. If an exception escapes after this point, it
                // stays true.
                IsDisplaying = true;

                if (CanOpenBankSlipInfo())
                {
                    OpenBankSlipInfo();
                    return;
                }

                if (isCustomerAcquisitionChannelAnswerMandatory)
                {
                    AcquisitionChannelDialog.Show(mFragment.Activity, true);
                    return;
                }

                if (netPromoterScoreModel != null)
                {
                    mNetPromoterScoreView = new NetPromoterScoreView(mFragment.Activity, netPromoterScoreModel);
                    mNetPromoterScoreView.Show();
                    return;
                }

                if (CanDisplayRatingReminder())
                {
                    DisplayRatingReminder();
                    return;
                }

                if (ProductPromotionService.CanDisplayAnticipationPromotionDialog(SharedUserConfig.AnticipationPromotionInfo))
                {
                    // The promotion's callback switches the host activity to the anticipation tab.
                    AnticipationPromotionDialog.Show(mFragment.Activity, () =>
                    {
                        mFragment.HostActivity.ChangeFragment(SideBarTabId.ANTICIPATION, -1);
                    });

                    return;
                }

                if (ProductPromotionService.CanDisplayPixPromotionDialog())
                {
                    PixPromotionDialog.Show(mFragment.Activity);
                    return;
                }

                IsDisplaying = false;
            }
            catch (Exception ex)
            {
                // Reports the failure together with the survey model and the fragment context.
                var parameters = MobileAlertManager.ValidateParameters(netPromoterScoreModel, mFragment, mFragment?.Activity);
                MobileAlertManager.Alert(ex, "InitialDialogManager.RetrieveDialogs()", parameters);
            }
        }

        private void DisplayRatingReminder()
        {
            try
            {
                RateDialog.Show(mFragment.Activity);

                // The review event is tracked only after the dialog call returns, so a failure
                // while showing the dialog sends no event. Errors stop in this catch and never
                // reach Show's handler.
                SegmentManager.Track(AnalyticsEvents.SendReview,
                    SegmentManager.CreateProp(AnalyticsParameters.email, SharedCurrentUser.Email));
            }
            catch (Exception ex)
            {
                MobileAlertManager.Alert(ex, "InitialDialogManager.RatingReminder()");
            }
        }

        private bool CanDisplayRatingReminder()
        {
            // The first call stamps the key with the current time, so the seven-day check below
            // has a start point. The reminder also needs the app not yet rated and a confirmed
            // transfer.
            if (!UserSharedSettings.HasExecutePeriod("appAlreadyRated"))
                UserSharedSettings.SetExecuteDateToNow("appAlreadyRated");

            var canDisplayRatingReminder = UserSharedSettings.CanExecuteAfterPeriod("appAlreadyRated", TimeSpan.FromDays(7));
            var userCanRate = !UserSharedSettings.AppAlreadyRated;
            return canDisplayRatingReminder && userCanRate && SharedUserConfig.HasConfirmedTransfer;
        }

        private bool CanOpenBankSlipInfo()
        {
            var permissionActivity = BaseCompatActivity.GetOpenedActivity<PermissionActivity>();
            // True only when the activity was launched with ActionView and a data URI, such as a
            // file opened with this app.
            var openedByIntent = mFragment?.Activity?.Intent?.Data != null
                && mFragment.Activity.Intent.Action == Intent.ActionView;
            var paymentIsEnabled = SharedUserConfig.BillPaymentEnabled;

            ///Não carrega o boleto se está solicitando permissão para manipular arquivos.
            return openedByIntent && paymentIsEnabled && !ObjectUtils.IsNotNull(permissionActivity);
        }

        private void OpenBankSlipInfo()
        {
            PermissionActivity.Create(
                action: ActionPermission.UPLOAD_BOLETO,
                requestedPermission: AppPermission.WRITE_EXTERNAL_STORAGE,
                onPermissionGranted: async hasPermission =>
                {
                    var path = mFragment.Activity.Intent.Data.Path;
                    // Clearing the action makes CanOpenBankSlipInfo fail on later Show calls, so
                    // the same intent does not open the slip again.
                    mFragment.Activity.Intent.SetAction(null);

                    // A blank path shows an error snackbar instead of starting the scanner.
                    if (StringUtils.IsNullOrWhiteSpace(path))
                        GarmeroSnackbar.Build(mFragment).WithText(Resource.String.sample_bill_error_message).Show();
                    else
                        await BillScannerActivity.Start(path);
                });
        }
    }
}
