/*
 * Shows six introduction pages in a ViewPager2 with a dot indicator and a single button. On every
 * page but the last, the button reads "skip" and moves one page forward. On the last page it turns
 * pink, reads "ok" and closes the screen. OnPosted records that the introduction was seen and
 * clears the force flag, which PixIndexFragment checks before starting this screen. The screen
 * opens from the bottom and closes downward.
 */
using Android.App;
using Android.Content;
using Android.OS;
using AndroidX.ViewPager2.Widget;
using AndroidX.RecyclerView.Widget;
using Garmero.Core;
using Garmero.Droid.Components.CustomViews;
using Garmero.Droid.Components.ViewPagers;
using Garmero.Droid.Implementations.ViewPagerImpl;
using Garmero.Droid.Views.Pix.Home.Fragments.IntroductionCarrousel;
using System.Collections.Generic;
using Fragment = AndroidX.Fragment.App.Fragment;
using Android.Graphics;

namespace Garmero.Droid.Views.Pix.Home.Activities
{
    [Activity]
    public class PixIntroductionCarrouselActivity : BaseCompatActivity
    {
        /// <summary>
        /// Request code passed to StartActivityForResult by Start.
        /// </summary>
        public const int REQUEST_CODE = 444;

        protected override int LayoutResource => Resource.Layout.activity_pix_introduction_carrousel;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            ActivityUtils.OpenFromTheBottom(this);

            SupportActionBar.SetHomeAsUpIndicator(DrawableUtils.GetDrawableCompat(Resource.Drawable.ic_close, ColorUtils.WHITE));
            SetToolbarTitle(Resource.String.pix);

            var skipButton = FindViewById<GarmeroButton>(Resource.Id.skipButton);

            // Page order is the order of this list.
            var fragmentList = new List<Fragment>
            {
                new PixIntroductionCarrouselFirstPixCarrouselStepFragment(),
                new PixIntroductionCarrouselSecondPixCarrouselStepFragment(),
                new PixIntroductionCarrouselThirdPixCarrouselStepFragment(),
                new PixIntroductionCarrouselFourthPixCarrouselStepFragment(),
                new PixIntroductionCarrouselFifthPixCarrouselStepFragment(),
                new PixIntroductionCarrouselSixthPixCarrouselStepFragment()
            };

            var defaultFragmentPagerAdapter = new DefaultFragmentStateAdapter(SupportFragmentManager, Lifecycle, fragmentList);

            var viewPager = FindViewById<ViewPager2>(Resource.Id.viewPager);
            viewPager.Adapter = defaultFragmentPagerAdapter;
            // A limit equal to the item count, 6, keeps every page alive instead of recreating
            // pages while swiping.
            viewPager.OffscreenPageLimit = defaultFragmentPagerAdapter.ItemCount;
            viewPager.RegisterOnPageChangeCallback(new OnPageSelectedCallbackImpl((index) =>
            {
                // The last index is ItemCount - 1, which is 5. The text color is only set
                // explicitly in the non-last branch.
                if (index == defaultFragmentPagerAdapter.ItemCount - 1)
                {
                    skipButton.SetGarmeroStyle(GarmeroButtonStyle.PINK);
                    skipButton.SetText(Resource.String.ok);
                }
                else
                {
                    skipButton.SetGarmeroStyle(GarmeroButtonStyle.TRANSPARENT);
                    skipButton.SetText(Resource.String.skip);
                    skipButton.SetTextColor(ColorUtils.PRIMARY);
                }
            }));

            var horizontalDots = FindViewById<HorizontalDots>(Resource.Id.horizontalDots);
            horizontalDots.SetupViewPager(viewPager);

            skipButton.SetOnClickListener(() =>
            {
                // Despite its label, the button advances one page with animation; only on the last
                // page does it close through OnBackPressed.
                if (viewPager.CurrentItem == defaultFragmentPagerAdapter.ItemCount - 1)
                {
                    OnBackPressed();
                }
                else
                {
                    viewPager.SetCurrentItem(viewPager.CurrentItem + 1, true);
                }
            });
        }

        public override void OnPosted()
        {
            base.OnPosted();

            // Setting Saw to true and Force to false stops PixIndexFragment from starting the
            // introduction again until the force flag is set elsewhere.
            UserSharedSettings.SawPixIntroductionCarrousel = true;
            UserSharedSettings.ShouldForcePixIntroductionCarrousel = false;
        }

        /// <summary>
        /// Routed through OnBackPressed so that both exits use the downward close animation.
        /// </summary>
        public override void OnHomeButtonClick()
        {
            base.OnHomeButtonClick();
            OnBackPressed();
        }

        public override void OnBackPressed()
        {
            base.OnBackPressed();
            ActivityUtils.CloseActivityToDown(this);
        }

        public static void Start(Activity activity)
        {
            var intent = new Intent(activity, typeof(PixIntroductionCarrouselActivity));
            activity.StartActivityForResult(intent, REQUEST_CODE);
        }
    }
}
