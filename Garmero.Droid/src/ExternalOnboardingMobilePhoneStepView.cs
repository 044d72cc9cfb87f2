/*
 * Onboarding step that collects a mobile phone number and checks it as it is typed. On proceeding,
 * the step asks the API to send a code to the number and, on success, saves the commercial info;
 * on failure it shows the error and turns off the button's loading state.
 */
using Android.Views;
using Garmero.Droid.Components.SnackBar;
using Garmero.Core;
using System.Threading.Tasks;

namespace Garmero.Droid
{
	public class ExternalOnboardingMobilePhoneStepView : BaseExternalOnboardingStepView
	{
		private CrossEditText mMobilePhoneText;

		public ExternalOnboardingMobilePhoneStepView(ExternalOnboardingHostActivity activity) : base(activity, Resource.Layout.include_external_onboarding_mobile_phone_step) { }

		protected override void OnInitialize(View view)
		{
			base.OnInitialize(view);
			mMobilePhoneText = FindViewById<CrossEditText>(Resource.Id.mobilePhoneEditText);
			mMobilePhoneText.OnTextChanged = () =>
			{
				Data.MobilePhone = mMobilePhoneText.Text;
				mMobilePhoneText.ErrorMessage = null;

				// The invalid-number error is held back until the text reaches 14 characters, so a
				// number that is still being typed is not flagged.
				if (HasAtLeastFourteenChars() && !IsValidMobilePhone())
				{
					NotAbleToProceedWarning();
				}

				OnDataChanged();
			};

			mMobilePhoneText.OnActionGo = () => OnProceedRequested();
		}

		public override void FillFields()
		{
			base.FillFields();

			mMobilePhoneText.Text = Data.MobilePhone;
		}

		public override async Task<bool> Proceed()
		{
			SetNextButtonLoading(true);
			// Sends the Data value, which the text-changed handler keeps equal to the field text.
			var response = await ApiActivationActions.RequestCode(Data.MobilePhone);

			if (response.ResponseRequest)
			{
				return await SaveCommercialInfo();
			}
			else
			{
				GarmeroSnackbar.Show(Activity, response);
				SetNextButtonLoading(false);
			}

			return response.ResponseRequest;
		}

		/// <summary>
		/// Requires both the 14-character minimum and a passing validator.
		/// </summary>
		public override bool IsAbleToProceed() => HasAtLeastFourteenChars() && IsValidMobilePhone();
		
		public override void NotAbleToProceedWarning()
		{
			mMobilePhoneText.ErrorMessage = $"É necessário informar um número válido.";
		}

		// Back
		public override bool OnBackPressed() => SharedExternalOnboarding.Data.MobilePhone.IsNull();

		private bool HasAtLeastFourteenChars() => mMobilePhoneText.Text.Length >= 14;
		private bool IsValidMobilePhone() => MobilePhoneValidator.Validate(mMobilePhoneText.Text);
	}
}
