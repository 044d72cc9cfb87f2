/*
 * Sends a batch of anticipation requests one item at a time on a background task, while a
 * full-screen dialog shows a running count and a circular progress bar. Start loops over the
 * items, pausing while the suspend confirmation is open and stopping once the token is cancelled.
 * Each item goes through Anticipate, which adds to the success or failure count; the first success
 * decides AnticipationToSignTerms. When the loop ends or the user confirms suspension,
 * mFinishSending is set, and back navigation then hands the BatchAnticipationResultModel to the
 * caller through SetUpdateNecessary.
 */
using Android.OS;
using Android.Views;
using Android.Widget;
using Garmero.Core;
using Garmero.Droid.Utils;
using Garmero.Droid.Utils.Views;
using System;
using System.Threading;
using System.Threading.Tasks;
using Garmero.Core.Managers.Segment.Trackers;

namespace Garmero.Droid
{
    public class BatchAnticipationExecuterDialogFragment : BaseDialogFragment
    {
        protected override string TAG => "BatchAnticipationExecuterDialogFragment";

        protected override int ContentResource => Resource.Layout.fragment_batch_anticipation_executer_dialog;

        protected override bool FullScreenDialog => true;

        /// <summary>
        /// Cancelled only by the suspend button. The loop checks it before each item, and it is
        /// also passed to Task.Run.
        /// </summary>
        private readonly CancellationTokenSource mCancellationToken = new CancellationTokenSource();

        private BatchAnticipationSearchResultModel mBatchAnticipationSearchResultModel;

        private CircularProgressBar mCircularProgressBar;

        private TextView mTotalItemsText;
        private TextView mCurrentItemText;

        private BatchAnticipationResultModel mBatchAnticipationResultModel;

        /// <summary>
        /// True while the suspend confirmation is open. The loop waits in 200 ms steps, so no new
        /// request starts until the user answers.
        /// </summary>
        private bool mAbortDialogShowing;
        /// <summary>
        /// Once true, OnFinishSending does nothing, and OnBackPressed closes the dialog instead of
        /// asking to suspend.
        /// </summary>
        private bool mFinishSending;

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            mBatchAnticipationSearchResultModel = BundleUtils.GetModel<BatchAnticipationSearchResultModel>(Arguments);

            mBatchAnticipationResultModel = new BatchAnticipationResultModel();
            // Starts at the full batch size and is cut down to TotalProcessed if the user
            // suspends.
            mBatchAnticipationResultModel.TotalToSent = mBatchAnticipationSearchResultModel.TotalSize;

            view.FindViewById(Resource.Id.backButton).SetOnClickListener(OnBackPressed);

            mTotalItemsText = view.FindViewById<TextView>(Resource.Id.totalItemsText);
            mCurrentItemText = view.FindViewById<TextView>(Resource.Id.currentItemText);

            mCircularProgressBar = view.FindViewById<CircularProgressBar>(Resource.Id.circularProgressBar);
            mCircularProgressBar.SetColor(ColorUtils.PRIMARY);
            mCircularProgressBar.SetBackgroundColor(ColorUtils.BLACK_12);

            mTotalItemsText.Text = mBatchAnticipationSearchResultModel.TotalSize.ToString();

            // The sending loop starts 250 ms after the view is created.
            ActionUtils.RunAfter(Start, 250);
        }

        private void Start()
        {
            _ = Task.Run(async () =>
             {
                 foreach (BatchAnticipationSearchResultItemModel item in mBatchAnticipationSearchResultModel.Items)
                 {
                     while (mAbortDialogShowing)
                         await Task.Delay(200);

                     // A request already running when the user suspends still finishes and is
                     // counted; this check only prevents the next one.
                     if (mCancellationToken.IsCancellationRequested)
                         break;

                     if (await Anticipate(item))
                         mBatchAnticipationResultModel.SentSuccessfulCount += 1;
                     else
                         mBatchAnticipationResultModel.SentFailedCount += 1;

                     ViewUtils.RunOnUiThread(() =>
                     {
                         mCurrentItemText.Text = mBatchAnticipationResultModel.TotalProcessed.ToString();
                         // Integer percentage of processed items. For example, 3 of 8 processed
                         // gives 300 / 8 = 37.
                         var progress = (mBatchAnticipationResultModel.TotalProcessed * 100) / mBatchAnticipationSearchResultModel.TotalSize;
                         mCircularProgressBar.SetProgressWithAnimation(progress, 800);
                     });
                 }

                 // Also reached after a suspend breaks the loop; OnFinishSending then returns at
                 // once, because the suspend handler already set mFinishSending.
                 ViewUtils.RunOnUiThread(OnFinishSending);
             }, mCancellationToken.Token);
        }

