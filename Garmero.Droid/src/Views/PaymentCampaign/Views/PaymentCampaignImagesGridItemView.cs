/*
 * A grid cell for a payment campaign's image list. It shows one of several states (empty slot,
 * uploading, uploaded, failed, downloading, not downloaded) by setting Status and then calling
 * UpdateByStatus. Tapping the empty slot opens a gallery/camera sheet. The picked file is uploaded
 * through RemoteFileManager, either to the campaign's images endpoint when a campaign id is set or
 * to a temporary file endpoint. The returned model is then stored, and the local file is copied to
 * DownloadPath. SetFile loads an existing campaign file, reusing the local copy if there is one
 * and otherwise downloading it after a storage permission request.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;

using Android.Content;
using Android.Graphics;
using Android.Util;
using Android.Views;
using Android.Widget;

using Garmero.Core;
using Garmero.Core.Managers;

using Garmero.Core.Models.PaymentCampaign;

using Garmero.Droid.Components.ImageViews;
using Garmero.Droid.Components.Dialogs.BottomSheet;
using Garmero.Droid.Managers.Medias;
using Garmero.Droid.Utils.Views;

namespace Garmero.Droid.Views.PaymentCampaign.Views
{
    public class PaymentCampaignImagesGridItemView : FrameLayout
    {
        /// <summary>
        /// Holds the file metadata from a temporary upload, or the campaign file's Image. Its
        /// DownloadUrl and Size drive downloads, and its PublicId is what GetTemporaryFileId
        /// returns.
        /// </summary>
        public GarmeroFileModel GarmeroFileModel;
        /// <summary>
        /// Set by SetFile or by a campaign upload. Its Id is used by RemoveImage for the server
        /// delete, and its Image takes precedence over GarmeroFileModel in DownloadPath.
        /// </summary>
        public PaymentCampaignFileDTO CampaignFileModel;
        /// <summary>
        /// Local path of the last picked image. The parameterless UploadImage sends it again, and
        /// SetImage falls back to it when DownloadPath is null.
        /// </summary>
        public string CurrentPath;
        /// <summary>
        /// Only gates the empty-slot tap in AddImageClick. SetDisable clears it.
        /// </summary>
        public bool IsEnabled;

        public Action<string> OnError;
        public Action OnOrganizeView;
        public Action<PaymentCampaignImagesGridItemView> OnRetryButtonClicked;
        public Action<PaymentCampaignImagesGridItemView> OnRetryButtonLongClicked;

        /// <summary>
        /// Raised after a successful upload, once the response model is stored and the local copy
        /// has been attempted.
        /// </summary>
        public Action OnUpdateNecessary;
        /// <summary>
        /// UpdateByStatus reads this to choose which layers to show, so call it after changing the
        /// value.
        /// </summary>
        public StatusEnum Status = StatusEnum.NONE;

        private readonly ImageView mAddImage;

        private readonly ImageView mCampaignImage;

        private readonly CustomImageView mDownloadImage;

        private readonly FrameLayout mMainImageInfoLayout;

        private readonly View mOpacityView;

        private readonly FrameLayout mSelectedViewLayout;
        private readonly ImageView mTryAgainImage;

        /// <summary>
        /// When set, uploads target the campaign images endpoint and RemoveImage also deletes the
        /// file on the server.
        /// </summary>
        private string mCampaignId;

        private readonly LinearLayout mDownloadTryAgain;

        private readonly LinearLayout mEmptySlotLayout;

        private bool mIsMain;

        /// <summary>
        /// Kept so UpdateByStatus can restore the selection overlay after HideAll clears it.
        /// </summary>
        private bool mIsSelected;

        private readonly ProgressBar mProgressBar;

        /// <summary>
        /// Replaced on every upload. Downloads use their own local instance instead.
        /// </summary>
        private RemoteFileManager mRemoteFileManager;

        private readonly FrameLayout mTryAgainLayout;

        public PaymentCampaignImagesGridItemView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            View.Inflate(context, Resource.Layout.view_payment_campaign_images_grid_item, this);

            mCampaignImage = FindViewById<ImageView>(Resource.Id.ivPaymentCampaignImage);

            mMainImageInfoLayout = FindViewById<FrameLayout>(Resource.Id.flPaymentCampaignMainImageInfo);

            mSelectedViewLayout = FindViewById<FrameLayout>(Resource.Id.flPaymentCampaignSelected);

            mTryAgainLayout = FindViewById<FrameLayout>(Resource.Id.flPaymentCampaignTryAgain);

            mDownloadTryAgain = FindViewById<LinearLayout>(Resource.Id.llPaymentCampaignStartDownload);

            mTryAgainImage = FindViewById<CustomImageView>(Resource.Id.ivPaymentCampaignTryAgain);
            // The try-again and download icons raise the same callbacks with this cell, so the
            // caller decides what to retry.
            mTryAgainImage.Click += (sender, args) => OnRetryButtonClicked?.Invoke(this);
            mTryAgainImage.LongClick += (sender, args) => OnRetryButtonLongClicked?.Invoke(this);

            mDownloadImage = FindViewById<CustomImageView>(Resource.Id.ivPaymentCampaignStartDownload);
            mDownloadImage.Click += (sender, args) => OnRetryButtonClicked?.Invoke(this);
            mDownloadImage.LongClick += (sender, args) => OnRetryButtonLongClicked?.Invoke(this);

            mProgressBar = FindViewById<ProgressBar>(Resource.Id.pbImagePreview);
            mProgressBar.SetLoadingColor(ColorUtils.BLACK_54);

            mOpacityView = FindViewById<View>(Resource.Id.vPaymentCampaignOpacity);

            mEmptySlotLayout = FindViewById<LinearLayout>(Resource.Id.llPaymentCampaignEmptySlot);
            // The empty slot is the only tap target that starts picking an image.
            mEmptySlotLayout.Click += AddImageClick;

            mAddImage = FindViewById<ImageView>(Resource.Id.ivPaymentCampaignAdd);
            FindViewById<ImageView>(Resource.Id.ivPaymentCampaignAddBackground).Background = DrawableUtils.GetDrawable(Resource.Drawable.white_circle, ColorUtils.PRIMARY);
        }

        public string DownloadPath
        {
            get
            {
                // Null before any model exists, for example while a freshly picked image is still
                // uploading. SetImage then uses CurrentPath instead.
                if (CampaignFileModel == null && GarmeroFileModel == null) return null;

                var garmeroModel = CampaignFileModel?.Image ?? GarmeroFileModel;

                // The file name takes its PublicId and extension from CampaignFileModel.Image when
                // set, otherwise from GarmeroFileModel. For example, PublicId "abc" with
                // Extension "jpg" gives CampaignImages/abc.jpg, and with no extension gives
                // CampaignImages/abc.png.
                return garmeroModel?.Extension?.IsNotNull() ?? false ? Path.Combine(DirectoryManager.CampaignImages, $"{garmeroModel.PublicId}.{garmeroModel.Extension}")
                    : Path.Combine(DirectoryManager.CampaignImages, $"{garmeroModel.PublicId}.png");
            }
        }

        internal void OpenImage()
        {
            // Does nothing until the local copy exists under DownloadPath.
            if (!Core.FileUtils.Exists(DownloadPath)) return;
            ExternalAppUtils.OpenFile(GarmeroAndroid.CurrentActivity, DownloadPath);
        }

        public void SetCampaignId(string id)
        {
            mCampaignId = id;
        }

        internal void SetSelected()
        {
            mSelectedViewLayout.SetVisible(true);
            mOpacityView.SetVisible(true);
            mIsSelected = true;
            // While the cell is selected, the failed-upload retry overlay is hidden so the
            // selection overlay is not covered. Deselected shows it again.
            if (Status == StatusEnum.FAILED) mTryAgainLayout.SetVisible(false);
        }

        internal void Deselected()
        {
            mSelectedViewLayout.SetVisible(false);
            mOpacityView.SetVisible(false);
            mIsSelected = false;
            if (Status == StatusEnum.FAILED) mTryAgainLayout.SetVisible(true);
        }

        public void SetAsMain()
        {
            mIsMain = true;

            // The main slot uses larger icons: 40dp for the add, retry and download images and
            // 36dp for the progress bar.
            mAddImage.SetWidthInPx(PixelConvert.DpToPx(40));
            mAddImage.SetHeightInPx(PixelConvert.DpToPx(40));

            mTryAgainImage.SetWidthInPx(PixelConvert.DpToPx(40));
            mTryAgainImage.SetHeightInPx(PixelConvert.DpToPx(40));

            mDownloadImage.SetWidthInPx(PixelConvert.DpToPx(40));
            mDownloadImage.SetHeightInPx(PixelConvert.DpToPx(40));

            mProgressBar.SetWidthInPx(PixelConvert.DpToPx(36));
            mProgressBar.SetHeightInPx(PixelConvert.DpToPx(36));

            // The main slot's empty background is a translucent black rather than the layout
            // default.
            mEmptySlotLayout.SetBackgroundColor(Color.ParseColor("#51000000"));
        }

        public bool IsMain() => mIsMain;

        private void AddImageClick(object sender, EventArgs e)
        {
            // Disabled cells ignore taps on the empty slot.
            if (!IsEnabled) return;
            ShowCampaignAttachmentOptions(UploadImage);
        }

        private void ShowCampaignAttachmentOptions(Action<string> onImagePicked)
        {
            var dialog = new BottomSheetOptionsDialog(Context, Resource.Style.BottomSheetDialogTheme);
            dialog.AddOption(Resource.String.campaign_attachment_select_from_gallery, Resource.Drawable.ic_add_from_gallery, new SafeOnClickListener(async () =>
            {
                // Item1 of the picker result is the file path. A null or empty path, as when
                // picking is cancelled, leaves the sheet open so another source can be chosen.
                var path = (await MediaPickerManager.PickImage(Context, ActionPermission.ADD_CAMPAIGN_IMAGES)).Item1;
                if (!path.IsNotNull()) return;
                dialog.Dismiss();
                onImagePicked(path);
            }));

            dialog.AddOption(Resource.String.campaign_attachment_select_from_camera, Resource.Drawable.ic_add_photo_alternate, new SafeOnClickListener(async () =>
            {
                var path = (await MediaPickerManager.OpenCamera(Context, ActionPermission.ADD_CAMPAIGN_IMAGES)).Item1;
                if (!path.IsNotNull()) return;
                dialog.Dismiss();
                onImagePicked(path);
            }));

            dialog.Show();
        }

        public void UploadImage()
        {
            // Sends CurrentPath again, for example to retry after a FAILED upload.
            UploadImage(CurrentPath);
        }

        private async void UploadImage(string path)
        {
            MobileAlertManager.TrackAction("ImageGridItemView.UploadImage", path);
            CurrentPath = path;
            // The local bitmap is decoded before the status turns UPLOADING. SetImageAsync hides
            // the progress overlay when it finishes, and UpdateByStatus then shows it again over
            // the image.
            await SetImageAsync(path);

            Status = StatusEnum.UPLOADING;
            UpdateByStatus();

            // Lets the grid rearrange its cells now that this one holds an image.
            OnOrganizeView?.Invoke();

            // With campaign id "42" the request goes to apiPaymentLink followed by "42/images".
            // Without an id it goes to the temporary file endpoint.
            var urlRequest = mCampaignId.IsNotNull() ? $"{ApiUrl.apiPaymentLink}{mCampaignId}/images" : ApiUrl.apiTemporaryFile;
            mRemoteFileManager = new RemoteFileManager(urlRequest, path);

            // This handler serves both endpoints and only moves Status. A second handler added
            // below stores the endpoint-specific response.
            mRemoteFileManager.OnStateChanged += args =>
            {
                if (args.StatusEnum == RemoteFileStatusEnum.SUCCESS)
                {
                    Status = StatusEnum.UPLOADED;
                    UpdateByStatus();
                }

                if (args.StatusEnum == RemoteFileStatusEnum.ERROR)
                {
                    Status = StatusEnum.FAILED;
                    OnError?.Invoke(args.ErrorModel.Message);
                    UpdateByStatus();
                }
            };

            if (mCampaignId.IsNotNull())
            {
                var parameters = new Dictionary<string, object> {{"paymentLinkId", mCampaignId}};
                mRemoteFileManager.OnStateChanged += async args =>
                {
                    if (args.StatusEnum == RemoteFileStatusEnum.SUCCESS)
                    {
                        // The model is stored before copying, so DownloadPath takes the PublicId
                        // from the server response. Copy errors are swallowed, and the cached
                        // source is deleted either way.
                        CampaignFileModel = args.GetResponse<PaymentCampaignFileDTO>();
                        try { await Core.FileUtils.CopyToAsync(path, DownloadPath); } catch { }
                        DirectoryManager.DeleteIfIsCachedFile(path);
                        OnUpdateNecessary?.Invoke();
                    }
                };
                // The campaign id is also sent as the paymentLinkId parameter.
                await mRemoteFileManager.Upload<PaymentCampaignFileDTO>(parameters);
            }
            else
            {
                mRemoteFileManager.OnStateChanged += async args =>
                {
                    if (args.StatusEnum == RemoteFileStatusEnum.SUCCESS)
                    {
                        // Storing the temporary model here is what lets GetTemporaryFileId return
                        // its PublicId once the upload has finished.
                        GarmeroFileModel = args.GetResponse<GarmeroFileModel>();
                        try { await Core.FileUtils.CopyToAsync(path, DownloadPath); } catch {}
                        DirectoryManager.DeleteIfIsCachedFile(path);
                        OnUpdateNecessary?.Invoke();
                    }
                };
                await mRemoteFileManager.Upload<GarmeroFileModel>();
            }
        }

        public void StartDownload()
        {
            // Asks for write storage permission. If it is refused, the cell shows the download
            // button through NOT_DOWNLOADED_YET so the user can try again.
            PermissionActivity.Create(ActionPermission.ADD_CAMPAIGN_IMAGES, AppPermission.WRITE_EXTERNAL_STORAGE,
                OnDownloadPermissionGranted, () =>
                {
                    Status = StatusEnum.NOT_DOWNLOADED_YET;
                    UpdateByStatus();
                });
        }

        internal async Task SetFile(PaymentCampaignFileDTO fileModel, string campaignId)
        {
            mCampaignId = campaignId;
            CampaignFileModel = fileModel;
            // GarmeroFileModel mirrors the campaign file's Image, so a download uses its
            // DownloadUrl and Size.
            GarmeroFileModel = fileModel.Image;
            // An existing local copy is shown directly as UPLOADED and no download is made.
            if (Core.FileUtils.Exists(DownloadPath))
            {
                MobileAlertManager.TrackAction("ImageGridItemView.SetFile", "Download path exists");
                await SetImageAsync(DownloadPath);
                Status = StatusEnum.UPLOADED;
                UpdateByStatus();
                return;
            }
            StartDownload();
        }

        public bool HasImage()
        {
            // Read from the empty slot's visibility, so it reflects the last of UpdateByStatus,
            // SetAsNext or SetDisable. A FAILED cell, for example, still counts as having an
            // image.
            return !mEmptySlotLayout.IsVisible();
        }

        public async Task SetImage()
        {
            // There is no local file to show until a download succeeds.
            if (Status == StatusEnum.NOT_DOWNLOADED_YET) return;
            if (DownloadPath != null)
            {
                MobileAlertManager.TrackAction("ImageGridItemView.SetImage", "DownloadPath");
                await SetImageAsync(DownloadPath);
            }
            else
            {
                MobileAlertManager.TrackAction("ImageGridItemView.SetImage", "CurrentPath");
                await SetImageAsync(CurrentPath);
            }
        }

        private async Task SetImageAsync(string path)
        {
            MobileAlertManager.TrackAction("ImageGridItemView.SetImageAsync", path);
            // The progress bar and dim overlay cover the cell during decoding and are hidden
            // afterwards whatever Status is.
            mProgressBar.SetVisible(true);
            mOpacityView.SetVisible(true);
            var bitmap = await BitmapUtils.DecodeFileAsync(path);
            mCampaignImage.SetImageBitmap(bitmap);
            mProgressBar.SetVisible(false);
            mOpacityView.SetVisible(false);
        }

        public void UpdateByStatus()
        {
            // Every layer is hidden first. Status holds one value, so at most one branch below
            // turns layers back on.
            HideAll();
            if (Status == StatusEnum.NONE)
                mEmptySlotLayout.SetVisible(true);

            if (Status == StatusEnum.UPLOADING)
            {
                mCampaignImage.SetVisible(true);
                mProgressBar.SetVisible(true);
                mOpacityView.SetVisible(true);
            }

            if (Status == StatusEnum.UPLOADED || Status == StatusEnum.DOWNLOADED)
            {
                mCampaignImage.SetVisible(true);
                mMainImageInfoLayout.SetVisible(IsMain());
                // Re-applies the selection overlay that HideAll removed.
                if (mIsSelected) SetSelected();
            }

            if (Status == StatusEnum.FAILED)
            {
                mCampaignImage.SetVisible(true);
                mTryAgainLayout.SetVisible(true);
            }

            if (Status == StatusEnum.DOWNLOADING)
            {
                // While downloading, only the dim overlay and progress are shown and the image
                // stays hidden.
                mOpacityView.SetVisible(true);
                mProgressBar.SetVisible(true);
            }

            if (Status == StatusEnum.NOT_DOWNLOADED_YET)
            {
                mDownloadTryAgain.SetVisible(true);
            }
        }

        /// <summary>
        /// Marks the next free slot with a camera icon. Status and IsEnabled are left unchanged.
        /// </summary>
        public void SetAsNext()
        {
            HideAll();
            mEmptySlotLayout.SetVisible(true);
            mAddImage.SetImageDrawable(Resource.Drawable.ic_camera_add_white_48dp);
        }
        
        public void SetDisable()
        {
            // Disables tapping and shows the empty slot with the alternate add icon.
            IsEnabled = false;
            HideAll();
            mEmptySlotLayout.SetVisible(true);
            mAddImage.SetImageDrawable(Resource.Drawable.ic_add_photo_alternate);
        }

        private void HideAll()
        {
            mEmptySlotLayout.SetVisible(false);
            mTryAgainLayout.SetVisible(false);
            mProgressBar.SetVisible(false);
            mOpacityView.SetVisible(false);
            mCampaignImage.SetVisible(false);
            mMainImageInfoLayout.SetVisible(false);
            mSelectedViewLayout.SetVisible(false);
            mDownloadTryAgain.SetVisible(false);
        }

        public async Task RemoveImage()
        {
            // A server delete happens only for a campaign file. Temporary uploads are cleared
            // locally only. If the delete fails, the error is reported and the cell keeps its
            // state.
            if (mCampaignId.IsNotNull() && CampaignFileModel.IsNotNull())
            {
                var response = await ApiCampaignActions.DeleteFile(mCampaignId, CampaignFileModel.Id);

                if (!response.ResponseRequest)
                {
                    OnError?.Invoke(response.ErrorMessage);
                    return;
                }
            }

            Status = StatusEnum.NONE;
            CurrentPath = null;
            CampaignFileModel = null;
            GarmeroFileModel = null;
            UpdateByStatus();
        }

        public string GetTemporaryFileId()
        {
            // Null when no temporary or campaign file model is stored.
            return GarmeroFileModel?.PublicId;
        }

        public void Reset()
        {
            // Clears the same state as RemoveImage, but without any server call.
            Status = StatusEnum.NONE;
            CurrentPath = null;
            CampaignFileModel = null;
            GarmeroFileModel = null;
            UpdateByStatus();
        }

        private void OnDownloadPermissionGranted(bool granted)
        {
            // Shows the downloading state before the transfer starts. The file is written to
            // DownloadPath with the expected size taken from GarmeroFileModel.
            Status = StatusEnum.DOWNLOADING;
            UpdateByStatus();
            var remoteFileManagerManager = new RemoteFileManager(GarmeroFileModel.DownloadUrl, DownloadPath, GarmeroFileModel.Size);
            remoteFileManagerManager.OnStateChanged += state =>
            {
                if (state.StatusEnum == RemoteFileStatusEnum.SUCCESS)
                {
                    Status = StatusEnum.DOWNLOADED;
                    MobileAlertManager.TrackAction("ImageGridItemView.StartDownload", "Download completed");
                    // The bitmap is decoded on the main thread. UpdateByStatus below runs after
                    // every state change, and here it reveals the image as DOWNLOADED.
                    GarmeroMainThread.InvokeOnMainThreadAsync(async () => await SetImageAsync(DownloadPath));
                }

                if (state.StatusEnum == RemoteFileStatusEnum.ERROR)
                {
                    // A failed download goes back to NOT_DOWNLOADED_YET, which shows the download
                    // button so it can be retried.
                    Status = StatusEnum.NOT_DOWNLOADED_YET;
                }

                UpdateByStatus();
            };
            // The download itself is started through the main-thread dispatcher.
            GarmeroMainThread.InvokeOnMainThreadAsync(remoteFileManagerManager.Download);
        }
    }
}
