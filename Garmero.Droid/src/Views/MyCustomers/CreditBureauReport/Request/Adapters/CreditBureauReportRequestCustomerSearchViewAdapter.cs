/*
 * Binds customer search results to rows that show the customer's name and masked CPF/CNPJ, using
 * the same row layout for every view type.
 */
using Android.Views;
using Garmero.Core;
using Garmero.Droid.Components.Pagination.RecyclerViews;
using TextViewUtils = Garmero.Droid.TextViewUtils;

namespace Garmero.Droid.Views.MyCustomers.CreditBureauReport.Request.Adapters
{
    public class CreditBureauReportRequestCustomerSearchViewAdapter : GarmeroRecyclerViewAdapter<CustomerModel>
    {
        public override void Bind(View view, CustomerModel obj)
        {
            TextViewUtils.SetTextViewText(view, Resource.Id.name, obj.Name);
            TextViewUtils.SetTextViewText(view, Resource.Id.cpf_cnpj, CpfCnpjMaskViewModel.Mask(obj.CpfCnpj));
        }

        public override int GetLayoutResource(int viewType)
        {
            return Resource.Layout.search_view_customer_summary_fragment;
        }
    }
}
