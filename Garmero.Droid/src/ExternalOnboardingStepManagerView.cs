/*
 * Drives a sequence of onboarding step views inside one frame, using a shared current-step and
 * previous-step id. Initialize inflates the layout, wires the buttons and posts loading of the
 * first step until after layout. Moving forward awaits the step's Proceed and saves its data.
 * Moving back asks the step first and then switches to the stored previous id. Each switch adds
 * the new step's view, fades out the last one and animates the shared left and right buttons into
 * a single, horizontal or vertical arrangement. The host activity forwards back presses and resume
 * to this view.
 */
using System;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Util;
using Android.Views;
using Android.Widget;
using Garmero.Core;
using Garmero.Droid.Components;
using Garmero.Droid.Components.ImageViews;
using Garmero.Droid.Utils;
using Garmero.Droid.Utils.Views;
using Garmero.Droid.Views.Authentication.Login.Activities;
using AndroidX.RecyclerView.Widget;
using AndroidX.ViewPager2.Adapter;
using Java.Lang;
using Garmero.Core.Managers;
using Garmero.Core.Managers.Segment.Trackers;
using Java.Util.Concurrent;

namespace Garmero.Droid
{
    public partial class ExternalOnboardingStepManagerView : FrameLayout
    {
        #region Private Variables

        private CrossButton mLeftButton;
        private CrossButton mRightButton;
        private CustomImageView mCloseImageView;

        private RelativeLayout mButtonsLayout;
        private RelativeLayout mStepsLayout;

        private ExternalOnboardingStepButtonMode mButtonMode;
        private ExternalOnboardingStepsBuilder mExternalOnboardingStepsBuilder;

        /// <summary>
        /// Recomputed on each access from the shared current id. It is null before Initialize
        /// creates the builder, or when no built step has that id.
        /// </summary>
        private ExternalOnboardingStepViewModel CurrentStepViewModel => GetStep(SharedExternalOnboarding.CurrentStep);
        /// <summary>
        /// Id of the step shown before the current change. Its view is faded out when a different
        /// step is shown.
        /// </summary>
        private ExternalOnboadingStepId? mLastExternalOnboardingStepId;
        private BaseCompatActivity mActivity;

        /// <summary>
        /// Stays true until the first successful ChangeStep. That call fades in the buttons and
        /// dismisses the splash.
        /// </summary>
        private bool mIsFirstStepLoaded = true;

        #endregion

        public ExternalOnboardingStepManagerView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        #region Public Methods

        /// <summary>
        /// Returns true only when the step accepts the back press and a previous step was actually
        /// shown. Any exception is reported and returns false, so the host falls back to its
        /// minimize logic.
        /// </summary>
        public bool OnBackPressed()
        {
            try
            {
                // The left button is made unclickable for 3 s after a back press that found no
                // previous step. Back presses are ignored during that time.
                if (!mLeftButton.Clickable) return false;

                MobileAlertManager.TrackAction(nameof(ExternalOnboardingStepManagerView) + "." + nameof(OnBackPressed));

                var currentStepView = CurrentStepViewModel.BaseStepView;

                return currentStepView.OnBackPressed() && ToPreviousStep();
            }
            catch (System.Exception e)
            {
                MobileAlertManager.Alert(e, nameof(ExternalOnboardingStepManagerView) + "." + nameof(OnBackPressed), MobileAlertManager.ValidateParameters(mLeftButton,
                    CurrentStepViewModel, CurrentStepViewModel?.BaseStepView));
                return false;
            }
        }

        public void OnResume()
        {
            // A current id that no longer matches a built step after loading means the flow has to
            // restart. The introduction flag makes GetFirstStepId pick LOGIN_REGISTER when no
            // current id is stored.
            if (!mIsFirstStepLoaded && CurrentStepViewModel == null)
            {
                AppSharedSettings.CanShowExternalOnboardingIntruduction = true;

                LoadFirstStep();
            }
        }

        private void LoadFirstStep()
        {
            // Clears any step views still attached, so the first step ends up as the only child.
            mStepsLayout.RemoveAllViews();

            ChangeStep(GetFirstStep());
        }

        public void OnFirstStepLoaded()
        {
            MobileAlertManager.TrackAction(nameof(ExternalOnboardingStepManagerView) + "." + nameof(OnFirstStepLoaded));

            // Initialize sets the alpha to 0, so the buttons fade in only on the first load and
            // never run the animation twice.
            if (mButtonsLayout.Alpha == Convert.ToSingle(0))
                ViewAnimator.Create(mButtonsLayout).WithDuration(400).AnimateAlpha(0, 1);

            mActivity.DismissFakeSplashScreen();
        }

