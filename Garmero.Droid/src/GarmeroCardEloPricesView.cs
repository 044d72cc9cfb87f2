/*
 * Builds a card listing Elo fees. The constructor reads each amount from the shared account
 * config, appends one row per fee through the base AddPriceItem overloads in the order shown, then
 * sets the card title. Decimal amounts use the overload that shows null, zero or negative values
 * as "Grátis".
 */
using Android.Content;
using Android.Util;
using Garmero.Core;
using static Garmero.Core.GarmeroCardService;
using System;

namespace Garmero.Droid
{
    /// <summary>
    /// Card with the fixed Elo fee list, read from the account config at construction.
    /// </summary>
    public class GarmeroCardEloPricesView : BaseGarmeroCardPricesCard
    {
        /// <summary>
        /// Rows appear in call order. Adding a row reveals the secondary text of the row before it,
        /// so reordering these calls changes which row lacks that text.
        /// </summary>
        public GarmeroCardEloPricesView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            AddPriceItem(Resource.String.garmeroCardPrices_EloRequestTitle, Resource.String.garmeroCardPrices_EloRequestDescription, UserSharedSettings.AccountConfig.GarmeroCardConfig.EloFeeConfig.RequestFeeValue);
            AddPriceItem(Resource.String.garmeroCardPrices_EloAnnuityTitle, Resource.String.garmeroCardPrices_EloAnnuityDescription, UserSharedSettings.AccountConfig.GarmeroCardConfig.EloFeeConfig.AnnuityValue);
            AddPriceItem(Resource.String.garmeroCardPrices_EloNationalCashWithdrawalTitle, Resource.String.garmeroCardPrices_EloNationalCashWithdrawalDescription, UserSharedSettings.AccountConfig.GarmeroCardConfig.EloFeeConfig.NationalCashWithdrawalFeeValue);
            AddPriceItem(Resource.String.garmeroCardPrices_EloNationalCashInquiryTitle, Resource.String.garmeroCardPrices_EloNationalCashCancellationDescription, BuildInternationalFeeDescription());
            // Unlike the decimal rows, a zero percentage is formatted rather than tested against
            // zero.
            var internationalPurchaseWithdrawalFee = UserSharedSettings.AccountConfig.GarmeroCardConfig.EloFeeConfig.InternationalPurchaseWithdrawalFeePercentage;
            // A missing percentage shows as free; a value shows with 2 decimals.
            AddPriceItem(Resource.String.garmeroCardPrices_EloInternationalPurchaseWithdrawalFeeTitle, Resource.String.garmeroCardPrices_EloInternationalPurchaseWithdrawalFeeDescription, internationalPurchaseWithdrawalFee.HasValue ? ValueFormat.FormatPercentage(internationalPurchaseWithdrawalFee.Value, 2) : "Grátis");

            SetTitle(Resource.String.navigation_title_priceCredit);
        }
    }
}
