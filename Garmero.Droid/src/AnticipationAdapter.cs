/*
 * Fills one anticipation row. The customer name comes from the payment or the installment, and the
 * value is formatted with the currency symbol. The status string picks a translated label, its
 * color and a tinted icon.
 */
using Android.Views;
using Android.Widget;
using Garmero.Core;

namespace Garmero.Droid
{
    public class AnticipationAdapter : GarmeroManualListViewAdapter<AnticipationModel>
    {
        public override int LayoutResource => Resource.Layout.layout_anticipations_adapter;

        public override void BindView(View view, AnticipationModel anticipationModel)
        {
            var customerName = view.FindViewById<TextView>(Resource.Id.CustomerName);
            var value = view.FindViewById<TextView>(Resource.Id.AnticipationValue);
            var statusText = view.FindViewById<TextView>(Resource.Id.AnticipationStatusText);
            var imageStatus = view.FindViewById<ImageView>(Resource.Id.AnticipationImageStatus);

            // When both Payment and Installment are set, the installment's account name wins
            // because it is assigned second. When neither is set, the name view keeps whatever
            // text it already had.
            if (ObjectUtils.IsNotNull(anticipationModel.Payment))
            {
                customerName.Text = anticipationModel.Payment.Customer.Name;
            }
            if (ObjectUtils.IsNotNull(anticipationModel.Installment))
            {
                customerName.Text = anticipationModel.Installment.CustomerAccount.Name;
            }

            value.Text = ValueFormat.FormatWithCurrencySymbol(anticipationModel.Value);
            // The translation key is built from the raw status, so a status of PENDING looks up
            // receivable_anticipation_PENDING.
            statusText.Text = Locales.Translate($"receivable_anticipation_{anticipationModel.Status}");

            if (anticipationModel.StatusEnum == StatusEnum.AWAITING_APPROVAL)
            {
                statusText.SetTextColor(ColorUtils.ATTENTION);
            }
            else
            {
                statusText.SetTextColor(ColorUtils.BLACK_54);
            }

            imageStatus.SetImageDrawable(DrawableUtils.GetDrawableFromDataWithColor($"receivableAnticipation.{anticipationModel.Status}"));
        }
    }
}
