/*
 * Gives BasePixCarrouselStepFragment the image, title and body resources for the second page of
 * the introduction pager.
 */
using Garmero.Droid.Views.Pix.Common.Carrousel.Fragments;

namespace Garmero.Droid.Views.Pix.Home.Fragments.IntroductionCarrousel
{
    public class PixIntroductionCarrouselSecondPixCarrouselStepFragment : BasePixCarrouselStepFragment
    {
        protected override int ImageResId => Resource.Drawable.img_pix_intro_main_2_3x;
        protected override int TitleResId => Resource.String.intro_carousel_2_title;
        protected override int BodyResId => Resource.String.intro_carousel_2_body;
    }
}
