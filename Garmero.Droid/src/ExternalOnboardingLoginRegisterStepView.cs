/*
 * Shows the opening slides in a pager with a dot indicator, and keeps the two in sync in both
 * directions. A logo view is added in code and slides down after the content fades in the first
 * time the step is filled. Back press opens LoginActivity with fromExternalOnboarding set.
 */
using Android.Views;
using Android.Widget;
using Garmero.Core;
using Garmero.Droid.Components.CustomViews;
using Garmero.Droid.Views.Authentication.Login.Activities;

namespace Garmero.Droid
{
    public partial class ExternalOnboardingLoginRegisterStepView : BaseExternalOnboardingStepView
    {
        private HorizontalDots mHorizontalDots;
        private CustomViewPager mViewPager;
        private ImageView mCurrentSliderImageView;
        private ImageView mGarmeroLogo;

        #region Construtores

        public ExternalOnboardingLoginRegisterStepView(ExternalOnboardingHostActivity activity) 
            : base(activity, Resource.Layout.ExternalOnboardingLoginRegisterStep)
        {
        }
        #endregion

        #region Funções Públicas
        protected override void OnInitialize(View view)
        {
            mHorizontalDots = this.FindViewById<HorizontalDots>(Resource.Id.horizontal_dots);
            // This callback reads mViewPager, which is assigned a few lines below. That works
            // because the callback only runs on a later tap.
            mHorizontalDots.OnIndexSelected = (int position) =>
            {
                mViewPager.SetCurrentItem(position, true);
            };

            mViewPager = this.FindViewById<CustomViewPager>(Resource.Id.view_pager);
            // A swipe in the pager updates the dots and the current slider image, mirroring the
            // dot-tap callback above.
            mViewPager.PageSelected += (_, args) => 
            {
                SetImageView(args.Position);
                mHorizontalDots.SetDotSelected(args.Position);
            };
            // Zero alpha marks content that has not been shown yet. FillFields uses it to animate
            // only the first time.
            ContentView.Alpha = 0;
            SetGarmeroLogo();
        }

        public override bool OnBackPressed()
        {
            LoginActivity.Start(Activity, BundleUtils.Create("fromExternalOnboarding", true));
            return false;
        }

        public override void FillFields()
        {
            SetImageView(mViewPager.CurrentItem);
            // On the first fill, the content fades from 0 to 1 over 400, and 400 later the logo
            // moves to a Y of 24 dp converted to pixels. Later fills find alpha 1 and skip both
            // steps.
            if (ContentView.Alpha == 0)
            {
                int marginTop = PixelConvert.DpToPx(24);
                ViewAnimator.Create(ContentView).WithDuration(400).AnimateAlpha(0, 1);
                ActionUtils.RunAfter(() =>
                {
                    ViewAnimator.Create(mGarmeroLogo).WithDuration(400).AnimateY(marginTop);
                }, 400);
            }
        }

        /// <summary>
        /// Keeps the selected page, when it is an image, as the current slider image.
        /// </summary>
        private void SetImageView(int position)
        {
            // The cast yields null when the child at that index is not an ImageView.
            mCurrentSliderImageView = mViewPager.GetChildAt(position) as ImageView;
        }

        /// <summary>
        /// Builds the logo in code, centres it with FrameLayout params, and appends it to the root
        /// View, which must therefore be a ViewGroup.
        /// </summary>
        private void SetGarmeroLogo()
        {
            var layoutParams = new FrameLayout.LayoutParams(LinearLayout.LayoutParams.WrapContent, LinearLayout.LayoutParams.WrapContent)
            {
                Gravity = Android.Views.GravityFlags.Center
            };
            mGarmeroLogo = new ImageView(Activity);
            ImageViewUtils.SetImageDrawable(mGarmeroLogo, Resource.Drawable.ic_brand_garmero_logo);
            mGarmeroLogo.LayoutParameters = layoutParams;
            ((ViewGroup)View).AddView(mGarmeroLogo);
        }
        #endregion
    }
}
