/*
 * Supplies the image, title and body resources of the address key carousel's second page to the
 * base step fragment, which builds the page from them.
 */
using Garmero.Droid.Views.Pix.Common.Carrousel.Fragments;

namespace Garmero.Droid.Views.Pix.AddressKey.Fragments.Carrousel
{
    /// <summary>
    /// Second page of the address key carousel.
    /// </summary>
    public class PixAddressKeyCarrouselSecondPixCarrouselStepFragment : BasePixCarrouselStepFragment
    {
        protected override int ImageResId => Resource.Drawable.img_pix_intro_main_6_3x;
        protected override int TitleResId => Resource.String.pix_address_keys_carrousel_second_step_title;
        protected override int BodyResId => Resource.String.pix_address_keys_carrousel_second_step_body;
    }
}
