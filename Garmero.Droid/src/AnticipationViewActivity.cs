/*
 * Shows the details of one anticipation and keeps them current. The AnticipationModel from the
 * intent is held in mAnticipationModel, and FillFields redraws the views from it.
 * CancelAnticipation and UpdateAnticipation, including pull-to-refresh, replace that field and
 * call FillFields again. FillFields also invalidates the options menu so the cancel entry follows
 * the current status. The static Start overloads open the screen either from a model already
 * loaded or from an id, fetching the model first.
 */
using System;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Garmero.Core;
using Garmero.Droid.Components.Attachment;
using Garmero.Droid.Components.SnackBar;
using Garmero.Droid.Components.TextViews;
using Garmero.Droid.Utils;
using Garmero.Droid.Utils.Views;
using AndroidX.SwipeRefreshLayout.Widget;

namespace Garmero.Droid
{
    [Activity(Theme = "@style/MyTheme.NoWindowTranslucentStatus")]
    public class AnticipationViewActivity : BaseCompatActivity
    {
        public const int REQUEST_CODE = 952;

        protected override int LayoutResource => Resource.Layout.activity_anticipation_view;

        AnticipationModel mAnticipationModel;

        private AnticipationInformationView mAnticipationInformationView;
        private AnticipationOriginInformationView mAnticipationOriginInformationView;
        private SwipeRefreshLayout mSwipeRefreshLayout;
        private CardInformationView mDeniedReasonView;
        private BannerInformationWhiteView mNotificationsWillBeDisabledView;
        private AttachmentView mDocumentsAttachmentView;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            ActivityUtils.OpenFromTheLeft(this);
            SetToolbarTitle(Resource.String.anticipation_detail_title);

            mAnticipationModel = Intent.GetModel<AnticipationModel>();

            mSwipeRefreshLayout = FindViewById<SwipeRefreshLayout>(Resource.Id.swipe_refresh_layout);
            // Pull-to-refresh reloads the anticipation; UpdateAnticipation clears the spinner
            // itself.
            mSwipeRefreshLayout.Refresh += (sender, args) => { GarmeroMainThread.InvokeOnMainThreadAsync(UpdateAnticipation); };
            mSwipeRefreshLayout.SetColorSchemeColors(ColorUtils.PRIMARY);

            mAnticipationInformationView = FindViewById<AnticipationInformationView>(Resource.Id.anticipationInformationView);
            mAnticipationOriginInformationView = FindViewById<AnticipationOriginInformationView>(Resource.Id.anticipationOriginInformationView);
            mDeniedReasonView = FindViewById<CardInformationView>(Resource.Id.cardView_deniedReason);
            mNotificationsWillBeDisabledView = FindViewById<BannerInformationWhiteView>(Resource.Id.notificationsWillBeDisabledView);

            mDocumentsAttachmentView = FindViewById<AttachmentView>(Resource.Id.attachment_view_documents);
            // Documents are only displayed here, so adding files is turned off.
            mDocumentsAttachmentView.CanAdd(false);

            FillFields();
        }

