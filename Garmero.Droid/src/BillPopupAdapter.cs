/*
 * Serves as the list adapter for the bill action menu; each row reuses a recycled view or inflates
 * bill_options, and positions double as item ids.
 */
using System.Collections.Generic;
using Android.Views;
using Android.Widget;
using Garmero.Core;

namespace Garmero.Droid
{
	public class BillPopupAdapter : BasePopupAdapter<BillPopupObject>
	{
		private List<BillPopupObject> list;
		private View view;

		public BillPopupAdapter(List<BillPopupObject> list) : base(list)
		{
			this.list = list;
		}

		public override BillPopupObject this[int position] => list[position];

		public override int Count => list.Count;

		public override long GetItemId(int position)
		{
			return position;
		}

		public override View GetView(int position, View convertView, ViewGroup parent)
		{
			view = convertView;

			if (view == null)
				view = LayoutInflater.FromContext(parent.Context).Inflate(Resource.Layout.bill_options, parent, false);

			TextView txtOption = view.FindViewById<TextView>(Resource.Id.txt_title);

			BillPopupObject billPopupObject = list[position];
			// The label key is built from the action name, so DELETE looks up bill_popup_DELETE.
			txtOption.Text = Locales.Translate($"bill_popup_{billPopupObject.ItemName}");

			return view;
		}
	}
}
