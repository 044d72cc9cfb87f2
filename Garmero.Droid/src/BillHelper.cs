/*
 * Helpers for bill actions: building the full option list, cancelling a bill through the API along
 * with its authorization step, and turning a status into display text.
 */
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Views;
using Android.Widget;
using Garmero.Core;
using Garmero.Droid.Components.SnackBar;
using Garmero.Droid.Utils;
using Garmero.Droid.Utils.Views;
using System;
using System.Threading.Tasks;

namespace Garmero.Droid
{
	public class BillHelper
	{
		/// <summary>
		/// Creates one option per name returned for BillActionsEnum, in that order, all tied to the
		/// same bill; filtering happens in BillItem.
		/// </summary>
		public static System.Collections.Generic.List<BillPopupObject> BuildOptions(BillModel billModel)
		{
			var options = new System.Collections.Generic.List<BillPopupObject>();
			EnumUtils.GetListEnumString<BillActionsEnum>().ForEach(obj => options.Add(new BillPopupObject(billModel, obj)));
			return options;
		}

		/// <summary>
		/// The loading overlay stays up through the API call and the authorization, whose messages
		/// it shows; onDeleteAction runs only on a parsed delete response and receives the
		/// authorization result, while any other response shows a snackbar.
		/// </summary>
		public async static Task Remove(BaseCompatActivity activity, BillModel billModel, Func<bool, Task> onDeleteAction)
		{
			var progressDialog = FullScreenCrossLoading.Create(activity, "Cancelando pagamento");
			var response = await ApiBillActions.Delete(billModel.Id);

			if (response.GetResponse<BillDeleteModel>(out var billDeleteModel))
			{
				var billCriticalActionSingleAuthorizationManager = new Garmero.Droid.Views.Bill.Managers.BillCriticalActionSingleAuthorizationManager(activity, billDeleteModel, progressDialog.SetMessage);
				var hasBeenAuthorized = await billCriticalActionSingleAuthorizationManager.Authorize(billDeleteModel.CriticalAction);
				await onDeleteAction(hasBeenAuthorized);
			}
			else
			{
				GarmeroSnackbar.Show(activity, response);
			}

			progressDialog.Dismiss();
		}

		public static string TranslateStatus(StatusEnum status)
		{
			if (status == StatusEnum.AWAITING_ACTION_AUTHORIZATION)
				return AndroidString.Get(Resource.String.gratuity_status_waiting_for_app_approval, AuthorizationDeviceService.DeviceTypeName);
			return Locales.Translate($"bill_{status}");
		}
	}
}