        #endregion

        #region Events

        public void Initialize()
        {
            MobileAlertManager.TrackAction(nameof(ExternalOnboardingStepManagerView) + "." + nameof(Initialize), "Iniciou");

            // Inflates with this view as the root, so the ids below are looked up inside the
            // inflated layout.
            var view = LayoutInflater.FromContext(Context).Inflate(Resource.Layout.external_onboarding_step_manager_view, this);

            mActivity = (BaseCompatActivity)Context;

            if (ObjectUtils.IsNull(SharedExternalOnboarding.Data))
            {
                MobileAlertManager.TrackAction(nameof(ExternalOnboardingStepManagerView) + "." + nameof(Initialize), "Data nula");

                // Gives the steps an empty model to read when no customer data was fetched, for
                // example for a user who is not logged in.
                SharedExternalOnboarding.Data = new ExternalOnboardingDataModel();
            }

            mButtonsLayout = view.FindViewById<RelativeLayout>(Resource.Id.external_onboarding_buttons_layout);
            mButtonsLayout.Alpha = 0;

            mStepsLayout = view.FindViewById<RelativeLayout>(Resource.Id.external_onboarding_steps_layout);

            mLeftButton = view.FindViewById<CrossButton>(Resource.Id.external_onboarding_left_correct_layout);
            mRightButton = view.FindViewById<CrossButton>(Resource.Id.external_onboarding_right_correct_layout);

            mExternalOnboardingStepsBuilder = new ExternalOnboardingStepsBuilder((ExternalOnboardingHostActivity)mActivity);

            // The right button routes through the step's OnProceedRequested, which SetCurrentStep
            // sets to validate the step before moving forward.
            mRightButton.SetOnClickListener(new SafeOnClickListener(() => { CurrentStepViewModel.BaseStepView.OnProceedRequested(); }));

            mLeftButton.SetOnClickListener(new SafeOnClickListener(() =>
            {
                MobileAlertManager.TrackAction(nameof(ExternalOnboardingStepManagerView) + "." + nameof(Initialize), "LeftButton Clicked");

                OnBackPressed();

                // A previous step that still exists after the back press means the move succeeded.
                // Only a back press with nowhere to go locks both buttons for 3000 ms.
                if (ObjectUtils.IsNotNull(SharedExternalOnboarding.PreviousStep)) return;

                mLeftButton.Clickable = false;
                mRightButton.Clickable = false;

                mLeftButton.EnableClickableAfter(3000);
                mRightButton.EnableClickableAfter(3000);
            }));

            mCloseImageView = FindViewById<CustomImageView>(Resource.Id.external_onboarding_close_button);
            mCloseImageView.SetOnClickListener(() => ExternalOnboardingCloseDialog.Start(Context, () =>
            {
                // With the login screen still open, this activity slides away and only user data
                // is cleared. Otherwise the app forces a logout. Either way the onboarding data is
                // reset afterwards.
                if (BaseCompatActivity.IsActivityOpened<LoginActivity>())
                {
                    mActivity.CloseActivityToDown();

                    GarmeroAndroid.ClearUserData();
                }
                else GarmeroAndroid.ForceLogout();

                SharedExternalOnboarding.ResetExternalOnboardingData();
            }));

            // Posting defers the first load until after the view has been laid out. The
            // button-mode methods then read real widths and heights instead of zero.
            Post(() =>
            {
                MobileAlertManager.TrackAction(nameof(ExternalOnboardingStepManagerView) + "." + nameof(Initialize), "Posted");

                LoadFirstStep();
            });

            mButtonsLayout.Post(() =>
            {
                // The width is set after layout because GetButtonWidth needs the measured layout
                // width.
                mLeftButton.SetWidthInPx(Convert.ToInt32(GetButtonWidth()));
                mRightButton.SetWidthInPx(Convert.ToInt32(GetButtonWidth()));
            });
        }

