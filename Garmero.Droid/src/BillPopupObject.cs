/*
 * Carries one bill menu action: its enum name, the bill, and the row that showed it; Enabled
 * starts true.
 */
using Garmero.Core;

namespace Garmero.Droid
{
	public class BillPopupObject
	{
		public string ItemName { get; set; }
		public bool Enabled { get; set; }
		public BillModel Bill { get; set; }

		public BillItem BillItem { get; set; }

		public BillPopupObject(BillModel billModel, string itemName)
		{
			ItemName = itemName;
			Enabled = true;
			Bill = billModel;
		}
	}
}
