/*
 * Builds the request body for anticipating one payment or installment from a batch search result
 * item. Create copies the two ids and assigns the item's file list to the write-only Files
 * property, which keeps only each file's PublicId in TemporaryFileIdList. That list must not be
 * null, since Select runs on it directly. A null PaymentId or InstallmentId is left out of the
 * JSON.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Linq;

namespace Garmero.Core
{
	public class AnticipationRequestModel
	{
		#region [ PROPERTIES ]

		[JsonProperty("payment", NullValueHandling = NullValueHandling.Ignore)]
		public string PaymentId { get; set; }

		[JsonProperty("installment", NullValueHandling = NullValueHandling.Ignore)]
		public string InstallmentId { get; set; }

		public List<string> TemporaryFileIdList { get; set; }

		[JsonIgnore]
		public List<GarmeroFileModel> Files
        {
            set => TemporaryFileIdList = value.Select(model => model.PublicId).ToList();
        }
        #endregion

        #region [ CONSTRUCTORS ]
        public static AnticipationRequestModel Create(BatchAnticipationSearchResultItemModel resultItemModel)
		{
			var anticipationRequestModel = new AnticipationRequestModel
			{
				PaymentId = resultItemModel.PaymentId,
				InstallmentId   = resultItemModel.InstallmentId,
				Files = resultItemModel.Files
			};

			return anticipationRequestModel;
		}
        #endregion
    }
}
