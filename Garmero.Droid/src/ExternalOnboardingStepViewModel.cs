/*
 * Holds the settings of one onboarding step: its button titles, layout and close/back flags. It
 * also holds the step view, which is created lazily.
 */
using System;
using Android.Views;
using Garmero.Core;

namespace Garmero.Droid
{
    public class ExternalOnboardingStepViewModel
    {
        public object LeftButtonTitle { get; set; }
        public object RightButtonTitle { get; set; }

        /// <summary>
        /// A step with no left button title counts as single-button.
        /// </summary>
        public bool IsSingleButton => ObjectUtils.IsNull(LeftButtonTitle);

        public bool VerticalButton { get; set; }

        public ExternalOnboadingStepId Id { get; set; }

        public bool ShouldHideBottomButtons { get; set; }
        public bool IgnoreInteractionBlockDialog { get; set; }
        public bool ShouldHideCloseButton { get; set; }
        public BaseExternalOnboardingStepView BaseStepView { get; set; }
        public Func<BaseExternalOnboardingStepView> BuildBaseStepViewFunc { get; set; }

        /// <summary>
        /// Builds the view on the first call through BuildBaseStepViewFunc and caches it, so later
        /// calls reuse the same instance. A view assigned earlier skips the factory.
        /// </summary>
        public View GetView()
        {
            if (ObjectUtils.IsNull(BaseStepView))
            {
                BaseStepView = BuildBaseStepViewFunc();
            }

            return BaseStepView.View;
        }

        public bool CanBackToPreviousStep { get; set; } = true;
    }
}
