/*
 * Onboarding step where the user picks a specific product or service activity and, for the "other"
 * entry, types a description. Picking opens a select screen whose callback writes the choice into
 * the shared Data, shows the description field only for "other" and notifies the host. FillFields
 * restores saved values only when they match the type chosen in the earlier step. To proceed, the
 * user must have chosen an activity and, for "other", typed a non-blank description; the step then
 * saves the commercial info.
 */
using Android.Views;
using Garmero.Core;
using Garmero.Droid.Utils.Views;
using System.Threading.Tasks;

namespace Garmero.Droid
{
	public class ExternalOnboardingBusinessActivityStepView : BaseExternalOnboardingStepView
	{
		private CrossEditText mProductText;
		private CrossEditText mOthersDescriptionText;

		public ExternalOnboardingBusinessActivityStepView(ExternalOnboardingHostActivity activity) : base(activity, Resource.Layout.include_external_onboarding_business_activity_step) { }

		protected override void OnInitialize(View view)
		{
			base.OnInitialize(view);
			mProductText = FindViewById<CrossEditText>(Resource.Id.productEditText);
			mProductText.OnClick = () =>
			{
				ExternalOnboardingBusinessActivitySelectActivity.Start(item =>
				{
					mProductText.Text = item.Name;
					Data.BusinessActivity = item;
					// Every new pick empties the description field and clears its error, so text
					// typed for an earlier choice does not stay on screen.
					mOthersDescriptionText.SetVisible(Data.BusinessActivity.IsOther);
					mOthersDescriptionText.Text = string.Empty;
					mOthersDescriptionText.ErrorMessage = null;

					if (Data.BusinessActivity.IsOther)
					{
						mOthersDescriptionText.RequestFocus();
					}
					OnDataChanged();
				});
			};

			// This field is assigned after the click handler above is set, which works because
			// that handler reads it only later, when a pick is made.
			mOthersDescriptionText = FindViewById<CrossEditText>(Resource.Id.othersDescriptionEditText);
			mOthersDescriptionText.OnTextChanged = () =>
			{
				mOthersDescriptionText.ErrorMessage = null;
				Data.BusinessActivityDescription = mOthersDescriptionText.Text;
				OnDataChanged();
			};

			mOthersDescriptionText.OnActionGo = () => OnProceedRequested();
		}

		public override void FillFields()
		{
			// A saved activity of the other type (product vs service) is discarded, not
			// shown.
			if (Data.BusinessActivity.IsNotNull() && Data.BusinessActivity.TypeEnum == Data.BusinessActivityType)
			{
				mProductText.Text = Data.BusinessActivity.Name;
				mOthersDescriptionText.Text = Data.BusinessActivity.IsOther ? Data.BusinessActivityDescription : string.Empty;
			}
			else
			{
				Data.BusinessActivity = null;
				mProductText.Text = null;
				mOthersDescriptionText.Text = null;
			}

			// The hints follow the chosen type whether or not a saved activity was restored.
			mProductText.Hint = Data.BusinessActivityType == BusinessActivityType.PRODUCT ? "Selecione um produto" : "Selecione um serviço";
			mOthersDescriptionText.Hint = Data.BusinessActivityType == BusinessActivityType.PRODUCT ? "Descreva seu produto" : "Descreva seu serviço";

			mOthersDescriptionText.SetVisible(Data.BusinessActivity?.IsOther ?? false);
		}

		// Go

		public override async Task<bool> Proceed() => await SaveCommercialInfo();

		public override bool IsAbleToProceed()
		{
			if (Data.BusinessActivity.IsNull())
			{
				return false;
			}

			if (IsOthersDescriptionMandatory())
			{
				return false;
			}

			return true;
		}

		/// <summary>
		/// Only a missing description gets a message; when no activity is chosen, nothing is shown.
		/// </summary>
		public override void NotAbleToProceedWarning()
		{
			if (IsOthersDescriptionMandatory())
			{
				mOthersDescriptionText.ErrorMessage = $"É necessário descrever seu {(Data.BusinessActivity.TypeEnum == BusinessActivityType.PRODUCT ? "produto" : "serviço")}.";
			}
		}

		private bool IsOthersDescriptionMandatory() => Data.BusinessActivity.IsNotNull() && Data.BusinessActivity.IsOther && Data.BusinessActivityDescription.IsNullOrWhiteSpace();
	}
}
