/*
 * Shows the totals of a batch anticipation and starts its execution. The item count links to
 * BatchAnticipationItemsActivity in view-only mode, and the execute button opens
 * BatchAnticipationExecuterDialogFragment. When that dialog returns Ok, the user may be asked to
 * sign the contract of the anticipation that needs terms. Either way, FinishExecution closes the
 * item list, sends the result to BatchAnticipationFilterActivity and closes this screen.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using Garmero.Core;
using Garmero.Droid.Components.TextViews;
using Garmero.Droid.Utils;
using Garmero.Droid.Utils.Views;
using System;

namespace Garmero.Droid
{
    [Activity(Theme = "@style/MyTheme.NoWindowTranslucentStatus")]
    public class BatchAnticipationSummaryActivity : BaseCompatActivity
    {
        public const int REQUEST_CODE = 895;

        private BatchAnticipationSearchResultModel mBatchAnticipationSearchResultModel;

        private BatchAnticipationResultModel mBatchAnticipationResultModel;

        protected override int LayoutResource => Resource.Layout.activity_batch_anticipation_summary;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            ActivityUtils.OpenFromTheLeft(this);
            SetToolbarTitle(Resource.String.batch_anticipation);

            mBatchAnticipationSearchResultModel = IntentUtils.GetModel<BatchAnticipationSearchResultModel>(Intent);

            var totalSizeText = FindViewById<GarmeroDisplayText>(Resource.Id.totalSizeText);
            // The count text is a link that reopens the item list in view-only mode, using the
            // same model.
            totalSizeText.SetLinkText($"{mBatchAnticipationSearchResultModel.TotalSize} antecipações", false, () => BatchAnticipationItemsActivity.Start(this, mBatchAnticipationSearchResultModel, true));

            GarmeroDisplayText.Set(View, Resource.Id.totalValue, ValueFormat.FormatWithCurrencySymbol(mBatchAnticipationSearchResultModel.TotalValue));
            GarmeroDisplayText.Set(View, Resource.Id.totalFee, ValueFormat.FormatWithCurrencySymbol(mBatchAnticipationSearchResultModel.TotalFee));
            GarmeroDisplayText.Set(View, Resource.Id.totalNetValue, ValueFormat.FormatWithCurrencySymbol(mBatchAnticipationSearchResultModel.TotalNetValue));

            var boletoText = FindViewById<TextView>(Resource.Id.boletoText);
            // The boleto notice is shown only when the batch has at least one boleto item.
            ViewVisibilityUtils.SetVisible(boletoText, mBatchAnticipationSearchResultModel.HasAnyBoletoItem());

            var executeButton = FindViewById<GarmeroButton>(Resource.Id.executeButton);
            executeButton.Text = "Antecipar " + ValueFormat.FormatWithCurrencySymbol(mBatchAnticipationSearchResultModel.TotalValue);
            executeButton.OnClick = () => BatchAnticipationExecuterDialogFragment.Start(this, mBatchAnticipationSearchResultModel);
        }

        /// <summary>
        /// Any result other than Ok is ignored, and this screen stays open.
        /// </summary>
        public override void OnDialogResult(Result result, Bundle extras)
        {
            if (result == Result.Ok)
            {
                mBatchAnticipationResultModel = extras.GetModel<BatchAnticipationResultModel>();

                // Set only when the batch's first successful request needed signed terms. The
                // dialog cannot be cancelled, so the user must choose to sign now or later.
                if (ObjectUtils.IsNotNull(mBatchAnticipationResultModel.AnticipationToSignTerms))
                {
                    var builder = MaterialDialogManager.Create(this, "Assinar contrato", "Para concluir sua solicitação é necessário assinar o contrato de efetivação.");
                    builder.SetCancelable(false);
                    // Signing opens the contract screen; whatever it returns, OnActivityResult
                    // then finishes the flow.
                    builder.SetPositiveButton(Resource.String.sign_the_contract, () => AnticipationContractOverviewActivity.Start(this, mBatchAnticipationResultModel.AnticipationToSignTerms, false));
                    // Signing later finishes the flow the same way as when no signature is needed.
                    builder.SetNegativeButton(Resource.String.sign_later, FinishExecution);
                }
                else
                    FinishExecution();
            }
        }

        private void FinishExecution()
        {
            CloseActivity<BatchAnticipationItemsActivity>();
            // The result model goes back to BatchAnticipationFilterActivity with Ok, before this
            // screen closes through OnBackPressed.
            CloseActivityWithResult<BatchAnticipationFilterActivity>(Result.Ok, BundleUtils.CreateModel(mBatchAnticipationResultModel));
            OnBackPressed();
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

        protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);

            // Any return from the contract screen finishes the flow, whatever its result code.
            if (requestCode == AnticipationContractOverviewActivity.REQUEST_CODE)
                FinishExecution();
        }

        public static void Start(Activity activity, BatchAnticipationSearchResultModel batchAnticipationSearchResultModel)
        {
            var intent = new Intent(activity, typeof(BatchAnticipationSummaryActivity));
            IntentUtils.PutModel(intent, batchAnticipationSearchResultModel);
            activity.StartActivityForResult(intent, REQUEST_CODE);
        }
    }
}
