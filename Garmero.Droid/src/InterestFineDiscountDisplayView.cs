/*
 * Shows a payment's interest, fine and discount in a fixed set of rows, on top of the layout and
 * the Set and SetEditEnabled helpers that BaseDataDisplay provides. SetPaymentAndFill is the entry
 * point: it first decides whether the rows can be edited, then calls one private setter per part.
 * Each setter writes a translated type label and/or a formatted value into fixed resource ids.
 * When a part is missing, its setter writes a zero percentage instead. GetValueFormatted chooses
 * the text format from the type.
 */
using System;
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Garmero.Core;

namespace Garmero.Droid
{
    public class InterestFineDiscountDisplayView : BaseDataDisplay
    {
        #region View Configuration

        /// <summary>
        /// The ids row_type, row_value, row_type_fine, row_value_fine and row_value_interest
        /// written below must exist in this layout.
        /// </summary>
        protected override int LayoutResource => Resource.Layout.inc_interest_fine_discount_display;

        public InterestFineDiscountDisplayView(Context context, IAttributeSet attrs) : base(context, attrs) { }

        #endregion

        #region Public Methods

        public void SetPaymentAndFill(PaymentModel paymentModel)
        {

            // Editing is turned off when CanEdit is false, and also when the status is
            // RECEIVED_IN_CASH_UNDONE, even if CanEdit is true.
            this.SetEditEnabled(enabled: paymentModel.CanEdit && paymentModel.StatusEnum != StatusEnum.RECEIVED_IN_CASH_UNDONE);
            this.SetInterest(interest: paymentModel.Interest);
            this.SetFine(fine: paymentModel.Fine);
            this.SetDiscount(discount: paymentModel.Discount);

        }

        #endregion

        #region Private Methods

        private void SetDiscount(PaymentDiscountModel discount)
        {

            if (ObjectUtils.IsNotNull(discount))
            {

                this.Set(resId: Resource.Id.row_type, value: Locales.Translate(value: discount.TypeEnum));
                this.Set(resId: Resource.Id.row_value, value: this.GetValueFormatted(typeEnum: discount.TypeEnum, value: discount.Value));

            }
            else
            {

                // With no discount, the rows still get rewritten as a percentage type with value
                // 0, so text from an earlier payment is not left behind.
                this.Set(resId: Resource.Id.row_type, value: Locales.Translate(value: TypeEnum.PERCENTAGE));
                this.Set(resId: Resource.Id.row_value, value: this.GetValueFormatted(typeEnum: TypeEnum.PERCENTAGE, value: 0));

            }

        }

        private void SetFine(PaymentFineModel fine)
        {

            if (ObjectUtils.IsNotNull(fine))
            {

                this.Set(resId: Resource.Id.row_type_fine, value: Locales.Translate(value: fine.TypeEnum));
                this.Set(resId: Resource.Id.row_value_fine, value: this.GetValueFormatted(typeEnum: fine.TypeEnum, value: fine.Value));

            }
            else
            {

                this.Set(resId: Resource.Id.row_type_fine, value: Locales.Translate(value: TypeEnum.PERCENTAGE));
                this.Set(resId: Resource.Id.row_value_fine, value: this.GetValueFormatted(typeEnum: TypeEnum.PERCENTAGE, value: 0));

            }

        }

        private void SetInterest(PaymentInterestModel interest)
        {

            if (ObjectUtils.IsNotNull(interest))
            {

                // Interest has no type row, and its value is formatted as a percentage in both
                // branches.
                this.Set(resId: Resource.Id.row_value_interest, value: this.GetValueFormatted(typeEnum: TypeEnum.PERCENTAGE, value: interest.Value));

            }
            else
            {

                this.Set(resId: Resource.Id.row_value_interest, value: this.GetValueFormatted(typeEnum: TypeEnum.PERCENTAGE, value: 0));

            }

        }

        private String GetValueFormatted(TypeEnum typeEnum, Decimal value)
        {

            if (typeEnum == TypeEnum.PERCENTAGE)
            {

                // Percentages are shown with two decimal places.
                return ValueFormat.FormatPercentage(value: value, decimalPlaces: 2);

            }
            else if (typeEnum == TypeEnum.FIXED)
            {

                return ValueFormat.FormatWithCurrencySymbol(value: value);

            }

            // Any type other than PERCENTAGE or FIXED falls back to plain decimal text in
            // DefaultCulture, with no symbol.
            return value.ToString(provider: DefaultCulture.Culture);

        }

        #endregion

    }
}
