/*
 * Chooses which payment campaign creation flow to open. A progress dialog is shown while an A/B
 * test variant is fetched for the current customer, and then one of two activities is started.
 */
using Android.App;
using Garmero.Core;
using Garmero.Droid.Views.PaymentCampaign.Request.Activities;

namespace Garmero.Droid.Views.PaymentCampaign.Request
{
	public static class PaymentCampaignRequestHelper
	{
		public static async void OpenRequestWizard(Activity activity, bool openFromBottom)
		{
			var progressDialog = GarmeroProgressDialog.Create(activity);

			var apiGenericRequest =
				await ApiAbTestActions.ChooseVariant("[Android] Novo fluxo de criacao de link de pagamento", null,
					SharedCurrentUser.CustomerId);
			progressDialog.TryDismiss();

			// Only a successful response with variant B opens PaymentCampaignRequestActivity. Any
			// other variant, or a failed request, falls back to CreateCampaignActivity.
			if (apiGenericRequest.GetResponse(out AbTestModel model))
			{
				if (model.VariantEnum.Equals(AbTestVariantEnum.B))
				{
					PaymentCampaignRequestActivity.Start(activity, openFromBottom);
				}
				else
				{
					CreateCampaignActivity.Start(activity, openFromBottom);
				}
			}
			else
			{
				CreateCampaignActivity.Start(activity, openFromBottom);
			}
		}
	}
}
