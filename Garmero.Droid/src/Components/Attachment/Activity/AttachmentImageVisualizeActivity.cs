/*
 * Shows an image attachment in a zoomable view and fetches the full file on demand. OnCreate reads
 * the file model and a preview path and an original path from the Intent that Start builds. Once
 * the layout is posted, it shows the file already at the original path, or else a blurred preview
 * with a download button. StartDownload saves the file to the original path and feeds progress
 * into the shared progress dialog. On success it hands over to SetImageView, which decodes and
 * shows the image on the main thread and dismisses the dialog.
 */
using System;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Widget;
using ImageViews.Photo;
using Garmero.Core;
using Garmero.Core.Managers;
using Garmero.Droid.Components.SnackBar;
using Garmero.Droid.Utils.Views;

namespace Garmero.Droid.Components.Attachment.Activity
{
    [global::Android.App.Activity]
    public class AttachmentImageVisualizeActivity : BaseCompatActivity
    {
        /// <summary>
        /// Start passes this to StartActivityForResult, so the calling activity can match this
        /// screen's result by this code.
        /// </summary>
        public const int REQUEST_CODE = 321;
        
        private const string PREVIEW_FILE_PATH_PARAM = "preview_file_path_param";
        private const string ORIGINAL_FILE_PATH_PARAM = "originial_file_path_param";
        
        private TextView mFileSizeText;
        private PhotoView mDocumentImage;
        private FrameLayout mDownloadView;
        private GarmeroFileModel mGarmeroFileModel;
        /// <summary>
        /// Shared by StartDownload and SetImageView: SetImageView creates a dialog only when none
        /// exists, and otherwise reuses the download dialog with a new message.
        /// </summary>
        private GarmeroProgressDialog mGarmeroProgressDialog;
        private string mPreviewFilePath;
        private string mOriginalFilePath;

        protected override int LayoutResource => Resource.Layout.activity_attachment_image_visualize;

        protected override void OnCreate(Android.OS.Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            
            mGarmeroFileModel = IntentUtils.GetModel<GarmeroFileModel>(Intent);
            mPreviewFilePath = Intent.GetStringExtra(PREVIEW_FILE_PATH_PARAM);
            mOriginalFilePath = Intent.GetStringExtra(ORIGINAL_FILE_PATH_PARAM);
            
            // Without the file model there is no title, size or download URL, so the screen
            // reports the problem and closes before touching any view.
            if (ObjectUtils.IsNull(mGarmeroFileModel))
            {
                MobileAlertManager.Alert("AttachmentImageVisualizeActivity.OnCreate", "mGarmeroFileModel.IsNull");
                OnBackPressed();
                return;
            }
            
            SetToolbarTitle(mGarmeroFileModel.OriginalName);
            OverridePendingTransition(Resource.Animation.fade_in, Resource.Animation.fade_in);
            
            mFileSizeText = FindViewById<TextView>(Resource.Id.activity_attachment_image_visualize_file_size_text);
            mFileSizeText.Text = ByteConverter.ConvertToString(mGarmeroFileModel.Size);
            
            mDocumentImage = FindViewById<PhotoView>(Resource.Id.activity_attachment_image_visualize_document_image);
            // Stays disabled while only the blurred preview is shown; SetImageView enables it once
            // the full image is set.
            mDocumentImage.Enabled = false;
            
            mDownloadView = FindViewById<FrameLayout>(Resource.Id.activity_attachment_image_visualize_download_container);
            mDownloadView.SetOnClickListener(new SafeOnClickListener(async () => await StartDownload()));

            AfterPosted += () =>
            {
                // A file already at the original path needs no download, so it is decoded straight
                // away.
                if (Core.FileUtils.Exists(mOriginalFilePath))
                {
                    SetImageView();
                    return;
                }

                GarmeroMainThread.InvokeOnMainThreadAsync(async () =>
                {
                    var ourBitmap = await ExternalFileUtils.BuildPreviewFromFile(mPreviewFilePath);
                    // The preview is blurred and the download button is shown until the full file
                    // is fetched.
                    mDocumentImage.SetImageBitmap(BitmapUtils.BlurBitmap(ourBitmap, 5));
                    ViewVisibilityUtils.SetVisible(mDownloadView, true);
                });
            }; 
        }
        
