/*
 * Resources for the fourth introduction page; this image id gets a 14 dp left margin in
 * BasePixCarrouselStepView.
 */
using Garmero.Droid.Views.Pix.Common.Carrousel.Fragments;

namespace Garmero.Droid.Views.Pix.Home.Fragments.IntroductionCarrousel
{
    public class PixIntroductionCarrouselFourthPixCarrouselStepFragment : BasePixCarrouselStepFragment
    {
        protected override int ImageResId => Resource.Drawable.img_pix_intro_main_4_3x;
        protected override int TitleResId => Resource.String.intro_carousel_3_title;
        protected override int BodyResId => Resource.String.intro_carousel_3_body;
    }
}
