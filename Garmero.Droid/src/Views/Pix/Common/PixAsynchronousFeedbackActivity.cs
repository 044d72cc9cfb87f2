/*
 * Shows the result screen after a Pix operation. Start puts the operation type, an optional
 * out-of-sync suffix and title arguments into the intent, and OnCreate reads them back. OnCreate
 * picks the image and builds string resource names from the sync state and the operation type,
 * then fills the toolbar, title, body and optional sub-body. The proceed button, home and back all
 * run CloseActivities. That method asks the screen underneath to refresh, closes the Pix flow
 * activities still open, and closes this activity last.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Widget;
using Garmero.Core;
using Garmero.Core.Models.Pix;
using Garmero.Droid.Components.ImageViews;
using Garmero.Droid.Components.TextViews;
using Garmero.Droid.Utils.Views;
using Activities_PixAddressKeyIndexActivity = Garmero.Droid.Views.Pix.AddressKey.Activities.PixAddressKeyIndexActivity;
using Activities_PixAddressKeyRequestActivity = Garmero.Droid.Views.Pix.AddressKey.Activities.PixAddressKeyRequestActivity;
using Activities_PixAddressKeyExternalClaimRequestActivity = Garmero.Droid.Views.Pix.AddressKey.Activities.PixAddressKeyExternalClaimRequestActivity;
using Activities_PixAddressKeyOwnershipValidationActivity = Garmero.Droid.Views.Pix.AddressKey.Activities.PixAddressKeyOwnershipValidationActivity;
using Activities_PixAddressKeyDeleteRequestActivity = Garmero.Droid.Views.Pix.AddressKey.Activities.PixAddressKeyDeleteRequestActivity;
using Activities_PixPastePayloadActivity = Garmero.Droid.Views.Pix.QrCode.Activities.Pay.PixPastePayloadActivity;
using Activities_PixQrCodeReaderActivity = Garmero.Droid.Views.Pix.QrCode.Activities.PixQrCodeReaderActivity;
using Activities_PixTransferRequestActivity = Garmero.Droid.Views.Pix.Transfers.Activities.PixTransferRequestActivity;
using Activities_PixManualTransferRequestActivity = Garmero.Droid.Views.Pix.Transfers.Activities.PixManualTransferRequestActivity;
using Activities_PixTransferSummaryActivity = Garmero.Droid.Views.Pix.Transfers.Activities.PixTransferSummaryActivity;
using Activities_PixSummaryActivity = Garmero.Droid.Views.Pix.QrCode.Activities.Pay.PixSummaryActivity;
using Activities_PixTransactionDetailActivity = Garmero.Droid.Views.Pix.Transactions.Activities.PixTransactionDetailActivity;
using Activities_PixAddressKeyExternalClaimReceivedActivity = Garmero.Droid.Views.Pix.AddressKey.Activities.PixAddressKeyExternalClaimReceivedActivity;
using Activities_PixSynchronousAuthorizationActivity = Garmero.Droid.Views.Pix.Common.Authorization.Activities.PixSynchronousAuthorizationActivity;

namespace Garmero.Droid.Views.Pix.Common
{
    [Activity]
    public class PixAsynchronousFeedbackActivity : BaseCompatActivity
    {
        /// <summary>
        /// Request code that Start passes to StartActivityForResult.
        /// </summary>
        public const int REQUEST_CODE = 478;

        /// <summary>
        /// Extra keys written by Start and read by OnCreate; both sides use these constants, so a
        /// key change stays consistent.
        /// </summary>
        private const string OPERATION_TYPE_PARAM = "operationType";
        private const string OUT_OF_SYNC_WINDOW_SUFFIX_PARAM = "outOfSyncWindowSuffix";
        private const string TITLE_PARAMS_PARAM = "titleParams";

        protected override int LayoutResource => Resource.Layout.activity_pix_asynchronous_feedback;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            ActivityUtils.OpenFromTheLeft(this);

            var operationType = IntentUtils.GetEnum<PixAsynchronousFeedbackType>(Intent, OPERATION_TYPE_PARAM);
            var outOfSyncWindowSuffix = Intent.GetStringExtra(OUT_OF_SYNC_WINDOW_SUFFIX_PARAM);
            var titleParams = Intent.GetStringArrayExtra(TITLE_PARAMS_PARAM);
            // The end hour comes first, then the start hour. For example, EndTime 22:00 and
            // StartTime 6:00 give "22h até às 6h". Both times must be set, because .Value on a
            // null nullable throws.
            var asyncWindowText = $"{UserSharedSettings.AccountConfig.PixConfig.AddressKeySyncWindow.EndTime.Value.Hours}h até às {UserSharedSettings.AccountConfig.PixConfig.AddressKeySyncWindow.StartTime.Value.Hours}h";

            var titleText = FindViewById<CustomTextView>(Resource.Id.titleText);
            var bodyText = FindViewById<TextView>(Resource.Id.bodyText);
            var subBodyText = FindViewById<TextView>(Resource.Id.subBodyText);
            var lockImageView = FindViewById<CustomImageView>(Resource.Id.lockImageView);
            // A null or empty suffix means the operation ran inside the sync window and gets the
            // on-sync image; any other suffix selects the off-sync image.
            var feedbackImageResId = string.IsNullOrEmpty(outOfSyncWindowSuffix) ? Resource.Drawable.img_feedback_on_sync : Resource.Drawable.img_feedback_off_sync;
            lockImageView.SetImageResource(feedbackImageResId);

            var proceedButton = FindViewById<GarmeroButton>(Resource.Id.proceedButton);
            proceedButton.SetOnClickListener(CloseActivities);

            // The enum is interpolated by member name. For example, no suffix and
            // REFUND_TRANSACTION give "pix_feedback_on_sync_REFUND_TRANSACTION". The suffixes
            // "_toolbar_title", "_title", "_body" and "_sub_body" are then appended, so a string
            // resource must exist for each combination used.
            var feedbackStringFilename = $"pix_feedback_{(string.IsNullOrEmpty(outOfSyncWindowSuffix) ? "on_sync" : "off_sync")}_{operationType}";

            SetToolbarTitle(AndroidString.Get($"{feedbackStringFilename}_toolbar_title"));

            // The titleParams extra is null when the extra is absent, so an empty argument array
            // is used instead.
            titleText.Text = AndroidString.Get($"{feedbackStringFilename}_title", titleParams ?? new object[0]);
            // The body format receives the window text as its first argument and the suffix,
            // possibly null, as its second.
            bodyText.Text = AndroidString.Get($"{feedbackStringFilename}_body", asyncWindowText, outOfSyncWindowSuffix);

            // Replaces the image chosen above, only for bill payment inside the sync window.
            if (operationType == PixAsynchronousFeedbackType.BILL_PAYMENT && string.IsNullOrEmpty(outOfSyncWindowSuffix))
            {
                lockImageView.SetImageResource(Resource.Drawable.img_feedback_off_sync_human);
            }

            // Only these seven operation types have a sub-body string; for every other type the
            // view is hidden.
            if (operationType == PixAsynchronousFeedbackType.CANCEL_CLAIM_TRANSFER ||
                operationType == PixAsynchronousFeedbackType.REFUND_TRANSACTION ||
                operationType == PixAsynchronousFeedbackType.ADDRESS_KEY_OWNERSHIP_CLAIM_REQUESTED ||
                operationType == PixAsynchronousFeedbackType.ADDRESS_KEY_DELETED ||
                operationType == PixAsynchronousFeedbackType.ADDRESS_KEY_PORTABILITY_CLAIM_REQUESTED ||
                operationType == PixAsynchronousFeedbackType.ADDRESS_KEY_CLAIM_APPROVAL ||
                operationType == PixAsynchronousFeedbackType.ADDRESS_KEY_CLAIM_CANCELLATION)
            {
                subBodyText.Text = AndroidString.Get($"{feedbackStringFilename}_sub_body");
            }
            else
            {
                ViewVisibilityUtils.SetVisible(subBodyText, false);
            }
        }

        /// <summary>
        /// Only the first open activity found, in the order index, fragment view, navigation, is
        /// told to update.
        /// </summary>
        private void CloseActivities()
        {
            BaseCompatActivity activity = null;
            if (TryGetOpenedActivity(out Activities_PixAddressKeyIndexActivity pixIndexActivity))
            {
                activity = pixIndexActivity;
            }
            else if (TryGetOpenedActivity(out FragmentViewActivity fragmentViewActivity))
            {
                activity = fragmentViewActivity;
            }
            else if (TryGetOpenedActivity(out NavigationActivity navigationActivity))
            {
                activity = navigationActivity;
            }

            // When none of the three is open, activity stays null and nothing is refreshed.
            activity?.OnNecessaryUpdate();

            CloseActivity<Activities_PixTransferRequestActivity>();
            CloseActivity<Activities_PixManualTransferRequestActivity>();
            CloseActivity<Activities_PixTransferSummaryActivity>();
            CloseActivity<Activities_PixQrCodeReaderActivity>();
            CloseActivity<Activities_PixPastePayloadActivity>();
            CloseActivity<Activities_PixSummaryActivity>();
            CloseActivity<Activities_PixAddressKeyRequestActivity>();
            CloseActivity<Activities_PixAddressKeyExternalClaimRequestActivity>();
            CloseActivity<Activities_PixAddressKeyOwnershipValidationActivity>();
            CloseActivity<Activities_PixAddressKeyExternalClaimReceivedActivity>();
            CloseActivity<Activities_PixSynchronousAuthorizationActivity>();
            CloseActivity<Activities_PixAddressKeyDeleteRequestActivity>();

            // The transaction detail screen is flagged for update before it is closed.
            if (TryGetOpenedActivity(out Activities_PixTransactionDetailActivity transactionDetailActivity))
            {
                transactionDetailActivity.SetNecessaryUpdate();
                CloseActivity<Activities_PixTransactionDetailActivity>();
            }

            // This activity is closed after the flow activities above it have been dealt with.
            ActivityUtils.CloseActivityToRight(this);
        }

        /// <summary>
        /// Home and back share CloseActivities, so every way out of this screen runs the same
        /// cleanup.
        /// </summary>
        public override void OnHomeButtonClick() => CloseActivities();
        public override void OnBackPressed() => CloseActivities();

        /// <summary>
        /// The params argument gives an empty array when no title arguments are passed.
        /// </summary>
        public static void Start(Activity activity, PixAsynchronousFeedbackType feedbackType, string outOfSyncWindowSuffix, params string[] titleParams)
        {
            var intent = new Intent(activity, typeof(PixAsynchronousFeedbackActivity));
            IntentUtils.PutEnum(intent, OPERATION_TYPE_PARAM, feedbackType);
            intent.PutExtra(OUT_OF_SYNC_WINDOW_SUFFIX_PARAM, outOfSyncWindowSuffix);
            intent.PutExtra(TITLE_PARAMS_PARAM, titleParams);
            activity.StartActivityForResult(intent, REQUEST_CODE);
        }
    }
}
