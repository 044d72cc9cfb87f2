/*
 * Shows the terms of an anticipation passed in the intent and lets the user sign them. The sign
 * button stays disabled until the additive-term checkbox is checked. Signing sends the
 * anticipation id and the opt-in checkbox state to AnticipationHelper.Agree. On a non-null result
 * the screen can open the detail view, calls SetNecessaryUpdate and finishes. Start is the entry
 * point: it puts the model and the flag into the intent and launches the screen for a result.
 */
using Android.App;
using Android.Content;
using AndroidX.AppCompat.Widget;
using Garmero.Core;
using Garmero.Droid.Managers;
using Garmero.Droid.Utils.Views;
using Android.OS;
using Android.Widget;

namespace Garmero.Droid
{
    [Activity(Theme = "@style/MyTheme.NoWindowTranslucentStatus")]
    public class AnticipationContractActivity : BaseCompatActivity
    {
        protected override int LayoutResource => Resource.Layout.activity_anticipation_contract;

        /// <summary>
        /// Passed to StartActivityForResult by Start, so the calling screen can tell this screen's
        /// result apart from others.
        /// </summary>
        public const int REQUEST_CODE = 652;

        /// <summary>
        /// Read with a default of false, so an intent without this extra never opens the detail
        /// screen after signing.
        /// </summary>
        public const string OPEN_DETAIL_AFTER_SIGN_PARAM = "open_detail_after_sign";

        private AnticipationModel mAnticipationModel;

        private TextView mTermsText;
        private AppCompatCheckBox mAuthorizeGarmeroExternalOptInCheckbox;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            ActivityUtils.OpenFromTheLeft(this);
            SetToolbarTitle(Resource.String.anticipation_title_create);
            // The intent must carry the model through IntentUtils.PutModel, as Start does. The
            // next lines read its Terms, Id and opt-in flag.
            mAnticipationModel = IntentUtils.GetModel<AnticipationModel>(Intent);

            mAuthorizeGarmeroExternalOptInCheckbox = FindViewById<AppCompatCheckBox>(Resource.Id.AuthorizeGarmeroExternalOptInCheckBox);
            mTermsText = FindViewById<TextView>(Resource.Id.TextViewTypeTerms);
            mTermsText.Text = mAnticipationModel.Terms;

            var signButton = FindViewById<GarmeroButton>(Resource.Id.ContractActivityButtonText);
            // Starts disabled; only the additive-term checkbox handler below enables it.
            ViewUtils.SetDisabledWithAlpha(signButton);

            ViewUtils.SetOnClickListener(signButton, async () =>
            {
                // The opt-in checkbox state is read at click time. A null result means the
                // agreement did not go through, so the screen stays open and nothing else runs.
                var anticipation = await AnticipationHelper.Agree(this, mAnticipationModel.Id, mAuthorizeGarmeroExternalOptInCheckbox.Checked);
                if (anticipation == null)
                {
                    return;
                }

                if (Intent.GetBooleanExtra(OPEN_DETAIL_AFTER_SIGN_PARAM, false))
                {
                    AnticipationViewActivity.Start(this, anticipation);
                }

                // Reached only after a successful agreement, and before Finish closes the screen.
                SetNecessaryUpdate();
                Finish();
            });

            AppCompatCheckBox agreeWithAdditiveTermCheckbox = FindViewById<AppCompatCheckBox>(Resource.Id.AcceptAdditiveTermCheckBox);
            agreeWithAdditiveTermCheckbox.CheckedChange += (sender, args) =>
            {
                if (agreeWithAdditiveTermCheckbox.Checked)
                {
                    ViewUtils.SetEnabledWithAlpha(signButton);
                }
                else
                {
                    ViewUtils.SetDisabledWithAlpha(signButton);
                }
            };

            LinearLayout authorizeGarmeroExternalOptInContainer = FindViewById<LinearLayout>(Resource.Id.AuthorizeGarmeroExternalOptInContainer);
            // When the model says authorization cannot be requested, the container is hidden, but
            // the checkbox still keeps its layout state, and that state is what Agree receives.
            ViewVisibilityUtils.SetVisible(authorizeGarmeroExternalOptInContainer, !mAnticipationModel.CannotRequestGarmeroExternalOptInAuthorization);
            // A tap anywhere in the container toggles the checkbox, not only a tap on the box
            // itself.
            ViewUtils.SetOnClickListener(authorizeGarmeroExternalOptInContainer, () => { mAuthorizeGarmeroExternalOptInCheckbox.Checked = !mAuthorizeGarmeroExternalOptInCheckbox.Checked; });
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

        /// <summary>
        /// Launches the screen for a result under REQUEST_CODE. openDetailAfterSign controls
        /// whether a successful signature also opens the anticipation's detail screen.
        /// </summary>
        public static void Start(Activity activity, AnticipationModel anticipationModel, bool openDetailAfterSign)
        {
            Intent intent = new Intent(activity, typeof(AnticipationContractActivity));
            IntentUtils.PutModel(intent, anticipationModel);
            intent.PutExtra(OPEN_DETAIL_AFTER_SIGN_PARAM, openDetailAfterSign);
            activity.StartActivityForResult(intent, REQUEST_CODE);
        }
    }
}
