/*
 * Hosts a multi-step chargeback report for one card statement item, shown in a ViewPager2 with
 * swiping turned off. The steps are info, report and, only when the item allows chargeback
 * documents, documents. A single bottom button drives the flow: OnButtonClicked advances or
 * submits, and SetContext then restyles the button for the current step. Back walks the steps in
 * reverse, resetting the fragment being left, and closes the screen from the first step.
 * Submission fills the shared request model with the report text and any document ids, posts it,
 * and on success returns the updated statement item as the result.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Widget;
using AndroidX.ViewPager2.Widget;
using Garmero.Core;
using Garmero.Droid.Components;
using Garmero.Droid.Components.SnackBar;
using Garmero.Droid.Components.ViewPagers;

namespace Garmero.Droid
{
    [Activity(Theme = "@style/MyTheme.NoWindowTranslucentStatus")]
    public class GarmeroCardStatementChargebackRequestHostActivity : BaseFragmentManagerActivity
    {
        private GarmeroButton mGarmeroButton;

        /// <summary>
        /// Holds the enum's default value until ChangeStep runs; its ToInt value is used as the
        /// pager position, so the step order has to match the order in which fragments are added.
        /// </summary>
        private GarmeroCardStatementChargeBackRequestStep mCurrentStatementChargeBackRequestStep;

        /// <summary>
        /// Created once with the card id and the statement item id; Reason and Documents are filled
        /// in only at submit time.
        /// </summary>
        private GarmeroCardStatementChargeBackRequestModel mChargeBackRequestModel;

        private GarmeroCardStatementChargebackRequestInfoStepFragment mInfoStepFragment;
        private GarmeroCardStatementChargebackRequestReportStepFragment mReportStepFragment;
        private GarmeroCardStatementChargebackRequestDocumentStepFragment mDocumentStepFragment;

        private ViewPager2 mViewPager;
        private DefaultFragmentStateAdapter mDefaultFragmentPagerAdapter;

        private GarmeroCardStatementItemModel mStatementItemModel;

        protected override int LayoutResource => Resource.Layout.activity_garmero_card_statement_chargeback_request;

        public const int REQUEST_CODE = 5646;
        private const string GARMERO_CARD_ID_PARAM = "garmeroCardId";

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            ActivityUtils.OpenFromTheLeft(this);

            SetToolbarTitle("Reportar");

            mStatementItemModel = IntentUtils.GetModel<GarmeroCardStatementItemModel>(Intent);

            // The card id comes from a plain string extra, while the statement item comes from the
            // default model slot.
            mChargeBackRequestModel = new GarmeroCardStatementChargeBackRequestModel(Intent.GetStringExtra(GARMERO_CARD_ID_PARAM), mStatementItemModel.Id);

            mInfoStepFragment = new GarmeroCardStatementChargebackRequestInfoStepFragment();
            mReportStepFragment = new GarmeroCardStatementChargebackRequestReportStepFragment();
            mDocumentStepFragment = new GarmeroCardStatementChargebackRequestDocumentStepFragment();

            // Pager positions follow this list order: info at 0, report at 1, and documents at 2
            // when it is present.
            var fragmentsList = new List<AndroidX.Fragment.App.Fragment> { mInfoStepFragment, mReportStepFragment };

            if (mStatementItemModel.CanRequestChargebackDocuments)
                fragmentsList.Add(mDocumentStepFragment);

            mDefaultFragmentPagerAdapter = new DefaultFragmentStateAdapter(SupportFragmentManager, Lifecycle, fragmentsList);
            mViewPager = FindViewById<ViewPager2>(Resource.Id.activityGarmeroCardStatementChargebackRequestViewPager);
            // With swiping off, the page changes only through ChangeStep, which keeps
            // mCurrentStatementChargeBackRequestStep in step with the visible page.
            mViewPager.UserInputEnabled = false;
            mViewPager.Adapter = mDefaultFragmentPagerAdapter;
            // The limit equals the page count, so every step fragment is kept alive while off
            // screen; RequestChargeback reads the report and document fragments directly.
            mViewPager.OffscreenPageLimit = mDefaultFragmentPagerAdapter.ItemCount;

            mGarmeroButton = FindViewById<GarmeroButton>(Resource.Id.activityGarmeroCardStatementChargebackRequestReportRefundButton);
            mGarmeroButton.OnClick = OnButtonClicked;

            // Styles the button for the initial step.
            SetContext();
        }

        /// <summary>
        /// The report step counts as the last step when there is no documents step, so it then
        /// shows the pink REPORTAR button like the documents step; otherwise the blue next label is
        /// shown.
        /// </summary>
        private void SetContext()
        {
            switch (mCurrentStatementChargeBackRequestStep)
            {
                case GarmeroCardStatementChargeBackRequestStep.INFO:
                    mGarmeroButton.SetText(Resource.String.activity_garmero_card_statement_chargeback_request_next_button);
                    mGarmeroButton.SetGarmeroStyle(GarmeroButtonStyle.BLUE);
                    break;

                case GarmeroCardStatementChargeBackRequestStep.REPORT:
                    if (mStatementItemModel.CanRequestChargebackDocuments)
                    {
                        mGarmeroButton.SetText(Resource.String.activity_garmero_card_statement_chargeback_request_next_button);
                        mGarmeroButton.SetGarmeroStyle(GarmeroButtonStyle.BLUE);
                    }
                    else
                    {
                        mGarmeroButton.Text = "REPORTAR";
                        mGarmeroButton.SetGarmeroStyle(GarmeroButtonStyle.PINK);
                    }

                    break;

                case GarmeroCardStatementChargeBackRequestStep.DOCUMENTS:
                    mGarmeroButton.Text = "REPORTAR";
                    mGarmeroButton.SetGarmeroStyle(GarmeroButtonStyle.PINK);
                    break;
            }
        }

        private void OnButtonClicked()
        {
            Keyboard.Hide();

            switch (mCurrentStatementChargeBackRequestStep)
            {
                // The info step has no validation and moves straight to report.
                case GarmeroCardStatementChargeBackRequestStep.INFO:
                    ChangeStep(GarmeroCardStatementChargeBackRequestStep.REPORT);
                    break;

                case GarmeroCardStatementChargeBackRequestStep.REPORT:
                    // When Validate returns false nothing changes here, and the step stays REPORT.
                    if (mReportStepFragment.Validate())
                    {
                        if (mStatementItemModel.CanRequestChargebackDocuments)
                            ChangeStep(GarmeroCardStatementChargeBackRequestStep.DOCUMENTS);
                        else
                            GarmeroMainThread.InvokeOnMainThreadAsync(RequestChargeback);
                    }

                    break;

                case GarmeroCardStatementChargeBackRequestStep.DOCUMENTS:
                    GarmeroMainThread.InvokeOnMainThreadAsync(RequestChargeback);
                    break;

                // Thrown for any value outside the three steps.
                default: throw new ArgumentOutOfRangeException();
            }

            // Runs after every click, so the button style follows the step that is now current.
            SetContext();
        }

        private async Task RequestChargeback()
        {
            var progressDialog = GarmeroProgressDialog.Create(this);

            // Document ids are read only when the documents step exists; otherwise Documents keeps
            // whatever the model was constructed with.
            if (mStatementItemModel.CanRequestChargebackDocuments)
                mChargeBackRequestModel.Documents = mDocumentStepFragment.GetDocumentIds();

            // The reason text is read from the report fragment at submit time, so edits made up to
            // the final click are included.
            mChargeBackRequestModel.Reason = mReportStepFragment.ReportText;

            var request = await ApiGarmeroCardActions.RequestChargeback(mChargeBackRequestModel);

            progressDialog.Dismiss();

            // On success the returned statement item becomes this screen's OK result; the detail
            // screen reads it from that result.
            if (request.GetResponse(out GarmeroCardStatementItemModel itemModel))
            {
                ActivityUtils.SetResultModelOk(this, itemModel);
                ActivityUtils.CloseActivityToRight(this);
            }
            else
                GarmeroSnackbar.Show(this, request);
        }

        public override void OnHomeButtonClick()
        {
            base.OnHomeButtonClick();
            OnBackPressed();
        }

        /// <summary>
        /// Does not call base.OnBackPressed. It first resets the fragment of the current step
        /// through IFragmentState (a fragment that does not implement it is skipped by the cast),
        /// then moves one step back; only the info step closes the screen.
        /// </summary>
        public override void OnBackPressed()
        {
            (mDefaultFragmentPagerAdapter.GetItem(mCurrentStatementChargeBackRequestStep.ToInt()) as IFragmentState)?.Reset();

            Keyboard.Hide();

            switch (mCurrentStatementChargeBackRequestStep)
            {
                case GarmeroCardStatementChargeBackRequestStep.DOCUMENTS:
                    ChangeStep(GarmeroCardStatementChargeBackRequestStep.REPORT);
                    break;

                case GarmeroCardStatementChargeBackRequestStep.REPORT:
                    ChangeStep(GarmeroCardStatementChargeBackRequestStep.INFO);
                    break;

                case GarmeroCardStatementChargeBackRequestStep.INFO:
                    ActivityUtils.CloseActivityToRight(this);
                    break;

                default: throw new ArgumentOutOfRangeException();
            }

            SetContext();
        }

        /// <summary>
        /// Moves the pager with animation and then records the step; every switch in this class
        /// reads the field, so the two must always change together.
        /// </summary>
        private void ChangeStep(GarmeroCardStatementChargeBackRequestStep requestStep)
        {
            mViewPager.SetCurrentItem(requestStep.ToInt(), true);
            mCurrentStatementChargeBackRequestStep = requestStep;
        }

        /// <summary>
        /// The card id goes in a string extra and the statement item in the default model slot,
        /// matching what OnCreate reads.
        /// </summary>
        public static void Start(Activity activity, GarmeroCardStatementItemModel itemModel, string garmeroCardId)
        {
            var intent = new Intent(activity, typeof(GarmeroCardStatementChargebackRequestHostActivity));
            intent.PutExtra(GARMERO_CARD_ID_PARAM, garmeroCardId);
            IntentUtils.PutModel(intent, itemModel);

            activity.StartActivityForResult(intent, REQUEST_CODE);
        }
    }
}
