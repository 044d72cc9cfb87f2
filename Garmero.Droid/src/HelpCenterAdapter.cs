/*
 * Binds HelpCenterItem entries to rows of list_item_help_center, showing the title, icon and
 * description, and uses the position as the item id. The adapter keeps the list it was given
 * rather than a copy, so ClearData empties the caller's list too.
 */
using System.Collections.Generic;
using Android.App;
using Android.Widget;
using Android.Views;
using Garmero.Droid.Utils.Views;

namespace Garmero.Droid
{
    public class HelpCenterAdapter : BaseAdapter<HelpCenterItem>
    {
        Activity activity;
        List<HelpCenterItem> list;

        public HelpCenterAdapter(Activity _context, List<HelpCenterItem> _list)
        {
            activity = _context;
            list = _list;
        }

        public override int Count => list.Count;
        public override long GetItemId(int position) => position;
        public override HelpCenterItem this[int index] => list[index];

        /// <summary>
        /// Empties the shared list and redraws the ListView.
        /// </summary>
        public void ClearData()
        {
            list.Clear();
            NotifyDataSetChanged();
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            // Recycled rows are reused and a new row is inflated only when none is given.
            View view = convertView;
            if (view == null)
            {
                view = activity.LayoutInflater.Inflate(Resource.Layout.list_item_help_center, parent, false);
            }

            HelpCenterItem item = this[position];

            LinearLayout llContainer = view.FindViewById<LinearLayout>(Resource.Id.llContainer);
            TextView txtTitle = view.FindViewById<TextView>(Resource.Id.title);
            ImageView ivIcon = view.FindViewById<ImageView>(Resource.Id.imageView);
            TextView txtDescription = view.FindViewById<TextView>(Resource.Id.description);

            txtTitle.Text = item.Title;
            ivIcon.SetImageResource(item.ImageId);
            txtDescription.Text = item.Description;

            // Only the first row gets 6dp of top padding, and every row gets 16dp on both sides.
            // Other rows reset the top padding to 0, because a recycled view may still carry the
            // first row's padding.
            if(position == 0)
            {
                llContainer.SetPadding(PixelConvert.DpToPx(16), PixelConvert.DpToPx(6), PixelConvert.DpToPx(16), 0);
            }
            else
            {
                llContainer.SetPadding(PixelConvert.DpToPx(16), 0, PixelConvert.DpToPx(16), 0);
            }
            return view;
        }
    }
}
