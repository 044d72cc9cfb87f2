/*
 * Adapter for Popup rows built from PopupObject items. Each row shows the item name passed through
 * Locales.Translate, and a row is drawn with reduced alpha when its item is disabled.
 */
using System.Collections.Generic;
using Android.App;
using Android.Views;
using Android.Widget;

namespace Garmero.Droid
{
    public class PopupAdapter<T> : BasePopupAdapter<PopupObject<T>>
    {
        private readonly Activity mActivity;
        private List<PopupObject<T>> mData;

        public PopupAdapter(Activity activity, List<PopupObject<T>> data) : base(data)
        {
            this.mActivity = activity;
            this.mData = data;
        }

        /// <summary>
        /// Indexes the same list that was handed to the base class, so this indexer and
        /// GetPopupItem return the same object for a position.
        /// </summary>
        public override PopupObject<T> this[int position]
        {
            get => mData[position];
        }

        public override int Count => mData.Count;

        //INHERITANCE
        public override long GetItemId(int position)
        {
            return position;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            var view = convertView;
            // Reuses the recycled row when Android supplies one and inflates a new row only
            // otherwise.
            if (view == null)
                view = this.mActivity.LayoutInflater.Inflate(Resource.Layout.item_popup, parent, false);

            var textView = view.FindViewById<TextView>(Resource.Id.txtItemName);

            var item = mData[position];
            textView.Text = Locales.Translate(item.ItemName);

            if (item.Enabled)
                ViewUtils.SetEnabledWithAlpha(textView);
            else
                ViewUtils.SetDisabledWithAlpha(textView);

            return view;
        }
    }
}
