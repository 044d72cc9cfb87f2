/*
 * Shows the documents attached to one payment dunning and, when the dunning is denied, lets the
 * user attach and send new files. OnCreate reads the model from the launching intent and builds an
 * adapter from its existing documents. It enables the send button only while that adapter holds
 * new files. SendDocuments uploads the public ids of those new files, stores the returned model as
 * the activity result and goes back, so the caller can refresh from it.
 */
using System.Linq;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Widget;
using Garmero.Core;
using Garmero.Droid.Components;
using Garmero.Droid.Components.Attachment;
using Garmero.Droid.Components.SnackBar;
using Garmero.Droid.Utils.Views;

namespace Garmero.Droid
{
    [Activity(Theme = "@style/MyTheme.NoWindowTranslucentStatus")]
    public class PaymentDunningDocumentsViewActivity : BaseCompatActivity
    {
        /// <summary>
        /// Passed to StartActivityForResult by Start; PaymentDunningViewActivity compares against
        /// it in OnActivityResult to recognise a successful send.
        /// </summary>
        public const int REQUEST_CODE = 654;
        protected override int LayoutResource => Resource.Layout.activity_payment_dunning_documents_view;

        /// <summary>
        /// Read once from the intent in OnCreate; supplies the Id used by SendDocuments and the
        /// Documents shown by the adapter.
        /// </summary>
        private PaymentDunningModel mPaymentDunningModel;
        /// <summary>
        /// Holds the existing documents plus the NewFiles the user adds; NewFiles drives both the
        /// send button state and the upload payload.
        /// </summary>
        private PaymentDunningRequestDocumentAttachmentAdapter mAdapter;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            ActivityUtils.OpenFromTheLeft(this);
            SetToolbarTitle("Comprovantes de recuperação");

            mPaymentDunningModel = IntentUtils.GetModel<PaymentDunningModel>(Intent);

            var payment_dunning_text_uploaded_attachments = FindViewById<TextView>(Resource.Id.payment_dunning_text_uploaded_attachments);
            var attachFilesButton = FindViewById<GarmeroButton>(Resource.Id.payment_dunning_view_attach_files_btn);

            // Starts disabled because no new file has been added yet; the OnUpdateNecessary
            // handler below enables it once one exists.
            ViewUtils.SetDisabledWithAlpha(attachFilesButton);
            attachFilesButton.OnClick = () =>
            {
                GarmeroMainThread.InvokeOnMainThreadAsync(SendDocuments);
            };

            // Credit bureau dunnings get the label without the parenthesised suffix used for all
            // other types.
            if (mPaymentDunningModel.TypeEnum.IsCreditBureau())
            {
                payment_dunning_text_uploaded_attachments.Text = "Comprovantes anexados";
            }
            else
            {
                payment_dunning_text_uploaded_attachments.Text = "Comprovantes anexados (opcional)";
            }

            mAdapter = new PaymentDunningRequestDocumentAttachmentAdapter(this, mPaymentDunningModel.Documents, mPaymentDunningModel.DenialReason);

            var uploads = FindViewById<AttachmentView>(Resource.Id.payment_dunning_view_uploads);
            uploads.SetTitle("Nota fiscal e/ou contrato com firma reconhecida em cartório");
            uploads.SetSubtitle("Toque aqui para selecionar o arquivo.");
            // Runs whenever the attachment list changes and recomputes the button state from
            // NewFiles, so removing the last new file disables sending again.
            uploads.OnUpdateNecessary += () =>
            {
                if (mAdapter.NewFiles.Any())
                {
                    ViewUtils.SetEnabledWithAlpha(attachFilesButton);
                }
                else
                {
                    ViewUtils.SetDisabledWithAlpha(attachFilesButton);
                }
            };

            // Only denied dunnings accept new uploads; for any other status adding is switched off
            // and the button hidden, leaving a read-only list.
            if (mPaymentDunningModel.StatusEnum.IsDenied())
            {
                ViewVisibilityUtils.SetVisible(attachFilesButton);
                uploads.CanAdd(true);
            }
            else
            {
                uploads.CanAdd(false);
                ViewVisibilityUtils.SetVisible(attachFilesButton, false);
            }

            var permissionCard = FindViewById<PermissionRequiredCardView>(Resource.Id.permission_required_card);
            permissionCard.SetPermission(ActionPermission.VIEW_DUNNING_DOCUMENTS, new[] { AppPermission.WRITE_EXTERNAL_STORAGE });
            // The adapter is attached only after the storage permission is granted, so until then
            // the attachment view has no adapter to list documents from.
            permissionCard.OnGranted = () =>
            {
                uploads.SetAdapter(mAdapter);
            };
        }

        /// <summary>
        /// Keeps the progress dialog open across the API call and dismisses it before the response
        /// is checked, on success and failure alike. On failure it shows a snackbar built from the
        /// request and the user stays on this screen.
        /// </summary>
        private async Task SendDocuments()
        {
            var progressDialog = GarmeroProgressDialog.Create(this);

            // Only the newly added files are sent, identified by PublicId; documents already on
            // the model are not resent.
            var request = await ApiPaymentDunningActions.SendDocuments(mPaymentDunningModel.Id, mAdapter.NewFiles.Select(x => x.PublicId).ToList());
            progressDialog.Dismiss();

            if (request.GetResponse(out PaymentDunningModel paymentDunningModel))
            {
                // The returned model becomes the activity result, which the caller reads in
                // OnActivityResult before this screen closes.
                ActivityUtils.SetResultModelOk(this, paymentDunningModel);
                OnBackPressed();
            }
            else
            {
                GarmeroSnackbar.Show(this, request);
            }
        }

        public override void OnHomeButtonClick()
        {
            base.OnHomeButtonClick();
            OnBackPressed();
        }

        /// <summary>
        /// Runs the base back handling first, then the right-closing transition; the home button
        /// and a successful send both close through here.
        /// </summary>
        public override void OnBackPressed()
        {
            base.OnBackPressed();
            
            ActivityUtils.CloseActivityToRight(this);
        }

        public static void Start(Activity activity, PaymentDunningModel paymentDunningModel)
        {
            // The model travels in the intent and is read back by IntentUtils.GetModel in
            // OnCreate.
            var intent = new Intent(activity, typeof(PaymentDunningDocumentsViewActivity));

            IntentUtils.PutModel(intent, paymentDunningModel);

            activity.StartActivityForResult(intent, REQUEST_CODE);
        }
    }
}
