/*
 * Second and last step of the agreement. It shows the terms text passed in the intent and enables
 * the activate button only while the agreement checkbox is checked. Activating sends the request
 * through PaymentDunningHelper.Request and, when a dunning comes back, hands it to
 * PaymentDunningHelper.OnDunningCreated.
 */
using System;
using Android.App;
using Android.Content;
using Android.Widget;

namespace Garmero.Droid
{
    [Activity(Theme = "@style/MyTheme.NoWindowTranslucentStatus")]
    public class PaymentDunningRequestAgreementSecondStepActivity : BaseCompatActivity
    {
        public const int REQUEST_CODE = 654;
        private const string TERMS_PARAM = "terms";

        #region lifecycle

        protected override int LayoutResource => Resource.Layout.activity_payment_dunning_request_agreement_second_step;

        protected override void OnCreate(global::Android.OS.Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            ActivityUtils.OpenFromTheLeft(this);
            SetToolbarTitle(Resource.String.collection_of_overdue_payment);

            var requestModel = IntentUtils.GetModel<Garmero.Core.PaymentDunningRequestModel>(this.Intent);

            View.SetTextViewText(Resource.Id.termsTextView, this.Intent.GetStringExtra(TERMS_PARAM));

            var activateButton = FindViewById<GarmeroButton>(Resource.Id.activateButton);
            // Starts disabled because the checkbox starts unchecked.
            activateButton.SetDisabledWithAlpha();
            activateButton.OnClick = async () =>
            {
                var dunning = await PaymentDunningHelper.Request(this, requestModel);

                // A null result means no dunning was created, and the screen stays as it is.
                if (dunning == null)
                {
                    return;
                }

                PaymentDunningHelper.OnDunningCreated(dunning);
            };

            FindViewById<CheckBox>(Resource.Id.agreementCheckBox).CheckedChange += (sender, args) =>
            {
                // Unchecking disables the button again, so the request can only be sent while
                // agreement is given.
                if (args.IsChecked)
                {
                    activateButton.SetEnabledWithAlpha();
                    return;
                }

                activateButton.SetDisabledWithAlpha();
            };
        }

        public override void OnHomeButtonClick()
        {
            base.OnHomeButtonClick();
            // Sends the toolbar home button through the same back path.
            OnBackPressed();
        }

        public override void OnBackPressed()
        {
            base.OnBackPressed();
            // Closing transition that pairs with the OpenFromTheLeft opening in OnCreate.
            ActivityUtils.CloseActivityToRight(this);
        }

        #endregion

        #region Start

        /// <summary>
        /// Called from the first step with the same request model and terms.
        /// </summary>
        public static void Start(Activity activity, Garmero.Core.PaymentDunningRequestModel requestModel, string terms)
        {
            Intent intent = new Intent(activity, typeof(PaymentDunningRequestAgreementSecondStepActivity));
            IntentUtils.PutModel(intent, requestModel);
            intent.PutExtra(TERMS_PARAM, terms);

            activity.StartActivityForResult(intent, REQUEST_CODE);
        }

        #endregion
    }
}
