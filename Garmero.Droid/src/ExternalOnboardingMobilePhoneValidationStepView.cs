/*
 * SMS code step. It shows the number the code was sent to, collects the code in a block field and
 * validates it through the activation API. A skip link sets the activation-message flag and
 * advances without validating, while the wrong-number link steps back.
 */
using System;
using System.Threading.Tasks;
using Android.Text;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using Garmero.Core;
using Garmero.Core.Managers;
using Garmero.Droid.Components.EditTexts;
using Garmero.Droid.Components.SnackBar;

namespace Garmero.Droid
{
    public class ExternalOnboardingMobilePhoneValidationStepView : BaseExternalOnboardingStepView
    {
        private BlockEditText mTokenText;
        private TextView mTitleText;
        private TextView mSkipStepText;
        private TextView mIncorrectNumberText;
		
        public ExternalOnboardingMobilePhoneValidationStepView(ExternalOnboardingHostActivity activity)
			: base(activity, Resource.Layout.external_onboarding_mobile_phone_validation_step_view)
        {
        }

        protected override void OnInitialize(View view)
        {
            base.OnInitialize(view);

            mTitleText = FindViewById<TextView>(Resource.Id.title_text);

            mTokenText = FindViewById<BlockEditText>(Resource.Id.token_text);
            // Each keystroke lets the host re-evaluate IsAbleToProceed.
            mTokenText.TextChanged += (sender, e) =>
            {
                OnDataChanged();
            };
            // The keyboard's Go action behaves like the next button.
            mTokenText.ImeOptions = ImeAction.Go;
            mTokenText.EditorAction += EditorAction;
			
            mSkipStepText = FindViewById<TextView>(Resource.Id.skip_step_text);
            ViewUtils.SetOnClickListener(mSkipStepText, () =>
            {
                // Skipping sets PhoneValidationSkipped before requesting proceed. IsAbleToProceed
                // then passes even with an empty code, and Proceed returns true without calling
                // the API.
                Data.ShouldShowRequestActivationMessage = true;
                Data.PhoneValidationSkipped = true;

                OnProceedRequested();
            });

            mIncorrectNumberText = FindViewById<TextView>(Resource.Id.wrong_phone_number_text);
            ViewUtils.SetOnClickListener(mIncorrectNumberText, () => OnBackRequested());
        }

        private void EditorAction(object sender, TextView.EditorActionEventArgs e)
        {
            if (e.ActionId == ImeAction.Go)
            {
                OnProceedRequested();
            }
        }

        public override void FillFields()
        {
            base.FillFields();

            // Refilling the step cancels an earlier skip and clears the typed code.
            // ShouldShowRequestActivationMessage, however, is left as it was.
            Data.PhoneValidationSkipped = false;

            mTitleText.Text = $"Enviamos um SMS com o\ncódigo de verificação para o\ncelular {Data.MobilePhone}.";
            mTokenText.Text = string.Empty;
        }

        public override async Task<bool> Proceed()
        {
            if (Data.PhoneValidationSkipped)
            {
                return true;
            }

            SetNextButtonLoading(true);
            ApiGenericRequest validateCodeRequest = await ApiActivationActions.ValidateCode(mTokenText.Text);
            SetNextButtonLoading(false);

            // A failure flagged as already executed, meaning the code was validated before, counts
            // as success. Any other failure shows the request's message and keeps the step.
            if (validateCodeRequest.ResponseRequest == false)
            {
                if (validateCodeRequest.IsActionAlreadyExecuted)
                {
                    return true;
                }

                GarmeroSnackbar.Show(Activity, validateCodeRequest);
            }

            return validateCodeRequest.ResponseRequest;
        }

        public override bool IsAbleToProceed()
        {
            return mTokenText.IsCompleted || Data.PhoneValidationSkipped;
        }

        public override void NotAbleToProceedWarning()
        {
            mTokenText.SetError(true);

            GarmeroSnackbar.Build(Activity)
                .WithText("É necessário informar o código que enviamos para seu celular.")
                .WithActionText(Resource.String.unit_ok)
                .WithLength(GarmeroSnackbarLength.INDEFINITE).Show();
        }
    }
}