        private async Task<bool> Anticipate(BatchAnticipationSearchResultItemModel itemModel)
        {
            var request = await ApiAnticipationActions.Request(AnticipationRequestModel.Create(itemModel));
            if (request.GetResponse(out AnticipationModel anticipationModel))
            {
                // Only the first successful response decides this field. It keeps that
                // anticipation if it needs signed terms and null otherwise, and later successes
                // never change it.
                if (mBatchAnticipationResultModel.SentSuccessfulCount == 0)
                    mBatchAnticipationResultModel.AnticipationToSignTerms = anticipationModel.ShouldSignTerms() ? anticipationModel : null;

                AnticipationTracker.OnRequestSuccessful(anticipationModel, true);
                return true;
            }
            else
            {
                AnticipationTracker.OnBatchRequestFailed(itemModel, request.ErrorMessage);
                return false;
            }
        }

        private void OnFinishSending()
        {
            if (mFinishSending)
                return;

            mFinishSending = true;
            // If every request failed, the dialog closes right away and still hands back the
            // result. Otherwise the success view replaces the running counter.
            if (mBatchAnticipationResultModel.AllAnticipationsFailed)
                OnBackPressed();
            else
            {
                ViewVisibilityUtils.SetVisible(View, Resource.Id.successView, true);
                ViewVisibilityUtils.SetParentVisible(mCurrentItemText, false);
                TextViewUtils.SetTextViewText(this.View, Resource.Id.headerText, "Antecipações solicitadas");
            }
        }

        public override void OnBackPressed()
        {
            if (!mFinishSending)
            {
                // Pauses the loop before the confirmation dialog appears.
                mAbortDialogShowing = true;
                var builder = MaterialDialogManager.Create(Activity, "Suspender solicitações?", "Para que todas as antecipações sejam solicitadas, é necessário aguardar o fim do processo. Ao suspender, as antecipações pendentes não serão efetivadas.");
                builder.SetPositiveButton(Resource.String.do_suspend, () =>
                {
                    // Shrinks the expected total to the number already processed, so the returned
                    // result covers only the items actually sent.
                    mBatchAnticipationResultModel.TotalToSent = mBatchAnticipationResultModel.TotalProcessed;
                    mFinishSending = true;
                    mCancellationToken.Cancel();
                    // Runs again now that mFinishSending is true, so this time it takes the
                    // closing branch.
                    OnBackPressed();
                });
                builder.SetNegativeButton(Resource.String.come_back);
                // Closing the confirmation either way resumes the loop. After a suspend, the loop
                // then sees the cancelled token and stops.
                builder.SetOnDismissListener(() => mAbortDialogShowing = false);
            }
            else
            {
                // Hands the result model back as a bundle before the dialog closes.
                SetUpdateNecessary(BundleUtils.CreateModel(mBatchAnticipationResultModel));
                base.OnBackPressed();
            }
        }

        public static void Start(BaseCompatActivity activity, BatchAnticipationSearchResultModel batchAnticipationSearchResultModel)
        {
            var dialogFragment = new BatchAnticipationExecuterDialogFragment();
            var arguments = BundleUtils.CreateModel(batchAnticipationSearchResultModel);
            // The dialog's open and close animation style is passed along with the model in the
            // arguments.
            arguments.PutInt(ANIM_STYLE_PARAM, Resource.Style.DialogAnimationSettingsActivity);
            dialogFragment.Arguments = arguments;
            dialogFragment.Show(activity.SupportFragmentManager, dialogFragment.TAG);
        }
    }
}
