/*
 * Backs a customer picker list. Each row shows either a stored customer, with a name plus email
 * and/or masked phone, or, when the model has no Id, an action row for adding a customer or
 * importing from contacts. GetView reuses convertView, so each branch resets the separator,
 * margins, icon and name visibility that it relies on. Whether the separator line shows depends on
 * the row position and on whether the first entry is the import row.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Garmero.Core;
using Garmero.Droid.Utils.Views;
using Garmero.Droid.Views.LayoutParams;

namespace Garmero.Droid
{
    public class FilterCustomerAdapter : BaseAdapter<CustomerModel>
    {
        /// <summary>
        /// The caller's list is kept by reference, not copied.
        /// </summary>
        List<CustomerModel> list;

        public FilterCustomerAdapter(List<CustomerModel> list)
        {
            this.list = list;
        }

        public override int Count => list.Count;
        public override long GetItemId(int position)
        {
            // The position doubles as the id, so an item's id changes whenever items move.
            return position;
        }
        public override CustomerModel this[int index] => list[index];

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            View view = convertView; // re-use an existing view, if one is available
            if (view == null) // otherwise create a new one
                view = LayoutInflater.FromContext(parent.Context).Inflate(Resource.Layout.listitem_filter_aba_clientes, parent, false);

            CustomerModel customerModel = this[position];

            TextView customerName = view.FindViewById<TextView>(Resource.Id.tv_customerName);
            TextView customerEmailOrPhone = view.FindViewById<TextView>(Resource.Id.tv_customerEmailAndPhone);
            ImageView addIcon = view.FindViewById<ImageView>(Resource.Id.iv_customerIcon);
            View LineItem = view.FindViewById<View>(Resource.Id.view_line_separator);
            LinearLayout containerView = view.FindViewById<LinearLayout>(Resource.Id.ll_container);

            // Default: the first row gets no separator. The branches below may override this.
            if (position == 0)
            {
                ViewVisibilityUtils.SetVisible(LineItem, false);
            }
            else
            {
                ViewVisibilityUtils.SetVisible(LineItem, true);
            }

            // A null Id marks an action row rather than a stored customer.
            if (ObjectUtils.IsNull(customerModel.Id))
            {
                if (customerModel.IsImportFromContacts)
                {
                    customerEmailOrPhone.Text = AndroidString.Get(Resource.String.clients_import_from_contacts);
                    addIcon.SetImageDrawable(DrawableUtils.GetDrawable(Resource.Drawable.icon_import_24px, ColorUtils.BLACK_54));
                }
                else
                {
                    customerEmailOrPhone.Text = "Adicionar novo cliente";
                    addIcon.SetImageDrawable(DrawableUtils.GetDrawable(Resource.Drawable.icon_add_24px, ColorUtils.BLACK_54));
                }

                if (customerModel.IsImportFromContacts)
                {
                    // An import row shows a separator only when it is not first and the list holds
                    // more than two items. For example, Count 3 at position 1 shows it, while
                    // Count 2 hides it.
                    if (Count > 2 && position != 0)
                    {
                        ViewVisibilityUtils.SetVisible(LineItem, true);
                    }
                    else
                    {
                        ViewVisibilityUtils.SetVisible(LineItem, false);
                    }
                }
                else
                {
                    ViewVisibilityUtils.SetVisible(LineItem, true);
                }

                // Action rows get 16dp vertical margins and customer rows 10dp. Both are set every
                // time because a recycled view may come from the other kind of row.
                ViewMarginUtils.SetMarginTopInDp(containerView, 16);
                ViewMarginUtils.SetMarginBottomInDp(containerView, 16);

                ViewVisibilityUtils.SetVisible(customerName, false);
                ViewVisibilityUtils.SetVisible(addIcon, true);
                return view;
            }

            ViewMarginUtils.SetMarginTopInDp(containerView, 10);
            ViewMarginUtils.SetMarginBottomInDp(containerView, 10);

            ViewVisibilityUtils.SetVisible(customerName, true);
            // A customer row shows a separator only when it directly follows a leading import row;
            // for example, [import, customerA] gives customerA a line. This overrides the default
            // set above.
            if (position == 1 && list[position - 1].IsImportFromContacts)
            {
                ViewVisibilityUtils.SetVisible(LineItem, true);
            }
            else
            {
                ViewVisibilityUtils.SetVisible(LineItem, false);
            }

            ViewVisibilityUtils.SetVisible(addIcon, false);

            if (customerModel.Name != null)
            {
                customerName.Text = customerModel.Name;
            }

            // Precedence is email with mobile, email with landline, email alone, mobile, landline,
            // then a fallback message. At most one phone is shown, and mobile is preferred.
            if (customerModel.Email != null && customerModel.MobilePhone != null)
            {
                customerEmailOrPhone.Text = customerModel.Email + " / " + PhoneMaskViewModel.Mask(customerModel.MobilePhone);
            }
            else if (customerModel.Email != null && customerModel.Phone != null)
            {
                customerEmailOrPhone.Text = customerModel.Email + " / " + PhoneMaskViewModel.Mask(customerModel.Phone);
            }
            else if (customerModel.Email != null)
            {
                customerEmailOrPhone.Text = customerModel.Email;
            }
            else if (customerModel.MobilePhone != null)
            {
                customerEmailOrPhone.Text = PhoneMaskViewModel.Mask(customerModel.MobilePhone);
            }
            else if (customerModel.Phone != null)
            {
                customerEmailOrPhone.Text = PhoneMaskViewModel.Mask(customerModel.Phone);
            }
            else
            {
                customerEmailOrPhone.Text = "Nenhum contato informado";
            }
            
            return view;
        }
    }
}
