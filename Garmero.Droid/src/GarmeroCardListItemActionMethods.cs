/*
 * Extension method that tells whether a card list action needs an authorized device: true for
 * ACTIVATE and UNBLOCK, false for every other action.
 */
using AndroidX.Core.Graphics;
using Garmero.Core;
using Garmero.Droid;
using Garmero.Droid.Components.Pagination.RecyclerViews;
using Garmero.Droid.Components.SnackBar;
using Garmero.Droid.Utils.Views;

namespace Garmero.Droid
{
	public static class GarmeroCardListItemActionMethods
	{
		public static bool RequireAuthorizationDevice(this GarmeroCardListItemAction garmeroCardListItemAction)
		{
			if (garmeroCardListItemAction == GarmeroCardListItemAction.ACTIVATE)
			{
				return true;
			}
			else if (garmeroCardListItemAction == GarmeroCardListItemAction.UNBLOCK)
			{
				return true;
			}

			// Any action not matched above falls through to false.
			return false;
		}
	}
}
