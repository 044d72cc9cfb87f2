/*
 * Binds saved invoice services into list rows showing description, optional municipal code, ISS
 * rate and a default marker. Rows whose service can be deleted get a three-dots button that opens
 * a popup with a single delete action. Choosing that action closes the popup and passes the
 * service to CustomerInvoiceServiceHelper. When the helper reports back, the adapter asks its
 * owner to reload the whole list through the callback given at construction. mPopup keeps the most
 * recently opened popup so that DismissPopup can close it later.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Views;
using Android.Widget;
using Garmero.Core;
using Garmero.Droid.Components.Pagination.RecyclerViews;
using Garmero.Droid.Utils.Views;

namespace Garmero.Droid
{
    class CustomerInvoiceServiceAdapter : GarmeroRecyclerViewAdapter<CustomerInvoiceServiceModel>, IOnItemClickListener<PopupObject<CustomerInvoiceServiceModel>>
    {
        private readonly Activity mActivity;
        /// <summary>
        /// Called after a delete action completes. The owner is expected to refetch the list,
        /// because this adapter does not remove the row itself.
        /// </summary>
        private readonly Action mOnListResetNecessary;
        /// <summary>
        /// Reassigned on every three-dots tap, so it only ever refers to the newest popup.
        /// </summary>
        private Popup<PopupObject<CustomerInvoiceServiceModel>> mPopup;

        public CustomerInvoiceServiceAdapter(Activity activity, Action onListResetNecessary)
        {
            mActivity = activity;
            mOnListResetNecessary = onListResetNecessary;
        }

        public override int GetLayoutResource(int viewType)
            => Resource.Layout.CustomerInvoiceServicesListItemView;

        public override void Bind(View view, CustomerInvoiceServiceModel obj)
        {
            TextView invoiceServiceDescriptionText = view.FindViewById<TextView>(Resource.Id.invoice_service_description_text_view);
            TextView invoiceServiceCodeText = view.FindViewById<TextView>(Resource.Id.invoice_service_code_text_view);
            TextView issTaxText = view.FindViewById<TextView>(Resource.Id.invoice_service_iss_tax_text_view);
            TextView defaultItemText = view.FindViewById<TextView>(Resource.Id.invoice_service_default_item_text_view);

            invoiceServiceDescriptionText.Text = obj.MunicipalServiceDescription;

            // Rows without a municipal code hide that line entirely rather than showing an empty
            // label.
            if (obj.MunicipalServiceCode.IsNullOrEmpty())
            {
                ViewVisibilityUtils.SetVisible(invoiceServiceCodeText, false);
            }
            else
            {
                ViewVisibilityUtils.SetVisible(invoiceServiceCodeText, true);
                invoiceServiceCodeText.Text = $"Código {obj.MunicipalServiceCode}";
            }
            // The ISS rate goes through ValueFormat.FormatPercentage with precision argument 2.
            issTaxText.Text = $"Alíquota de ISS {ValueFormat.FormatPercentage(obj.IssTax, 2)}";
            ViewVisibilityUtils.SetVisible(defaultItemText, obj.IsDefaultService);

            ThreeDots threeDots = view.FindViewById<ThreeDots>(Resource.Id.three_dots_view);
            // The three-dots button exists only for deletable services. Rows for other services
            // keep it hidden, so a recycled view never shows a stale menu.
            if (obj.CanDelete)
            {
                var rootLayout = mActivity.FindViewById<ViewGroup>(Resource.Id.root_layout);
                CustomOnClickListener listener = new CustomOnClickListener(() =>
                {
                    // The action list is rebuilt on every tap and always holds exactly one entry,
                    // the delete action. Its text is looked up with the given key prefix.
                    var model = new List<PopupObject<CustomerInvoiceServiceModel>>()
                    {
                        PopupObject<CustomerInvoiceServiceModel>.Create(obj, "invoice_service_action_", CustomerInvoiceServiceActionsEnum.DELETE)
                    };
                    mPopup = new Popup<PopupObject<CustomerInvoiceServiceModel>>(mActivity, threeDots, rootLayout);
                    mPopup.SetAdapter(new PopupAdapter<CustomerInvoiceServiceModel>(mActivity, model));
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

        public void OnItemClick(View view, PopupObject<CustomerInvoiceServiceModel> item)
        {
            DismissPopup();

            // The popup is closed before the helper runs. The updated model passed back is
            // ignored, because the owner reloads the whole list instead.
            CustomerInvoiceServiceHelper.OnActionSelected(mActivity, item.Model, item.EnumAction.Cast<CustomerInvoiceServiceActionsEnum>(), updatedModel =>
            {
                mOnListResetNecessary();
            });
        }

        public bool DismissPopup()
        {
            // Returns false both when no popup has been opened yet and when Dismiss reports
            // nothing was closed.
            return mPopup?.Dismiss() == true;
        }
    }
}