        private void ToNextStep()
        {
            // Runs on the main thread because it touches views and awaits the step's asynchronous
            // Proceed.
            GarmeroMainThread.InvokeOnMainThreadAsync(async () =>
            {
                Keyboard.Hide(null);

                MobileAlertManager.TrackAction(nameof(ExternalOnboardingStepManagerView) + "." + nameof(ToNextStep));

                if (!CurrentStepViewModel.IgnoreInteractionBlockDialog)
                    CurrentStepViewModel.BaseStepView.ShowInteractionBlockDialog();

                // The current id does not change until GetNextStep, so every CurrentStepViewModel
                // access here refers to the same step.
                var result = await CurrentStepViewModel.BaseStepView.Proceed();

                CurrentStepViewModel.BaseStepView.DismissInteractionBlockDialog();

                // On a failed Proceed, the step stays put and keeps its unsaved data. The block
                // dialog is already dismissed, so the user can try again.
                if (!result) return;

                CurrentStepViewModel.BaseStepView.SaveData();

                ChangeStep(GetNextStep());
            });
        }

        private bool ToPreviousStep()
        {
            if (!CurrentStepViewModel.CanBackToPreviousStep) return false;

            // Re-enables the next button before going back, because the previous step has already
            // been passed once.
            SetNextButtonEnabled(true);

            return ChangeStep(GetPreviousStep());
        }

        #endregion

        #region Private Methods

        private bool ChangeStep(ExternalOnboardingStepViewModel externalOnboardingStepViewModel)
        {
            // A null step returns false with no view changes. GetNextStep returns null for NONE
            // before it touches any shared id.
            if (ObjectUtils.IsNull(externalOnboardingStepViewModel)) return false;

            SetCurrentStep(externalOnboardingStepViewModel);

            HideLastStepSetButtonMode(externalOnboardingStepViewModel);

            if (mIsFirstStepLoaded)
            {
                mIsFirstStepLoaded = false;

                OnFirstStepLoaded();
            }

            return true;
        }

        private void SetCurrentStep(ExternalOnboardingStepViewModel externalOnboardingStepViewModel)
        {
            // The view arrives detached and at alpha 0 from GetStepView.
            mStepsLayout.AddView(GetStepView(externalOnboardingStepViewModel));

            // Hidden buttons fade their parent out first and become invisible only when the fade
            // ends. Showing makes them visible before fading in.
            if (externalOnboardingStepViewModel.ShouldHideBottomButtons)
                ViewAnimator.Create(mButtonsLayout.GetParentView()).WithDuration(200)
                            .WithEndAction(() => mButtonsLayout.SetVisible(false)).AnimateAlpha(0);
            else
            {
                mButtonsLayout.SetVisible();
                ViewAnimator.Create(mButtonsLayout.GetParentView()).WithDuration(200).AnimateAlpha(1);
            }

            mCloseImageView.SetVisible(!externalOnboardingStepViewModel.ShouldHideCloseButton);

            var baseStepView = externalOnboardingStepViewModel.BaseStepView;

            // These callbacks are reassigned on every switch so that they capture this step's view
            // and its validation.
            baseStepView.SetNextButtonVisibleEvent = SetNextButtonEnabled;
            baseStepView.SetNextButtonLoadingEvent = SetNextButtonLoadingEnabled;

            baseStepView.OnBackRequested = () => OnBackPressed();
            baseStepView.OnProceedRequested = () =>
            {
                if (baseStepView.IsAbleToProceed()) ToNextStep();
                else baseStepView.NotAbleToProceedWarning();
            };

            baseStepView.SelectStep();

            ExternalOnboardingTracker.Track(externalOnboardingStepViewModel.Id);

            // While the right button is not clickable, the listener consumes every touch so clicks
            // never fire, and a finger lift shows the step's warning instead.
            mRightButton.SetOnTouchListener(new OnTouchListenerImpl((touchedView, motionEvent) =>
            {
                if (!mRightButton.Clickable && motionEvent.Action == MotionEventActions.Up)
                    baseStepView.NotAbleToProceedWarning();

                return !mRightButton.Clickable;
            }));
        }

        private void SetButtonMode(ExternalOnboardingStepViewModel onboardingStepViewModel)
        {
            // Priority is single button, then vertical, then horizontal, so a step marked as both
            // single and vertical gets one button.
            if (onboardingStepViewModel.IsSingleButton) OnSingleButtonRequested(onboardingStepViewModel);
            else if (onboardingStepViewModel.VerticalButton) OnTwoVerticalButtonsRequested(onboardingStepViewModel);
            else OnTwoHorizontalButtonsRequested(onboardingStepViewModel);
        }

