/*
 * Binds customer invoices into list rows: customer name, currency value, effective date, number,
 * observations and a colour-coded status icon. For each row it asks CustomerInvoiceHelper which
 * actions apply. With no actions the three-dots button is hidden. Otherwise a tap opens a popup
 * listing those actions, and picking one runs the helper. When the helper returns an updated
 * model, only that row is replaced in place. mPopup tracks the latest popup so callers can dismiss
 * it.
 */
using Android.Graphics.Drawables;
using Android.Views;
using Android.Widget;
using Garmero.Core;
using Garmero.Droid.Components.Pagination.RecyclerViews;
using Garmero.Droid.Utils.Views;

namespace Garmero.Droid
{
    public class CustomerInvoicesAdapter : GarmeroRecyclerViewAdapter<CustomerInvoiceModel>, IOnItemClickListener<PopupObject<CustomerInvoiceModel>>
    {
        private readonly BaseCompatActivity mBaseActivity;
        /// <summary>
        /// One shared instance maps each invoice status to its coloured drawable for every row.
        /// </summary>
        private readonly CustomerInvoiceStatusDomainStatusAdapter mDomainStatusAdapter;
        private Popup<PopupObject<CustomerInvoiceModel>> mPopup;

        public CustomerInvoicesAdapter(BaseCompatActivity baseActivity)
        {
            mBaseActivity = baseActivity;
            mDomainStatusAdapter = new CustomerInvoiceStatusDomainStatusAdapter();
        }

        public override int GetLayoutResource(int viewType)
        {
            return Resource.Layout.CustomerInvoicesListItemView;
        }

        public override void Bind(View view, CustomerInvoiceModel obj)
        {
            TextView customerNameTextView = view.FindViewById<TextView>(Resource.Id.invoice_customer_name_text_view);
            TextView invoiceValueTextView = view.FindViewById<TextView>(Resource.Id.invoice_value_text_view);
            TextView invoiceEffectiveDateTextView = view.FindViewById<TextView>(Resource.Id.invoice_effective_date_text_view);
            TextView invoiceNumberTextView = view.FindViewById<TextView>(Resource.Id.invoice_number_text_view);
            TextView invoiceObservationsTextView = view.FindViewById<TextView>(Resource.Id.invoice_observations_text_view);
            ImageView invoiceStatusImageView = view.FindViewById<ImageView>(Resource.Id.invoice_status_image_view);

            customerNameTextView.Text = obj.CustomerName;
            invoiceValueTextView.Text = ValueFormat.FormatWithCurrencySymbol(obj.Value, false);
            invoiceEffectiveDateTextView.Text = obj.EffectiveDateText;
            invoiceNumberTextView.Text = obj.NumberText;
            invoiceObservationsTextView.Text = obj.ObservationsText;
            invoiceStatusImageView.SetImageDrawable(mDomainStatusAdapter.GetDrawableWithColor(obj.StatusEnum));

            ThreeDots threeDots = view.FindViewById<ThreeDots>(Resource.Id.three_dots_view);
            // The popup adapter is built when the row is bound, not when it is tapped. So the
            // actions reflect the model as it was at bind time, and the same adapter is reused on
            // every tap of that row.
            var popupAdapter = BuildPopupAdapter(obj);
            // A null adapter means the helper offered no actions, so the button is hidden. This
            // also resets recycled rows.
            if (popupAdapter != null)
            {
                var rootLayout = mBaseActivity.FindViewById<ViewGroup>(Resource.Id.root_layout);
                CustomOnClickListener listener = new CustomOnClickListener(() =>
                {
                    mPopup = new Popup<PopupObject<CustomerInvoiceModel>>(mBaseActivity, threeDots, rootLayout);
                    mPopup.SetAdapter(popupAdapter);
                    mPopup.SetOnItemClickListener(this);
                    mPopup.Show();
                });
                threeDots.SetOnClickListener(listener);
                ViewVisibilityUtils.SetVisible(threeDots, true);
            }
            else
            {
                ViewVisibilityUtils.SetVisible(threeDots, false);
            }
        }

        private PopupAdapter<CustomerInvoiceModel> BuildPopupAdapter(CustomerInvoiceModel customerInvoiceModel)
        {
            var model = CustomerInvoiceHelper.BuildPopupActions(customerInvoiceModel);
            // Passes the helper's null through unchanged, and Bind uses that null to hide the
            // menu.
            return model != null ? new PopupAdapter<CustomerInvoiceModel>(mBaseActivity, model) : null;
        }

        public void OnItemClick(View view, PopupObject<CustomerInvoiceModel> item)
        {
            DismissPopup();
            // Closes the popup first, then runs the chosen action.
            CustomerInvoiceHelper.OnActionSelected(mBaseActivity, item.Model, item.EnumAction.Cast<CustomerInvoiceActionsEnum>(), (updatedModel) =>
            {
                // Looks up the row by the original model and swaps in the updated one, so only
                // that row changes instead of the whole list being reset.
                UpdateItem(GetIndex(item.Model), updatedModel);
            });
        }

        public bool DismissPopup()
        {
            return mPopup?.Dismiss() == true;
        }
    }
}