        private async Task StartDownload()
        {
            mGarmeroProgressDialog = GarmeroProgressDialog.Create(this, Resource.String.load_file_downloading_message);
            mGarmeroProgressDialog.SetIndeterminate(true);
            // Hiding the button blocks a second download while this one runs; the error branch
            // shows it again.
            ViewVisibilityUtils.SetVisible(mDownloadView, false);

            var remoteFileManager = new RemoteFileManager(mGarmeroFileModel.DownloadUrl, mOriginalFilePath, mGarmeroFileModel.Size);

            remoteFileManager.OnProgressChanged = progress => mGarmeroProgressDialog.SetProgress(progress);
            // Only SUCCESS and ERROR are handled; any other status leaves the dialog and the views
            // unchanged.
            remoteFileManager.OnStateChanged = args =>
            {
                if (args.StatusEnum == RemoteFileStatusEnum.SUCCESS)
                {
                    SetImageView();
                    mGarmeroProgressDialog.Dismiss();
                }

                if (args.StatusEnum == RemoteFileStatusEnum.ERROR)
                {
                    // Removing the partial file stops the Exists check in OnCreate from treating a
                    // failed download as complete.
                    Core.FileUtils.Delete(mOriginalFilePath);
                    
                    GarmeroSnackbar.Build(this)
                        .WithText(args.ErrorModel.Message)
                        .Show(true);
                    
                    ViewVisibilityUtils.SetVisible(mDownloadView, true);
                    mGarmeroProgressDialog.Dismiss();
                }
            };

            // The outcome arrives through OnStateChanged, not through this await.
            await remoteFileManager.Download();
        }

        private void SetImageView()
        {
            ViewVisibilityUtils.SetVisible(mDownloadView, false);

            GarmeroMainThread.InvokeOnMainThreadAsync(async () =>
            {
                // When the file opens straight from disk there is no dialog yet; after a download,
                // the existing dialog gets the opening message.
                if (mGarmeroProgressDialog is null)
                {
                    mGarmeroProgressDialog = GarmeroProgressDialog.Create(this, Resource.String.load_file_opening_message);
                }
                else
                {
                    mGarmeroProgressDialog.SetMessage(Resource.String.load_file_opening_message);
                }

                var bitmap = await BitmapUtils.DecodeFileAsync(mOriginalFilePath);
                
                mDocumentImage.SetImageBitmap(bitmap);
                mDocumentImage.Enabled = true;

                DialogUtils.TryDismiss(mGarmeroProgressDialog);
            });
        }

        public override void OnBackPressed()
        {
            base.OnBackPressed();
            ActivityUtils.CloseActivityToRight(this);
        }

        public override void OnHomeButtonClick()
        {
            base.OnHomeButtonClick();
            // Home routes through OnBackPressed, so both exits share the same close transition.
            OnBackPressed();
        }

        /// <summary>
        /// OnCreate reads back the extras written here; the model goes through IntentUtils.PutModel
        /// and comes back through GetModel.
        /// </summary>
        public static void Start(global::Android.App.Activity activity, GarmeroFileModel garmeroFileModel, string previewPath, string originalPath)
        {
            var intent = new Intent(activity, typeof(AttachmentImageVisualizeActivity));
            
            IntentUtils.PutModel(intent, garmeroFileModel);
            intent.PutExtra(PREVIEW_FILE_PATH_PARAM, previewPath);
            intent.PutExtra(ORIGINAL_FILE_PATH_PARAM, originalPath);
            
            activity.StartActivityForResult(intent, REQUEST_CODE);
        }
    }
}