        private ExternalOnboardingStepViewModel GetNextStep()
        {
            var nextStepId = ExternalOnboardingStepManagerHelper.GetNextStepId();

            // NONE marks the end of the flow and leaves all ids unchanged.
            if (nextStepId == ExternalOnboadingStepId.NONE) return null;

            mLastExternalOnboardingStepId = SharedExternalOnboarding.CurrentStep;

            SharedExternalOnboarding.CurrentStep = nextStepId;
            // Only one step of history is kept. The step being left becomes the previous step.
            SharedExternalOnboarding.PreviousStep = mLastExternalOnboardingStepId;

            return GetStep(nextStepId);
        }

        private ExternalOnboardingStepViewModel GetPreviousStep()
        {
            if (!SharedExternalOnboarding.PreviousStep.HasValue)
            {
                // Without a previous step and without the introduction, the flow is abandoned:
                // data is reset and the activity closes. The result is still null, so ChangeStep
                // returns false.
                if (!AppSharedSettings.CanShowExternalOnboardingIntruduction)
                {
                    SharedExternalOnboarding.ResetExternalOnboardingData();
                    mActivity.CloseActivityToDown();
                }

                return null;
            }

            mLastExternalOnboardingStepId = SharedExternalOnboarding.CurrentStep;

            SharedExternalOnboarding.CurrentStep = SharedExternalOnboarding.PreviousStep;

            return GetStep(SharedExternalOnboarding.CurrentStep);
        }

        private ExternalOnboardingStepViewModel GetStep(ExternalOnboadingStepId? id)
        {
            // Matches on the nullable id. A null id matches only a step whose own id is null.
            return mExternalOnboardingStepsBuilder?.GetSteps()?.Find(step => step.Id == id);
        }

        private ExternalOnboardingStepViewModel GetFirstStep()
        {
            // A stored current step, for example one restored from fetched customer data, resumes
            // the flow there instead of at the start.
            if (SharedExternalOnboarding.CurrentStep.HasValue)
            {
                // Setting the last id equal to the first step keeps HideLastStepSetButtonMode from
                // fading out the view it is about to show.
                mLastExternalOnboardingStepId = SharedExternalOnboarding.CurrentStep;

                return GetStep(SharedExternalOnboarding.CurrentStep.Value);
            }

            var firstStepId = GetFirstStepId();

            mLastExternalOnboardingStepId = firstStepId;
            SharedExternalOnboarding.CurrentStep = firstStepId;

            return GetStep(firstStepId);
        }

        private ExternalOnboadingStepId GetFirstStepId()
        {
            if (AppSharedSettings.CanShowExternalOnboardingIntruduction) return ExternalOnboadingStepId.LOGIN_REGISTER;

            return ExternalOnboadingStepId.WELCOME;
        }

        private View GetStepView(ExternalOnboardingStepViewModel stepViewModel)
        {
            var itemView = stepViewModel.GetView();

            // Android refuses to add a view that already has a parent, and step views can be
            // reused when the user revisits a step.
            itemView.DetachFromParent();

            itemView.Alpha = 0;

            return itemView;
        }

        private void SetNextButtonEnabled(bool enabled)
        {
            mRightButton.Clickable = enabled;

            // A disabled next button stays visible at half opacity. Taps on it go to the touch
            // listener's warning.
            ViewAnimator.Create(mRightButton).AnimateAlpha(enabled ? 1 : .5f);
        }

        private void SetNextButtonLoadingEnabled(bool enabled)
        {
            // SetViewEnabled(true) disables both buttons. They lock as soon as loading starts and
            // unlock 500 ms after it ends.
            if (enabled) SetViewEnabled(enabled);
            else ActionUtils.RunAfter(() => SetViewEnabled(enabled), 500);

            mRightButton.SetLoadingVisibility(enabled);
        }

        #endregion

        #region Buttons

        private void HideLastStepSetButtonMode(ExternalOnboardingStepViewModel externalOnboardingStepViewModel)
        {
            // Returning to the same id, as on the first load, keeps its view instead of fading it
            // out.
            if (externalOnboardingStepViewModel.Id != mLastExternalOnboardingStepId) HideLastStepViewIfNecessary();

            SetButtonMode(externalOnboardingStepViewModel);
        }

        /// <summary>
        /// The previous step's view fades out and then leaves the layout, so only the new step
        /// stays; nothing happens when there is no previous step.
        /// </summary>
        private void HideLastStepViewIfNecessary()
        {
            var lastStepView = GetStep(mLastExternalOnboardingStepId)?.GetView();

            if (lastStepView == null) return;

            lastStepView.Enabled = false;
            ViewAnimator.Create(lastStepView).WithDuration(200)
                        .WithEndAction(() => lastStepView.DetachFromParent()).AnimateAlpha(0);
        }

