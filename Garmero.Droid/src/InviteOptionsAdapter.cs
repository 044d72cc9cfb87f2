/*
 * Draws one row of the invite menu: the title, an icon tinted to BLACK_54, and fixed horizontal
 * padding. The Messenger row is recognised by comparing its title with the localized Messenger
 * label, and its icon gets a 1 dp inset on every side.
 */
using Android.Widget;
using Android.App;
using Android.Views;
using AndroidX.Core.Graphics.Drawable;
using System.Collections.Generic;
using Garmero.Core;

namespace Garmero.Droid
{
    public class InviteOptionsAdapter : BaseAdapter<InviteOptionItem>
    {
        Activity activity;
        List<InviteOptionItem> list;

        public InviteOptionsAdapter(Activity _context, List<InviteOptionItem> _list)
        {
            activity = _context;
            list = _list;
        }

        public override int Count => list.Count;

        public override long GetItemId(int position)
        {
            return position;
        }

        public override InviteOptionItem this[int index] => list[index];

        public void ClearData()
        {
            list.Clear();
            NotifyDataSetChanged();
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            var view = convertView;
            if (view == null)
            {
                view = activity.LayoutInflater.Inflate(Resource.Layout.list_item_only_text_with_icon, parent, false);
            }

            var item = this[position];

            var itemLayout = view.FindViewById<LinearLayout>(Resource.Id.ItemLayout);
            var itemName = view.FindViewById<TextView>(Resource.Id.ItemTitle);
            var itemIcon = view.FindViewById<ImageView>(Resource.Id.ItemIcon);

            itemName.Text = item.Title;
            DrawableCompat.SetTint(item.Icon, (int)ColorUtils.BLACK_54);
            itemIcon.SetImageDrawable(item.Icon);

            // 19 dp start and 16 dp end padding with no vertical padding, converted to pixels for
            // the current screen density.
            itemLayout.SetPadding(PixelConvert.DpToPx(19f), 0, PixelConvert.DpToPx(16f), 0);

            // This matches because InviteFriendsActivity builds the Messenger title from this same
            // string resource.
            if (item.Title == GarmeroAndroid.Context.GetString(Resource.String.invite_messenger_label))
            {
                itemIcon.SetPadding(
                    PixelConvert.DpToPx(1f),
                    PixelConvert.DpToPx(1f),
                    PixelConvert.DpToPx(1f),
                    PixelConvert.DpToPx(1f));
            }

            return view;
        }
    }
}
