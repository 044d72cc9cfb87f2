/*
 * Resources for the third introduction page; this image id gets a 10 dp left margin in
 * BasePixCarrouselStepView.
 */
using Garmero.Droid.Views.Pix.Common.Carrousel.Fragments;

namespace Garmero.Droid.Views.Pix.Home.Fragments.IntroductionCarrousel
{
    public class PixIntroductionCarrouselThirdPixCarrouselStepFragment : BasePixCarrouselStepFragment
    {
        protected override int ImageResId => Resource.Drawable.img_pix_intro_main_3_3x;
        protected override int TitleResId => Resource.String.intro_carousel_3ter_title;
        protected override int BodyResId => Resource.String.intro_carousel_3ter_body;
    }
}
