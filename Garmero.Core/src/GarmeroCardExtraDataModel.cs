/*
 * Builds a GarmeroCardExtraDataModel from the extra data attached to a card list response. Build
 * reads each value from the list model by its key, keeps only the first entry of each
 * denial-reason list, and copies the list model's own awaiting-authorization flag.
 */
using System.Linq;

namespace Garmero.Core
{
	public class GarmeroCardExtraDataModel
    {
		public ErrorModel RequestDenialReason { get; set; }
		public ErrorModel DenialReason { get; set; }
        public decimal Balance { get; set; }
        public bool AwaitingCriticalActionAuthorization { get; set; }
        public bool CanUseGarmeroCard { get; set; }
        public bool NeedsConfirmedTransfer { get; set; }
        public bool IsAuthorizationDeviceActiveAndUnlocked { get; set; }

		public static GarmeroCardExtraDataModel Build(ObjectListModel<GarmeroCardModel> listModel)
		{
			var extraDataModel = new GarmeroCardExtraDataModel();
			// The null-conditional covers a missing list, and FirstOrDefault gives null if the list
			// is present and empty.
			extraDataModel.RequestDenialReason = listModel.GetExtraObject<System.Collections.Generic.List<ErrorModel>>("requestDenialReasons")?.FirstOrDefault();
			extraDataModel.DenialReason = listModel.GetExtraObject<System.Collections.Generic.List<ErrorModel>>("denialReasons")?.FirstOrDefault();
            // Each key must match the name the response uses; how a key that is missing turns out
            // is left to GetExtraAttribute.
            extraDataModel.Balance = listModel.GetExtraAttribute<decimal>("balance");
            extraDataModel.NeedsConfirmedTransfer = listModel.GetExtraAttribute<bool>("needsConfirmedTransfer");
            extraDataModel.IsAuthorizationDeviceActiveAndUnlocked = listModel.GetExtraAttribute<bool>("isAuthorizationDeviceActiveAndUnlocked");
            extraDataModel.CanUseGarmeroCard = listModel.GetExtraAttribute<bool>("canUseGarmeroCard");
            // Unlike the fields above, this comes from a list model property rather than an extra
            // key.
            extraDataModel.AwaitingCriticalActionAuthorization = listModel.IsAwaitingCriticalActionAuthorization;

			return extraDataModel;
		}
	}
}
