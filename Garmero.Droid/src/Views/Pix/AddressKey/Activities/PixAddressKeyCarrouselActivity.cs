/*
 * Shows a two-page introduction to address keys in a ViewPager2, with a dots indicator and one
 * button that either moves to the next page or closes the screen on the last page. Opening the
 * screen records in user settings that the carousel has been seen and clears the flag that forces
 * it, and the index screen reads both flags to decide whether to open it again. The page-change
 * callback restyles the button and the click handler reads the pager's current item, so both
 * depend on the adapter's ItemCount to know which page is last.
 */
using System.Collections.Generic;
using Android.App;
using Android.OS;
using Android.Widget;
using Garmero.Core;
using Garmero.Droid.Components;
using Garmero.Droid.Components.ViewPagers;
using Garmero.Droid.Implementations;
using Garmero.Droid.Utils;
using Garmero.Droid.Views.Pix.AddressKey.Fragments.Carrousel;
using Android.Content;
using Garmero.Droid.Components.CustomViews;
using Garmero.Droid.Views.Pix.Common.Authorization.Activities;
using AndroidX.Fragment.App;
using AndroidX.RecyclerView.Widget;
using AndroidX.ViewPager2.Widget;

namespace Garmero.Droid.Views.Pix.AddressKey.Activities
{
    [Activity]
    public class PixAddressKeyCarrouselActivity : BaseCompatActivity
    {
        public const int REQUEST_CODE = 0x0220;

        protected override int LayoutResource => Resource.Layout.activity_pix_address_key_carrousel;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            ActivityUtils.OpenFromTheBottom(this);
            SupportActionBar.SetHomeAsUpIndicator(DrawableUtils
                .GetDrawableCompat(Resource.Drawable.ic_close_24dp, ColorUtils.WHITE));
            SetToolbarTitle(Resource.String.pix_title);
            // Both flags are written when the screen is created, not when the user reaches the
            // end, so closing on the first page still counts as seen.
            UserSharedSettings.SawPixAddressKeysCarrousel = true;
            UserSharedSettings.ShouldForcePixAddressKeysCarrousel = false;

            List<AndroidX.Fragment.App.Fragment> fragmentPages = new List<AndroidX.Fragment.App.Fragment>()
            {
                new PixAddressKeyCarrouselFirstPixCarrouselStepFragment(),
                new PixAddressKeyCarrouselSecondPixCarrouselStepFragment(),
            };

            GarmeroButton skipButton = FindViewById<GarmeroButton>(Resource.Id.skip_button);
            DefaultFragmentStateAdapter defaultFragmentPagerAdapter = new DefaultFragmentStateAdapter(this.SupportFragmentManager, this.Lifecycle, fragmentPages);

            ViewPager2 viewPager = FindViewById<ViewPager2>(Resource.Id.view_pager_content);
            viewPager.Adapter = defaultFragmentPagerAdapter;
            // The offscreen limit equals the page count, so every page fragment stays alive while
            // swiping; with two pages both are kept.
            viewPager.OffscreenPageLimit = defaultFragmentPagerAdapter.ItemCount;
            viewPager.RegisterOnPageChangeCallback(new Implementations.ViewPagerImpl.OnPageSelectedCallbackImpl((int index) =>
            {
                // With two pages ItemCount - 1 is 1, so the second page gets the pink "got it"
                // look and the first page gets the transparent "go on" look.
                if (index == defaultFragmentPagerAdapter.ItemCount - 1)
                {
                    skipButton.SetGarmeroStyle(GarmeroButtonStyle.PINK);
                    skipButton.SetText(Resource.String.i_got_it_exclamation);
                }
                else
                {
                    skipButton.SetGarmeroStyle(GarmeroButtonStyle.TRANSPARENT);
                    skipButton.SetText(Resource.String.go_on);
                    // The text color is set only in the transparent branch; in the pink branch the
                    // color comes from the style.
                    skipButton.SetTextColor(ColorUtils.PRIMARY);
                }
            }));

            HorizontalDots horizontalDots = FindViewById<HorizontalDots>(Resource.Id.dots_indicator);
            horizontalDots.SetupViewPager(viewPager);

            ViewUtils.SetOnClickListener(skipButton, () => 
            { 
                // Example: on page 0 of 2 a click smooth-scrolls to page 1; on page 1 a click
                // closes the screen through OnBackPressed, which also runs the downward exit
                // animation.
                var isLastPage = viewPager.CurrentItem == defaultFragmentPagerAdapter.ItemCount - 1;
                if (isLastPage)
                {
                    this.OnBackPressed();
                    return;
                }

                viewPager.SetCurrentItem(viewPager.CurrentItem + 1, true);
            });
        }

        public override void OnHomeButtonClick()
        {
            base.OnHomeButtonClick();

            // The close icon goes through the same back path, so the exit animation always runs.
            OnBackPressed();
        }

        public override void OnBackPressed()
        {
            base.OnBackPressed();
            // The downward exit matches the bottom entry started in OnCreate.
            ActivityUtils.CloseActivityToDown(this);
        }

        public static void Start(Activity activity)
        {
            Intent intent = new Intent(activity, typeof(PixAddressKeyCarrouselActivity));
            // Started for result under REQUEST_CODE, so the caller can tell this screen's return
            // apart from the others.
            activity.StartActivityForResult(intent, REQUEST_CODE);
        }
    }
}
