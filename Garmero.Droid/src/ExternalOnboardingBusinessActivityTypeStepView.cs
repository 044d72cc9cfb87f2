/*
 * Onboarding step that chooses between products and services with a radio group; the choice is
 * stored in the shared Data and reported to the host. On proceeding, the step loads the business
 * activity list from the API and caches it in Data for the activity steps that follow.
 */
using Android.Views;
using Garmero.Core;
using Garmero.Droid.Components.SnackBar;
using System.Threading.Tasks;

namespace Garmero.Droid
{
	public class ExternalOnboardingBusinessActivityTypeStepView : BaseExternalOnboardingStepView
	{
		private CrossRadioGroup mCrossRadioGroup;
		private CrossRadioButton mProductsRadio;
		private CrossRadioButton mServicesRadio;

		public ExternalOnboardingBusinessActivityTypeStepView(ExternalOnboardingHostActivity activity) : base(activity, Resource.Layout.include_external_onboarding_business_activity_type_step) { }

		protected override void OnInitialize(View view)
		{
			base.OnInitialize(view);
			mCrossRadioGroup = FindViewById<CrossRadioGroup>(Resource.Id.crossRadioGroup);
			mProductsRadio = FindViewById<CrossRadioButton>(Resource.Id.productsRadio);
			mServicesRadio = FindViewById<CrossRadioButton>(Resource.Id.servicesRadio);

			// Any radio other than the products one is treated as services.
			mCrossRadioGroup.OnRadioSelected = radio =>
			{
				if (radio == mProductsRadio)
				{
					Data.BusinessActivityType = BusinessActivityType.PRODUCT;
				}
				else
				{
					Data.BusinessActivityType = BusinessActivityType.SERVICE;
				}

				OnDataChanged();
			};
		}

		public override async Task<bool> Proceed()
		{
			// Once the list is cached, later passes through this step proceed without sending a
			// request.
			if (Data.BusinessActivities.IsNotNull())
			{
				return true;
			}

			SetNextButtonLoading(true);
			var response = await ApiBusinessActivityActions.List();
			SetNextButtonLoading(false);

			if (response.GetResponse(out ObjectListModel<BusinessActivityModel> businessActivities))
			{
				Data.BusinessActivities = businessActivities.Data;
			}
			else
			{
				GarmeroSnackbar.Show(Activity, response);
			}

			// Returns the request's success flag; on failure the snackbar has already shown the
			// error, and Data is left without a list, so the next attempt requests it again.
			return response.ResponseRequest;
		}

		public override void FillFields()
		{
			// With no saved type, no radio is selected, so IsAbleToProceed stays false until the
			// user picks one.
			if (Data.BusinessActivityType.HasValue)
			{
				if (Data.BusinessActivityType == BusinessActivityType.PRODUCT)
				{
					mProductsRadio.SetSelected(true);
				}
				else
				{
					mServicesRadio.SetSelected(true);
				}
			}

			Keyboard.Hide();
		}
		public override bool IsAbleToProceed() => !mCrossRadioGroup.IsSelectionEmpty;
	}
}
