/*
 * Binds rows of payments that can be sent to dunning and, when built with selection enabled, lets
 * one row at a time be picked. A row click arrives through the base adapter's OnItemClicked,
 * stores the payment in mSelectedPayment, reports it through OnPaymentSelected and redraws every
 * row, so Bind checks only the radio button whose PaymentId matches. Clear empties the list and
 * reports a null selection.
 */
using Android.Graphics.Drawables;
using Android.Views;
using Android.Widget;
using Garmero.Core;
using Garmero.Droid.Components.Pagination.RecyclerViews;
using Garmero.Droid.Utils;
using Garmero.Droid.Utils.Views;

namespace Garmero.Droid
{
    public class PaymentAvailableForDunningListAdapter : GarmeroRecyclerViewAdapter<Garmero.Core.PaymentAvailableForDunningModel>
    {
        /// <summary>
        /// Fixed at construction; when false, row clicks are ignored and every radio button stays
        /// hidden.
        /// </summary>
        private readonly bool mPaymentSelectionEnabled;
        private Garmero.Core.PaymentAvailableForDunningModel mSelectedPayment;
        public System.Action<Garmero.Core.PaymentAvailableForDunningModel> OnPaymentSelected;

        public PaymentAvailableForDunningListAdapter(bool paymentSelectionEnabled)
        {
            mPaymentSelectionEnabled = paymentSelectionEnabled;

            OnItemClicked += (payment) =>
            {
                if (!mPaymentSelectionEnabled)
                {
                    return;
                }

                mSelectedPayment = payment;
                OnPaymentSelected(payment);
                // Rebinds all rows so the radio button of the previous choice is unchecked.
                NotifyDataSetChanged();
            };
        }

        /// <summary>
        /// Declared with new, so it only runs when called through this type and not through a base
        /// adapter reference.
        /// </summary>
        public new void Clear()
        {
            base.Clear();
            mSelectedPayment = null;
            OnPaymentSelected(null);
        }

        public override void Bind(View view, Garmero.Core.PaymentAvailableForDunningModel obj)
        {
            view.SetTextViewText(Resource.Id.paymentCustomerNameText, obj.CustomerName);
            view.SetTextViewText(Resource.Id.paymentValueText, $"Cobrança de {Garmero.Core.ValueFormat.FormatWithCurrencySymbol(obj.Value)}");
            view.SetTextViewText(Resource.Id.paymentDueDateText, $"Vencimento em {obj.DueDateFormatted}");
            view.SetTextViewText(Resource.Id.billingTypeText, obj.BillingTypeEnum.Translate());

            var checkBox = view.FindViewById<RadioButton>(Resource.Id.optionRadioButton);
            // Not clickable, so taps reach the row's click handler, which owns the selection.
            checkBox.Clickable = false;

            if (mPaymentSelectionEnabled)
            {
                checkBox.SetVisible(true);
                // Matches by PaymentId rather than by reference; with nothing selected the
                // null-conditional yields null and no row is checked.
                checkBox.Checked = mSelectedPayment?.PaymentId == obj.PaymentId;
            }
            else
            {
                checkBox.SetVisible(false);
            }

            ImageView statusImageView = view.FindViewById<ImageView>(Resource.Id.statusImageView);
            // The drawable is looked up by a key built from the status; for example, a status of X
            // gives "payment.X".
            Drawable drawable = DrawableUtils.GetDrawableFromDataWithColor("payment." + obj.Status);

            statusImageView.SetImageDrawable(drawable);
        }

        public override int GetLayoutResource(int viewType)
        {
            return Resource.Layout.custom_list_item_payment_dunning_checkboxable;
        }
    }
}