        private void FillFields()
        {
            // Both keys are built from the raw Status string: a status of X looks up the color
            // "receivableAnticipation.X" and the text "receivable_anticipation_X".
            var statusColor = ColorUtils.GetColorFromData("receivableAnticipation." + mAnticipationModel.Status);
            var statusText = Locales.Translate("receivable_anticipation_" + mAnticipationModel.Status);
            FindViewById<GarmeroDisplayText>(Resource.Id.textView_status).SetText(statusText, false, false, statusColor);

            GarmeroDisplayText.Set(View, Resource.Id.textView_date, DateFormat.GetDateStringFormatted(mAnticipationModel.RequestDate));

            // Only a denied anticipation shows the denial card with DenialObservation and drops
            // the toolbar elevation. Any other status restores the default elevation and hides the
            // card, which matters because FillFields reruns after a refresh or cancel.
            if (mAnticipationModel.StatusEnum == StatusEnum.DENIED)
            {
                RemoveToolbarElevation();
                mDeniedReasonView.SetBody(mAnticipationModel.DenialObservation);
                mDeniedReasonView.SetVisible(true);
            }
            else
            {
                SetDefaultToolbarElevation();
                mDeniedReasonView.SetVisible(false);
            }

            mNotificationsWillBeDisabledView.SetVisible(mAnticipationModel.CustomerNotificationsWillBeEnabledAfterCredit);

            mAnticipationInformationView.Fill(mAnticipationModel);

            mAnticipationOriginInformationView.Fill(mAnticipationModel, () =>
            {
                // The origin opens the payment when one is set; otherwise it falls back to the
                // installment, whose Installment property is used without a null check.
                if (mAnticipationModel.Payment.IsNotNull())
                {
                    PaymentViewActivity.Start(this, mAnticipationModel.Payment.Id);
                    return;
                }

                InstallmentDetailActivity.Start(this, mAnticipationModel.Installment.Id);
            });

            // The attachment section appears only when there are documents; each fill builds a
            // fresh adapter from the current model.
            if (mAnticipationModel.Documents.IsNotNullOrEmpty())
            {
                var documentAdapter = new AnticipationDocumentAttachmentAdapter(this, mAnticipationModel.Documents);
                mDocumentsAttachmentView.SetAdapter(documentAdapter);
                mDocumentsAttachmentView.SetParentVisible(true);
            }
            else
            {
                mDocumentsAttachmentView.SetParentVisible(false);
            }

            // Invalidating the menu makes Android call OnCreateOptionsMenu again, so after a
            // cancel or refresh the cancel option appears or disappears with the new status.
            InvalidateOptionsMenu();
        }

        public override bool OnCreateOptionsMenu(IMenu menu)
        {
            // The ?. guard keeps this from throwing if the menu is built while mAnticipationModel
            // is null; the cancel option is offered only for PENDING_SCHEDULE.
            if (mAnticipationModel?.StatusEnum == StatusEnum.PENDING_SCHEDULE)
                ToolbarMenuUtils.AddDropdownOption(menu, AnticipationActionEnum.CANCEL);

            return base.OnCreateOptionsMenu(menu);
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            if (item.ItemId == AnticipationActionEnum.CANCEL.ToInt())
            {
                // The cancel call is started asynchronously, and the base handler runs right after
                // it starts without waiting for it.
                GarmeroMainThread.InvokeOnMainThreadAsync(CancelAnticipation);
            }

            return base.OnOptionsItemSelected(item);
        }

        public override void OnNecessaryUpdate()
        {
            base.OnNecessaryUpdate();

            SetNecessaryUpdate();

            // An update signal reloads the anticipation through UpdateAnticipation.
            GarmeroMainThread.InvokeOnMainThreadAsync(UpdateAnticipation);
        }

        private async Task CancelAnticipation()
        {
            var anticipationModel = await AnticipationHelper.CancelScheduled(this, mAnticipationModel.Id);

            // A null result leaves the current model and views as they were.
            if (anticipationModel.IsNull()) return;

            mAnticipationModel = anticipationModel;
            FillFields();
            SetNecessaryUpdate();
        }

        private async Task UpdateAnticipation()
        {
            // A null result keeps the old model, but the refresh indicator is cleared in both
            // cases, so it does not stay spinning after a failed load.
            var anticipationModel = await AnticipationHelper.Get(this, mAnticipationModel.Id, false);

            if (anticipationModel.IsNotNull())
            {
                mAnticipationModel = anticipationModel;
                FillFields();
            }

            mSwipeRefreshLayout.Refreshing = false;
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

        public static void Start(Activity activity, string anticipationId)
        {
            // Loads by id behind a progress dialog that is dismissed before the result is checked.
            // On success it delegates to the model overload; otherwise it shows the response in a
            // snackbar and no screen opens.
            GarmeroMainThread.InvokeOnMainThreadAsync(async () =>
            {
                var progressDialog = GarmeroProgressDialog.Create(activity);
                var response = await ApiAnticipationActions.Get(anticipationId);
                progressDialog.Dismiss();

                if (response.GetResponse(out AnticipationModel anticipationModel))
                {
                    Start(activity, anticipationModel);
                    return;
                }

                GarmeroSnackbar.Show(activity, response);
            });
        }

        public static void Start(Activity activity, AnticipationModel anticipationModel)
        {
            var intent = new Intent(activity, typeof(AnticipationViewActivity));
            intent.PutModel(anticipationModel);
            activity.StartActivityForResult(intent, REQUEST_CODE);
        }
    }
}
