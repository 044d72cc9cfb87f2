/*
 * First step of the agreement for a dunning request. It shows a subtitle and a list of conditions
 * for the request's dunning type, and the advance button opens the second step with the same
 * request model and terms text. Both values arrive in the intent that Start sets up. Tapping the
 * subtitle opens the terms of use.
 */
using Android.App;
using Android.Content;
using Android.Views;
using Android.Widget;
using Garmero.Core;
using Garmero.Droid.Utils.Views.LayoutParams;
using Garmero.Droid.Views.LayoutParams;

namespace Garmero.Droid
{
    [Activity(Theme = "@style/MyTheme.NoWindowTranslucentStatus")]
    public class PaymentDunningRequestAgreementFirstStepActivity : BaseCompatActivity
    {
        /// <summary>
        /// Passed to StartActivityForResult so the caller can tell which screen a result came from.
        /// </summary>
        public const int REQUEST_CODE = 877;
        private GarmeroButton mAdvanceButton;
        /// <summary>
        /// Intent key for the terms text; the text is read again on click and passed on unchanged.
        /// </summary>
        private const string TERMS_PARAM = "terms";

        #region lifecycle

        protected override int LayoutResource => Resource.Layout.activity_payment_dunning_request_agreement_first_step;

        protected override void OnCreate(global::Android.OS.Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            ActivityUtils.OpenFromTheLeft(this);
            SetToolbarTitle(Resource.String.collection_of_overdue_payment);

            var requestModel = IntentUtils.GetModel<Garmero.Core.PaymentDunningRequestModel>(this.Intent);
            mAdvanceButton = FindViewById<GarmeroButton>(Resource.Id.advanceButton);
            mAdvanceButton.OnClick = () =>
            {
                // The terms are read from the intent at click time and handed to the second step.
                PaymentDunningRequestAgreementSecondStepActivity.Start(this, requestModel, this.Intent.GetStringExtra(TERMS_PARAM));
            };

            var titleMessage = FindViewById<Garmero.Droid.Components.TextViews.CustomTextView>(Resource.Id.subTitleMessage);
            titleMessage.Text = PaymentDunningService.BuildAgreementSubtitleMessage(requestModel.Type);
            titleMessage.SetOnClickListener(() => WebViewHelper.OpenTermsOfUse(this));

            FillConditions(requestModel.Type);
        }

        private void FillConditions(PaymentDunningType dunningType)
        {
            // One TextView is added for each returned condition, in the returned order.
            var conditionList = PaymentDunningService.BuildAgreementConditions(dunningType);
            var conditionsList = FindViewById<LinearLayout>(Resource.Id.conditionsList);

            foreach (string condition in conditionList)
            {
                TextView textView = new TextView(this);
                textView.SetStyle(Resource.Style.GarmeroText_Regular_Normal);
                textView.Text = condition;

                // The view is added before its layout params and top margin are set, so these are
                // applied once it is already inside the list.
                conditionsList.AddView(textView);

                textView.SetLayoutParams(LayoutParamsType.MATCH_PARENT, LayoutParamsType.WRAP_CONTENT);
                ViewGravityUtils.SetGravity(textView, GravityFlags.CenterVertical);
                // Leaves 8 dp of space above each condition.
                textView.SetMarginTopInDp(8);
            }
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
        /// Stores the request model and the terms in the intent; OnCreate reads both back.
        /// </summary>
        public static void Start(Activity activity, Garmero.Core.PaymentDunningRequestModel requestModel, string terms)
        {
            Intent intent = new Intent(activity, typeof(PaymentDunningRequestAgreementFirstStepActivity));
            IntentUtils.PutModel(intent, requestModel);
            intent.PutExtra(TERMS_PARAM, terms);

            activity.StartActivityForResult(intent, REQUEST_CODE);
        }

        #endregion
    }
}
