/*
 * Shows an overview step before the anticipation contract: it reads an AnticipationModel from the
 * launching intent, makes the terms-of-use sentence clickable, and on advance forwards the same
 * model and the open_detail_after_sign flag to AnticipationContractActivity. Start is the entry
 * point that packs both values into the intent, so the extra key it writes must match the one read
 * in OnCreate.
 */
using System;
using Android.App;
using Android.Content;
using Android.OS;
using Garmero.Core;
using Garmero.Droid.Components.TextViews;
using Garmero.Droid.Utils.Views;

namespace Garmero.Droid
{
    [Activity]
    public class AnticipationContractOverviewActivity : BaseCompatActivity
    {
        public const int REQUEST_CODE = 447;

        protected override int LayoutResource => Resource.Layout.activity_anticipation_contract_overview;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            var anticipationModel = Intent.GetModel<AnticipationModel>();

            ActivityUtils.OpenFromTheLeft(this);
            SetToolbarTitle(Resource.String.request_anticipation_title);

            FindViewById<CustomTextView>(Resource.Id.textView_terms_of_use)
                .AddClickableSentence("Termos de Uso do Garmero", OpenTermsOfUse);

            FindViewById<GarmeroButton>(Resource.Id.button_advance).SetOnClickListener(() =>
            {
                // The flag is read from this activity's intent at click time rather than stored,
                // so it passes through unchanged from whatever the caller gave Start.
                AnticipationContractActivity.Start(this, anticipationModel, Intent.GetBooleanExtra("open_detail_after_sign"));
            });

            // The explanation text is shown only when the model does not set
            // CannotRequestGarmeroExternalOptInAuthorization.
            FindViewById<CustomTextView>(Resource.Id.textView_what_is_contract).SetVisible(!anticipationModel.CannotRequestGarmeroExternalOptInAuthorization);
        }

        public override void OnBackPressed()
        {
            ActivityUtils.CloseActivityToRight(this);

            base.OnBackPressed();
        }

        public override void OnHomeButtonClick()
        {
            ActivityUtils.CloseActivityToRight(this);

            base.OnHomeButtonClick();
        }

        public override void OnNecessaryUpdate()
        {
            base.OnNecessaryUpdate();

            SetNecessaryUpdate();

            // Once an update is signalled, this screen closes itself with the right-slide
            // animation instead of refreshing its content.
            ActivityUtils.CloseActivityToRight(this);
        }

        public static void Start(Activity activity, AnticipationModel anticipationModel, bool openDetailAfterSign)
        {
            var intent = new Intent(activity, typeof(AnticipationContractOverviewActivity));
            intent.PutModel(anticipationModel);
            intent.PutExtra("open_detail_after_sign", openDetailAfterSign);
            activity.StartActivityForResult(intent, REQUEST_CODE);
        }
    }
}
