/*
 * Resources for the first introduction page; this image id is one that BasePixCarrouselStepView
 * lays out full width and cropped.
 */
using Garmero.Droid.Views.Pix.Common.Carrousel.Fragments;

namespace Garmero.Droid.Views.Pix.Home.Fragments.IntroductionCarrousel
{
    public class PixIntroductionCarrouselFirstPixCarrouselStepFragment : BasePixCarrouselStepFragment
    {
        protected override int ImageResId => Resource.Drawable.img_pix_intro_main_1_3x;
        protected override int TitleResId => Resource.String.intro_carousel_1_title;
        protected override int BodyResId => Resource.String.intro_carousel_1_body;
    }
}
