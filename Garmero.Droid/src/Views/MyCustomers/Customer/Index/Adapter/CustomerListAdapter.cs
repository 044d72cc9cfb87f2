using System.Collections.Generic;
using Android.App;
using Android.Views;
using Android.Widget;
using Garmero.Core;
using Garmero.Droid.Utils.Views;

namespace Garmero.Droid.Views.MyCustomers.Customer.Index.Adapter
{
    /// <summary>
    /// Backs the customer list with a list that grows page by page. Each row shows the name, the
    /// CPF/CNPJ and the e-mail of the customer.
    /// </summary>
    public class CustomerListAdapter : BaseAdapter<CustomerModel>
    {
        private readonly Activity mActivity;
        /// <summary>
        /// Shared with the caller: FeedData appends to the list of the first page.
        /// </summary>
        private readonly List<CustomerModel> mCustomers;

        public CustomerListAdapter(Activity activity, List<CustomerModel> customers)
        {
            mActivity = activity;
            mCustomers = customers ?? new List<CustomerModel>();
        }

        public override CustomerModel this[int position] => mCustomers[position];
        public override int Count => mCustomers.Count;
        public override long GetItemId(int position) => position;

        public void FeedData(IEnumerable<CustomerModel> newData)
        {
            if (newData == null) return;

            mCustomers.AddRange(newData);
            NotifyDataSetChanged();
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            View view = mActivity.LayoutInflater.Inflate(Resource.Layout.customer_list_item, null, false);
            CustomerModel customer = this[position];

            view.FindViewById<TextView>(Resource.Id.customer_name_text).Text = customer.Name;

            var cpfCnpjText = view.FindViewById<TextView>(Resource.Id.customer_cpf_cnpj_text);
            cpfCnpjText.Text = CpfCnpjMaskViewModel.Mask(customer.CpfCnpj);
            ViewVisibilityUtils.SetVisible(cpfCnpjText, !string.IsNullOrEmpty(customer.CpfCnpj));

            var emailText = view.FindViewById<TextView>(Resource.Id.customer_email_text);
            emailText.Text = customer.Email;
            ViewVisibilityUtils.SetVisible(emailText, !string.IsNullOrEmpty(customer.Email));

            return view;
        }
    }
}
