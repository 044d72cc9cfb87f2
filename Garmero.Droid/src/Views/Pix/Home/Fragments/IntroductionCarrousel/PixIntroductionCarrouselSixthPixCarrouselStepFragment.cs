/*
 * Resources for the sixth and last introduction page. Its body is built at runtime from the
 * account's Pix fee settings rather than read from a fixed string.
 */
using Garmero.Core;
using Garmero.Droid.Views.Pix.Common.Carrousel.Fragments;

namespace Garmero.Droid.Views.Pix.Home.Fragments.IntroductionCarrousel
{
    public class PixIntroductionCarrouselSixthPixCarrouselStepFragment : BasePixCarrouselStepFragment
    {
        protected override int ImageResId => Resource.Drawable.img_pix_intro_main_5_3x;
        protected override int TitleResId => Resource.String.intro_carousel_4_title;

        protected override string BodyText
        {
            get
            {
                // When IsFisica() is true, the body shows the free monthly transaction count and
                // the credit fee. Otherwise it shows the debit fee and the credit fee. Every fee
                // is formatted with the currency symbol.
                if (UserSharedSettings.CommercialInfo.IsFisica())
                {
                    return AndroidString.Get(
                        Resource.String.intro_carousel_4_body_person,
                        UserSharedSettings.AccountConfig.PixConfig.MonthlyTransactionsCountWithoutChargeFee,
                        ValueFormat.FormatWithCurrencySymbol(UserSharedSettings.AccountConfig.PixConfig.CreditFeeValue));
                }

                return AndroidString.Get(
                    Resource.String.intro_carousel_4_body,
                    ValueFormat.FormatWithCurrencySymbol(UserSharedSettings.AccountConfig.PixConfig.DebitFeeValue),
                    ValueFormat.FormatWithCurrencySymbol(UserSharedSettings.AccountConfig.PixConfig.CreditFeeValue));
            }
        }
    }
}
