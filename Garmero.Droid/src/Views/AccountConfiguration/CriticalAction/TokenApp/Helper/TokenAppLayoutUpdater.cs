/*
 * Keeps a TOTP code and a circular countdown current for a fragment. Begin builds the Totp once,
 * registers lifecycle callbacks once, writes the code and the elapsed share of a 30-second window,
 * then starts a repeating code refresh and a self-restarting progress animation. The callbacks tie
 * this to the fragment: pause cancels the refresh task, which also stops the animation chain, and
 * resume calls Begin again. Destroy unregisters the callbacks.
 */
using System;
using Android.Animation;
using Android.Views;
using Android.Views.Animations;
using Android.Widget;
using AndroidX.Fragment.App;
using Garmero.Core;
using Garmero.Core.Managers;
using Garmero.Droid.Implementations;
using OtpNet;
using Exception = System.Exception;

namespace Garmero.Droid.Views.AccountConfiguration.CriticalAction.TokenApp.Helper
{
    public class TokenAppLayoutUpdater
    {
        readonly Fragment mFragment;
        readonly CircularProgressBar mCircularProgressBar;
        readonly TextView mCodeText;
        readonly FragmentManager mFragmentManager;

        CancellableTask mUpdateTokenTask;
        Totp mTotp;
        FragmentLifecycleCallbacksImpl mFragmentLifecycleCallbacksImpl;

        /// <summary>
        /// RemainingSeconds gives whole seconds, so this is always a multiple of 1000. For example,
        /// 12 seconds left gives 12000.
        /// </summary>
        int TotpRemainingMillisSeconds => mTotp.RemainingSeconds(DateTime.UtcNow) * 1000;

        public TokenAppLayoutUpdater(Fragment fragment, CircularProgressBar circularProgressBar, TextView codeText)
        {
            mFragment = fragment;
            mCodeText = codeText;
            mCircularProgressBar = circularProgressBar;
            mCircularProgressBar.SetColor(ColorUtils.PRIMARY);
            mCircularProgressBar.SetBackgroundColor(ColorUtils.BLACK_12);
            mFragmentManager = mFragment.Activity.SupportFragmentManager;
        }

        public void Begin()
        {
            if (mTotp == null)
            {
                mTotp = TokenAppService.BuildTotp();
            }

            RegisterLifecycleCallbackIfNecessary();

            mCodeText.Text = mTotp.ComputeTotp(DateTime.UtcNow);
            // Progress is the elapsed percentage of a 30-second window. With 12000 ms left, (30000
            // - 12000) * 100 / 30000 = 60.
            mCircularProgressBar.SetProgress(((30 * 1000) - TotpRemainingMillisSeconds) * 100 / (30 * 1000));

            // Cancelling first keeps a single refresh loop running when Begin is called again on
            // resume.
            mUpdateTokenTask?.Cancel();
            mUpdateTokenTask = CancellableTask.CreateLoop(UpdateCode, 750);

            UpdateProgressBar();
        }

        void UpdateProgressBar()
        {
            try
            {
                // The remaining time is read before posting, so the animation covers exactly what
                // is left of the current window.
                var remainingMillisSeconds = TotpRemainingMillisSeconds;

                GarmeroMainThread.InvokeOnMainThread(() =>
                {
                    // Animates from the current progress up to 100 in the remaining time. When it
                    // ends, progress resets to 0 and the next full window starts. The chain ends
                    // once the fragment is detached or the refresh task has been cancelled.
                    mCircularProgressBar.SetProgressWithAnimation(100, remainingMillisSeconds, new LinearInterpolator());

                    mCircularProgressBar.OnAnimationEnd = progress =>
                    {
                        if (mFragment.IsAdded == false)
                        {
                            return;
                        }

                        if (mUpdateTokenTask.Cancelled)
                        {
                            return;
                        }

                        mCircularProgressBar.SetProgress(0);
                        UpdateProgressBar();
                    };
                });
            }
            catch (Exception e)
            {
                // Failures are reported with the Totp, fragment, activity and progress bar so
                // missing references show in the alert.
                MobileAlertManager.Alert(e, $"{nameof(TokenAppLayoutUpdater)}.{nameof(UpdateProgressBar)}", MobileAlertManager.ValidateParameters(mTotp, mFragment, mFragment?.Activity, mCircularProgressBar));
            }
        }

        void UpdateCode()
        {
            // A detached fragment has no activity to post to. The loop keeps firing but does
            // nothing.
            if (mFragment.IsAdded == false)
            {
                return;
            }

            // The text view is changed on the UI thread, since the loop callback may run
            // elsewhere.
            mFragment.Activity.RunOnUiThread(() =>
            {
                mCodeText.Text = mTotp.ComputeTotp(DateTime.UtcNow);
            });
        }

        void RegisterLifecycleCallbackIfNecessary()
        {
            // Begin runs on every resume, so the callbacks are registered only the first time.
            if (mFragmentLifecycleCallbacksImpl != null)
            {
                return;
            }

            mFragmentLifecycleCallbacksImpl = new FragmentLifecycleCallbacksImpl
            {
                OnDestroyed = fragment =>
                {
                    if (fragment == mFragment)
                    {
                        mFragmentManager.UnregisterFragmentLifecycleCallbacks(mFragmentLifecycleCallbacksImpl);
                    }
                },
                OnPaused = fragment =>
                {
                    if (fragment != mFragment)
                    {
                        return;
                    }

                    mUpdateTokenTask?.Cancel();
                },
                OnResumed = fragment =>
                {
                    if (fragment != mFragment)
                    {
                        return;
                    }

                    Begin();
                }
            };

            // Non-recursive, so only fragments managed directly by the activity's support fragment
            // manager are reported.
            mFragmentManager.RegisterFragmentLifecycleCallbacks(mFragmentLifecycleCallbacksImpl, false);
        }
    }
}
