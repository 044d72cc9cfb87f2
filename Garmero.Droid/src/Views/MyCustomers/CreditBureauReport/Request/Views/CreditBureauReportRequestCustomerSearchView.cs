/*
 * Search field that pages customers from the customer API for the credit bureau report request.
 * Fetch asks for one page of Global.pageSize customers starting at the offset, filtered by the
 * typed identifier, the PersonType set on this view and HasCpfCnpj, and returns null when the
 * response can't be read.
 */
using System.Threading.Tasks;
using Android.Content;
using Android.Util;
using Garmero.Core;
using Garmero.Core.Models.Customer;
using Garmero.Droid.Components.EditTexts.SearchView;
using Garmero.Droid.Components.Pagination.RecyclerViews;
using Garmero.Droid.Views.MyCustomers.CreditBureauReport.Request.Adapters;

namespace Garmero.Droid.Views.MyCustomers.CreditBureauReport.Request.Views {
    public class CreditBureauReportRequestCustomerSearchView : BaseEditTextSearchView<CustomerModel> {
        /// <summary>
        /// Set by the caller before searching and read on every Fetch, so changing it affects the
        /// next page requested.
        /// </summary>
        public PersonTypeEnum PersonType;

        public CreditBureauReportRequestCustomerSearchView(Context context, IAttributeSet attrs) : base(context, attrs) { }

        protected override GarmeroRecyclerViewAdapter<CustomerModel> Adapter {
            get {
                // A new adapter is created on each read of this property.
                return new CreditBureauReportRequestCustomerSearchViewAdapter();
            }
        }

        override protected async Task<ObjectListModel<CustomerModel>> Fetch(int offset, string search) {
            var request = await ApiCustomerActions.List(offset, Global.pageSize, new CustomerFilterDTO() {
                CustomerIdentifier = search,
                PersonType = PersonType,
                HasCpfCnpj = true
            });

            if(request.GetResponse(out ObjectListModel<CustomerModel> response)) {
                return response;
            }

            return null;
        }
    }
}