        /// <summary>
        /// Half the layout width minus an 8 dp gap. For example, with a width of 1000 px and 8 dp =
        /// 16 px, the result is (1000 − 16) / 2 = 492 px per button.
        /// </summary>
        private float GetButtonWidth()
        {
            var spaceBetween = PixelConvert.DpToPx(8);

            return (mButtonsLayout.Width - spaceBetween) / 2f;
        }

        #region Two Horizontal

        private void OnTwoHorizontalButtonsRequested(ExternalOnboardingStepViewModel stepModel)
        {
            // Content ends above one button row plus the container's bottom padding, so the
            // buttons never cover it.
            stepModel.BaseStepView.SetContentViewMarginBottomInPx(mLeftButton.Height + mButtonsLayout.GetParentView().PaddingBottom);

            mLeftButton.SetText(stepModel.LeftButtonTitle);
            mRightButton.SetText(stepModel.RightButtonTitle);

            // Titles change on every step, but the layout animation only runs when the mode
            // changes.
            if (mButtonMode == ExternalOnboardingStepButtonMode.TWO_HORIZONTAL) return;

            mButtonMode = ExternalOnboardingStepButtonMode.TWO_HORIZONTAL;

            ViewAnimator.Create(mLeftButton).AnimateWidth(GetButtonWidth());
            ViewAnimator.Create(mLeftButton).AnimateAlpha(1);
            ViewAnimator.Create(mRightButton).AnimateWidth(GetButtonWidth());
            // Moving the right button to the left button's Y places the two buttons side by side.
            ViewAnimator.Create(mRightButton).AnimateY(mLeftButton.GetY());
        }

        #endregion

        #region Two Vertical

        private void OnTwoVerticalButtonsRequested(ExternalOnboardingStepViewModel stepModel)
        {
            // Both buttons are stacked here, so the whole layout height is kept clear. When the
            // step hides its buttons, no margin is kept.
            var marginBottomView = mButtonsLayout.Height + mButtonsLayout.GetParentView().PaddingBottom;

            if (stepModel.ShouldHideBottomButtons) marginBottomView = 0;

            stepModel.BaseStepView.SetContentViewMarginBottomInPx(marginBottomView);

            mLeftButton.SetText(stepModel.LeftButtonTitle);
            mRightButton.SetText(stepModel.RightButtonTitle);

            if (mButtonMode == ExternalOnboardingStepButtonMode.TWO_VERTICAL) return;

            mButtonMode = ExternalOnboardingStepButtonMode.TWO_VERTICAL;

            ViewAnimator.Create(mLeftButton).AnimateWidth(mButtonsLayout.Width);
            ViewAnimator.Create(mLeftButton).AnimateAlpha(1);
            ViewAnimator.Create(mRightButton).AnimateWidth(mButtonsLayout.Width);
            // At Y 0 the right button sits at the top of the layout, above the left button.
            ViewAnimator.Create(mRightButton).AnimateY(0);
        }

        #endregion

        #region Single button

        private void OnSingleButtonRequested(ExternalOnboardingStepViewModel stepModel)
        {
            var marginBottomView = mLeftButton.Height + mButtonsLayout.GetParentView().PaddingBottom;

            if (stepModel.ShouldHideBottomButtons) marginBottomView = 0;

            stepModel.BaseStepView.SetContentViewMarginBottomInPx(marginBottomView);

            mRightButton.SetText(stepModel.RightButtonTitle);

            if (mButtonMode == ExternalOnboardingStepButtonMode.ONE) return;

            mButtonMode = ExternalOnboardingStepButtonMode.ONE;

            ViewAnimator.Create(mLeftButton).AnimateWidth(mButtonsLayout.Width);
            // The left button only fades out, so mLeftButton.Height and GetY still give the row's
            // size and position.
            ViewAnimator.Create(mLeftButton).AnimateAlpha(0);
            ViewAnimator.Create(mRightButton).AnimateWidth(mButtonsLayout.Width);
            ViewAnimator.Create(mRightButton).AnimateY(mLeftButton.GetY());
        }

        #endregion

        private void SetViewEnabled(bool enabled)
        {
            // The value is inverted: true, meaning loading, disables both buttons, and false
            // enables them again.
            mLeftButton.Enabled = !enabled;
            mRightButton.Enabled = !enabled;
        }

        #endregion
    }
}
