/*
 * First onboarding step, which lets the user proceed only after the terms-of-use checkbox is
 * ticked. Each change to the checkbox reports a data change so the host can ask IsAbleToProceed
 * again, and a sentence in the label opens the terms.
 */
using Android.Graphics;
using Android.Views;
using Android.Widget;
using Garmero.Droid.Components.TextViews;

namespace Garmero.Droid
{
	public class ExternalOnboardingWelcomeStepView : BaseExternalOnboardingStepView
	{
		private CheckBox mTermsOfUseCheckbox;
		private CustomTextView mTermsOfUseTextView;

		public ExternalOnboardingWelcomeStepView(ExternalOnboardingHostActivity activity) : base(activity, Resource.Layout.include_external_onboarding_welcome_step) { }

		protected override void OnInitialize(View view)
		{
			mTermsOfUseCheckbox = FindViewById<CheckBox>(Resource.Id.termsOfUseCheckbox);
			mTermsOfUseTextView = FindViewById<CustomTextView>(Resource.Id.termsOfUseTextView);

			mTermsOfUseCheckbox.CheckedChange += (object sender, Android.Widget.CompoundButton.CheckedChangeEventArgs args) =>
			{
				OnDataChanged();
			};

			mTermsOfUseTextView.Click += (sender, args) =>
			{
				// Tapping the label toggles the box, which raises CheckedChange and so also
				// reaches OnDataChanged.
				mTermsOfUseCheckbox.Checked = !mTermsOfUseCheckbox.Checked;
			};

			mTermsOfUseTextView.AddClickableSentence("Termos de Uso do Garmero", () => Activity.OpenTermsOfUse(), Color.White);

			// On versions below Lollipop, code gives the three logo images fixed sizes in dp.
			if (AndroidVersionUtils.IsLowerThan(Android.OS.BuildVersionCodes.Lollipop))
			{
				var garmeroLogoImageView = FindViewById<ImageView>(Resource.Id.garmeroLogoImageView);
				var garmeroLogoWhiteImageView = FindViewById<ImageView>(Resource.Id.garmeroLogoWhiteImageView);
				var garmeroLogoPiggyImageView = FindViewById<ImageView>(Resource.Id.garmeroLogoPiggyImageView);
				garmeroLogoImageView.SetLayoutParamsInDp(50.27f, 38.13f);
				garmeroLogoWhiteImageView.SetLayoutParamsInDp(46.4f, 30.8f);
				garmeroLogoPiggyImageView.SetLayoutParamsInDp(38.4f, 46.4f);
			}
		}

		public override void FillFields()
		{
			base.FillFields();
			// The box is unticked every time the step is filled, so the terms must be accepted
			// again each time.
			mTermsOfUseCheckbox.Checked = false;
		}

		public override bool IsAbleToProceed() => mTermsOfUseCheckbox.Checked;
	}
}
