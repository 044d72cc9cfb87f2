/*
 * Lets the user choose between a business debit card and a business prepaid card before a card
 * request starts. Start first calls the request-validation API behind a progress dialog, and it
 * opens this screen only when that call returns a response; the validation result travels in the
 * intent. OnCreate disables each option whose denied-reasons list is not valid, and it keeps the
 * advance button disabled until a radio's checked state changes. The chosen type is kept in a
 * field and handed to GarmeroCardRequestActivity when the user advances.
 */
using System;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Garmero.Core;
using Garmero.Core.Extensions;
using Garmero.Core.Models.GarmeroCard;
using Garmero.Droid.Components.Radios.CardRadio;
using Garmero.Droid.Components.SnackBar;
using RadioButton = Garmero.Droid.Components.Radios.CardRadio.RadioButton;

namespace Garmero.Droid
{
    [Activity(Theme = "@style/MyTheme.NoWindowTranslucentStatus")]
    public class GarmeroCardRequestTypeSelectActivity : BaseCompatActivity
    {
        /// <summary>
        /// Validation result from the intent; its two denied-reason lists decide which radio
        /// options stay usable.
        /// </summary>
        private GarmeroCardRequestValidationDTO mRequestValidation;

        private RadioButton mBusinessCardRadioButton;
        private RadioButton mPrepaidCardRadioButton;

        private GarmeroButton mAdvanceButton;

        /// <summary>
        /// Holds the enum's default value until OnTypeSelected runs; the advance button is kept
        /// disabled until that first selection.
        /// </summary>
        private GarmeroCardType mSelectedType;

        public const int REQUEST_CODE = 147;

        protected override int LayoutResource => Resource.Layout.activity_garmero_card_request_type_selection;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            ActivityUtils.OpenFromTheLeft(this);
            SetToolbarTitle(Resource.String.garmero_card_request_type_select_toolbar_title);

            mRequestValidation = IntentUtils.GetModel<GarmeroCardRequestValidationDTO>(Intent);

            mBusinessCardRadioButton = FindViewById<RadioButton>(Resource.Id.activityGarmeroCardRequestTypeSelectionDebitCard);
            mPrepaidCardRadioButton = FindViewById<RadioButton>(Resource.Id.activityGarmeroCardRequestTypeSelectionPrepaidCard);
            mAdvanceButton = FindViewById<GarmeroButton>(Resource.Id.activityGarmeroCardRequestTypeSelectionButtonAdvance);

            // Both radios share one handler, which tells them apart by comparing the sender.
            mBusinessCardRadioButton.CheckedChanged += OnTypeSelected;
            mPrepaidCardRadioButton.CheckedChanged += OnTypeSelected;

            // A disabled option shows the first denied reason from its list as the explanation.
            if (!mRequestValidation.EloDebitDeniedReasons.IsValid())
                mBusinessCardRadioButton.Disable(mRequestValidation.EloDebitDeniedReasons.FirstMessage());

            if (!mRequestValidation.EloDebitPrepaidDeniedReasons.IsValid())
                mPrepaidCardRadioButton.Disable(mRequestValidation.EloDebitPrepaidDeniedReasons.FirstMessage());

            // Starts disabled so that a type has to be selected first.
            ViewUtils.SetDisabledWithAlpha(mAdvanceButton);

            ViewUtils.SetOnClickListener(mAdvanceButton,
                () => GarmeroCardRequestActivity.Start(this, mSelectedType));
        }

        /// <summary>
        /// Enables advance on any checked change, and any sender other than the business radio maps
        /// to the prepaid type.
        /// </summary>
        private void OnTypeSelected(object sender, RadioButton e)
        {
            ViewUtils.SetEnabledWithAlpha(mAdvanceButton);

            // Example: checking the prepaid radio gives a sender that is not
            // mBusinessCardRadioButton, so ELO_DEBIT_BUSINESS_PREPAID is stored.
            mSelectedType = sender == mBusinessCardRadioButton ? GarmeroCardType.ELO_DEBIT_BUSINESS : GarmeroCardType.ELO_DEBIT_BUSINESS_PREPAID;
        }

        public override void OnHomeButtonClick()
        {
            base.OnHomeButtonClick();
            OnBackPressed();
        }

        public override void OnBackPressed()
        {
            base.OnBackPressed();
            ActivityUtils.CloseActivityToRight(this);
        }

        /// <summary>
        /// Runs on the main thread. It validates first and closes the dialog whether or not the
        /// call succeeded, then either opens this screen for a result with REQUEST_CODE or shows
        /// the request's error in a snackbar.
        /// </summary>
        public static void Start(BaseCompatActivity activity)
        {
            GarmeroMainThread.InvokeOnMainThreadAsync(async () =>
            {
                var garmeroProgressDialog = GarmeroProgressDialog.Create(activity);

                var requestValidationRequest = await ApiGarmeroCardActions.ValidateRequest();

                DialogUtils.TryDismiss(garmeroProgressDialog);

                if (requestValidationRequest.GetResponse(out GarmeroCardRequestValidationDTO requestValidation))
                {
                    var intent = new Intent(activity, typeof(GarmeroCardRequestTypeSelectActivity));

                    // The validation DTO goes into the default model slot, which OnCreate reads
                    // without a key.
                    IntentUtils.PutModel(intent, requestValidation);

                    activity.StartActivityForResult(intent, REQUEST_CODE);
                }
                else
                {
                    GarmeroSnackbar.Show(activity, requestValidationRequest);
                }
            });
        }
    }
}
