/*
 * Backs the invite list with a list supplied by the caller and keeps check state on the items
 * themselves, not in the row views. Row checkbox changes and row clicks both end in SetChecked.
 * SetChecked updates the item, reports through the registered callback whether no item is left
 * checked, and redraws. The list is held by reference, so ClearData also empties the caller's
 * list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Views;
using Android.Widget;
using Android.App;
using Garmero.Core;
using Garmero.Droid.Utils.Views;

namespace Garmero.Droid
{
    public class InviteContactsAdapter : BaseAdapter<ContactInviteItem>
    {
        Activity mActivity;
        List<ContactInviteItem> mList;
        Action<bool> mOnCheckedChanged;
        readonly int mType;

        public InviteContactsAdapter(Activity _context, List<ContactInviteItem> _list, int type)
        {
            mActivity = _context;
            mList = _list;
            mType = type;
        }

        public override int Count => mList.Count;

        /// <summary>
        /// Ids are positions, so they are not stable across reordering or clearing.
        /// </summary>
        public override long GetItemId(int position)
        {
            return position;
        }

        public override ContactInviteItem this[int index] => mList[index];

        public void ClearData()
        {
            mList.Clear();
            NotifyDataSetChanged();
        }

        public void SetOnCheckedChanged(Action<bool> action)
        {
            mOnCheckedChanged = action;
        }

        /// <summary>
        /// Works as one toggle for all rows. If at least one row is checked, every row is cleared;
        /// only when none is checked are all of them checked. Example: 3 rows with 1 checked become
        /// 0 checked, and the next call checks all 3.
        /// </summary>
        public void ChangeAllSelection()
        {
            if (mList.Any(x => x.IsChecked))
            {
                mList.ForEach(x => x.IsChecked = false);
            }
            else
            {
                mList.ForEach(x => x.IsChecked = true);
            }

            NotifyDataSetChanged();
        }

        /// <summary>
        /// Returns the checked items in list order, or an empty list when none is checked.
        /// </summary>
        public List<ContactInviteItem> GetSelected()
        {
            return mList.Where(x => x.IsChecked)?.ToList();
        }

        /// <summary>
        /// Rows are recycled, so the listener is replaced before Checked is assigned. Any change
        /// event raised by that assignment then writes to this row's item, not to the item the view
        /// showed before. The checkbox is made non-focusable so the row can still receive
        /// ItemClick.
        /// </summary>
        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            var view = convertView;
            if (view == null)
            {
                view = mActivity.LayoutInflater.Inflate(Resource.Layout.list_item_invite_contact, parent, false);
            }

            var item = this[position];
            var checkedTextView = view.FindViewById<CheckBox>(Resource.Id.CheckItem);
            checkedTextView.Focusable = false;
            checkedTextView.FocusableInTouchMode = false;
            checkedTextView.Clickable = true;

            checkedTextView.SetOnCheckedChangeListener(new CheckedChangedListener(this, position));

            checkedTextView.Checked = item.IsChecked;

            var itemName = view.FindViewById<TextView>(Resource.Id.ItemName);
            var itemPhone = view.FindViewById<TextView>(Resource.Id.ItemPhone);
            var itemEmail = view.FindViewById<TextView>(Resource.Id.ItemEmail);

            itemName.Text = item.Name;
            // The fallback texts appear when the mask returns null or the email is null.
            itemPhone.Text = PhoneMaskViewModel.Mask(item.MobilePhone) ?? "Nenhum telefone válido cadastrado";
            itemEmail.Text = item.Email ?? "Nenhum email válido cadastrado";

            return view;
        }

        public bool IsChecked(int position)
        {
            return this[position]?.IsChecked ?? false;
        }

        /// <summary>
        /// Updates one item, then passes true to the callback when no item is left checked and
        /// false otherwise.
        /// </summary>
        public void SetChecked(bool isChecked, int position)
        {
            this[position].IsChecked = isChecked;

            if (mList.All(x => !x.IsChecked))
            {
                mOnCheckedChanged?.Invoke(true);
            }
            else
            {
                mOnCheckedChanged?.Invoke(false);
            }

            NotifyDataSetChanged();
        }

        /// <summary>
        /// Ties a row position to the adapter so checkbox changes go to SetChecked for that
        /// position. The Java.Lang.Object base is needed to implement an Android listener
        /// interface.
        /// </summary>
        internal class CheckedChangedListener : Java.Lang.Object, CompoundButton.IOnCheckedChangeListener
        {
            InviteContactsAdapter mInviteContactsAdapter;
            readonly int mPosition;

            public CheckedChangedListener(InviteContactsAdapter inviteContactsAdapter, int position)
            {
                mInviteContactsAdapter = inviteContactsAdapter;
                mPosition = position;
            }

            public void OnCheckedChanged(CompoundButton buttonView, bool isChecked)
            {
                mInviteContactsAdapter.SetChecked(isChecked, mPosition);
            }
        }
    }
}
