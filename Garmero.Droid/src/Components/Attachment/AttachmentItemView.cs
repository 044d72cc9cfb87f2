/*
 * Shows one attachment card and runs its upload, its preview download and the opening of its file.
 * Init reads the current AttachmentItemModel and picks a path. A model without a GarmeroFile is
 * previewed from its local path and uploaded through RemoteFileManager. A model with one either
 * downloads its image preview or draws the cached preview and wires the opener. Upload and
 * download state callbacks drive the progress bars, status text and options, and a successful
 * upload, download or replace swaps or refreshes the model and runs Init again on the same view.
 */
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Views;
using Android.Widget;
using Garmero.Core;
using Garmero.Droid.Components.ImageViews;
using Garmero.Droid.Components.SnackBar;
using Garmero.Droid.Utils;
using Garmero.Droid.Utils.Views;
using Garmero.Droid.Utils.Views.LayoutParams;
using Xamarin.Essentials;
using Java.Util;
using System;
using System.Threading.Tasks;

namespace Garmero.Droid.Components.Attachment
{
    /// <summary>
    /// Card for one attachment. A model with no GarmeroFile is still local and starts uploading as
    /// soon as it is built; one with a GarmeroFile is already on the server and shows a preview,
    /// downloading it first when needed.
    /// </summary>
    public class AttachmentItemView : RelativeLayout
    {
        /// <summary>
        /// Not readonly: it is swapped after a successful replace and after an upload completes,
        /// and every callback below reads the current value rather than the model passed to the
        /// constructor.
        /// </summary>
        private AttachmentItemModel mAttachmentItemModel;

        private readonly LinearLayout mRootView;
        private readonly TextView mBodyText;
        private readonly ImageView mIconView;
        private readonly TextView mStatusText;
        private readonly CustomImageView mRetryOption;
        private readonly CustomImageView mDeleteOption;
        private readonly LinearLayout mOptionsLayout;
        private readonly TextView mReplaceOption;
        private readonly ProgressBar mUploadProgressBar;
        private readonly ProgressBar mDownloadProgressBar;

        /// <summary>
        /// Set when an upload reports STARTED, which the upload always reports before it finishes;
        /// both upload-finish branches call Cancel on it.
        /// </summary>
        private Timer mSendingDotsAnimationTimer;

        /// <summary>
        /// Checked inside the posted UI-thread callback, because a tick already queued when the
        /// timer is cancelled would otherwise overwrite the final status text with "Enviando".
        /// </summary>
        private Boolean mSendingDotsStopped;

        /// <summary>
        /// Invoked with no null check once the model's OnDeleteRequested returns true, so it has to
        /// be assigned before the delete option is tapped.
        /// </summary>
        public Action<AttachmentItemView> OnRemoveRequired;

        public AttachmentItemView(Context context, AttachmentItemModel attachmentItemModel) : base(context)
        {
            // The layout is inflated into this view first, because every FindViewById below looks
            // up a child of it.
            Inflate(context, Resource.Layout.component_attachment_item_view, this);

            mAttachmentItemModel = attachmentItemModel;

            mRootView = FindViewById<LinearLayout>(Resource.Id.rootView);
            // Init casts this background to GradientDrawable to change its stroke, so the drawable
            // set here has to inflate as one.
            mRootView.SetBackgroundResource(Resource.Drawable.rounded);

            mBodyText = FindViewById<TextView>(Resource.Id.body);
            mOptionsLayout = FindViewById<LinearLayout>(Resource.Id.optionsLayout);
            mIconView = FindViewById<ImageView>(Resource.Id.icon);
            mStatusText = FindViewById<TextView>(Resource.Id.statusText);
            mRetryOption = FindViewById<CustomImageView>(Resource.Id.retryOption);
            // Retry builds a new RemoteFileManager from OriginalFilePath, and its STARTED event
            // hides retry and delete again.
            mRetryOption.SetOnClickListener(new SafeOnClickListener(async () =>
            {
                await UploadFile();
            }));

            mDeleteOption = FindViewById<CustomImageView>(Resource.Id.deleteOption);
            mDeleteOption.SetOnClickListener(new SafeOnClickListener(async () =>
            {
                // A false result from the model leaves the card and its model as they are.
                if (!await mAttachmentItemModel.OnDeleteRequested())
                {
                    return;
                }

                OnRemoveRequired(this);
            }));

            mReplaceOption = FindViewById<TextView>(Resource.Id.replaceOption);
            mReplaceOption.SetOnClickListener(new SafeOnClickListener(async () =>
            {
                // A null result means no replacement was chosen. Otherwise the new model, which
                // has no GarmeroFile yet, goes through Init, which previews and uploads the new
                // file.
                AttachmentItemModel attachmentItemModel = await mAttachmentItemModel.OnReplaceRequested();

                if (ObjectUtils.IsNotNull(attachmentItemModel))
                {
                    mAttachmentItemModel = attachmentItemModel;
                    Init();
                }
            }));

            mUploadProgressBar = FindViewById<ProgressBar>(Resource.Id.uploadProgress);
            mDownloadProgressBar = FindViewById<ProgressBar>(Resource.Id.downloadProgress);
            ViewUtils.SetLoadingColor(mDownloadProgressBar, ColorUtils.WHITE);

            // Init runs last, after every view field is assigned, because it writes to all of
            // them.
            Init();
        }

        private void Init()
        {
            // Stroke width is 4 pixels and its color comes from the model, so each rerun of Init
            // after a model swap recolors the border.
            mRootView.Background.Cast<GradientDrawable>()
                     .SetStroke(4, mAttachmentItemModel.StrokeColor.ToPlatformColor());

            this.SetTextViewText(Resource.Id.fileName, mAttachmentItemModel.BuildFileName());

            mBodyText.Text = mAttachmentItemModel.Body;
            // A null or empty body hides the text and moves the options to the bottom of their
            // layout; otherwise they align to the top beside the body.
            if (String.IsNullOrEmpty(mAttachmentItemModel.Body))
            {
                ViewVisibilityUtils.SetVisible(mBodyText, false);
                mOptionsLayout.SetGravity(GravityFlags.Bottom);
            }
            else
            {
                ViewVisibilityUtils.SetVisible(mBodyText, true);
                mOptionsLayout.SetGravity(GravityFlags.Top);
            }

            ViewVisibilityUtils.SetVisible(mDeleteOption, mAttachmentItemModel.CanDelete);

            ViewVisibilityUtils.SetVisible(mReplaceOption, mAttachmentItemModel.CanBeReplaced);

            mReplaceOption.Text = mAttachmentItemModel.ReplaceOptionTitle;

            // A model with no GarmeroFile is a local file that has not been sent yet, so its
            // preview comes from OriginalFilePath and the upload starts right away.
            if (ObjectUtils.IsNotNull(mAttachmentItemModel.GarmeroFile))
            {
                // A preview is downloaded only for an image whose preview is not cached yet.
                // Otherwise the preview path is passed to SetPreviewBitmap as it is, and the
                // opener is wired now; in the download case SetAttachmentOpener is deferred to the
                // download's SUCCESS event.
                if (ShouldDownloadPreview())
                {
                    GarmeroMainThread.InvokeOnMainThreadAsync(DownloadPreview);
                }
                else
                {
                    GarmeroMainThread.InvokeOnMainThreadAsync(async () =>
                    {
                        await SetPreviewBitmap(mAttachmentItemModel.PreviewFileDownloadDestinationPath);
                    });
                    SetAttachmentOpener();
                }

                // The model's status is shown right away, even while a preview download is still
                // running.
                SetStatus();
            }
            else
            {
                // Preview and upload run in one main-thread task, so the local preview is drawn
                // before the upload starts.
                GarmeroMainThread.InvokeOnMainThreadAsync(async () =>
                {
                    await SetPreviewBitmap(mAttachmentItemModel.OriginalFilePath);
                    await UploadFile();
                });
            }
        }

        private void SetStatus(String status, Color color)
        {
            mStatusText.Text = status;
            mStatusText.SetTextColor(color);
        }

        private void SetStatus()
        {
            // Status is a pair: Item1 is the text and Item2 the color.
            SetStatus(mAttachmentItemModel.Status.Item1, mAttachmentItemModel.Status.Item2.ToPlatformColor());
        }

        /// <summary>
        /// Returns true only when the preview file is missing and the server file's extension is an
        /// image type. For example, a missing preview of a PDF returns false, so no preview
        /// download is tried.
        /// </summary>
        private Boolean ShouldDownloadPreview()
        {
            if (Core.FileUtils.Exists(mAttachmentItemModel.PreviewFileDownloadDestinationPath))
            {
                return false;
            }

            if (!mAttachmentItemModel.GarmeroFile.GetExtension().IsImage())
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Shown after a failed preview download: the icon becomes a white cloud icon with 12 dp
        /// padding, and its click handler, which replaces any opener set on the icon, retries
        /// DownloadPreview.
        /// </summary>
        private void DisplayDownloadOption()
        {
            ViewVisibilityUtils.SetVisible(mIconView, true);
            mIconView.SetImageDrawable(DrawableUtils.GetDrawable(Resource.Drawable.cloud_download, ColorUtils.WHITE));

            mIconView.SetPaddingInDp(12);
            mIconView.SetOnClickListener(new SafeOnClickListener(async () =>
            {
                await DownloadPreview();
            }));
        }

        /// <summary>
        /// While the bitmap is built, the icon is hidden and the download bar is shown as a
        /// spinner. A null bitmap falls back to the default drawable for the path, drawn with 12 dp
        /// padding instead of 2.
        /// </summary>
        private async Task SetPreviewBitmap(String previewPath)
        {
            ViewVisibilityUtils.SetVisible(mIconView, false);
            ViewVisibilityUtils.SetVisible(mDownloadProgressBar, true);

            Bitmap previewBitmap = await ExternalFileUtils.BuildPreviewFromFile(previewPath);

            if (ObjectUtils.IsNotNull(previewBitmap))
            {
                mIconView.SetPaddingInDp(2);
                mIconView.SetImageBitmap(previewBitmap);
            }
            else
            {
                mIconView.SetPaddingInDp(12);
                mIconView.SetImageDrawable(ExternalFileUtils.BuildDefaultPreviewFromFile(previewPath, ColorUtils.WHITE));
            }

            ViewVisibilityUtils.SetVisible(mIconView, true);
            ViewVisibilityUtils.SetVisible(mDownloadProgressBar, false);
        }

        private async Task UploadFile()
        {
            // The manager lives only inside this call, so its state and progress events are the
            // only way the result reaches the view.
            JavaFile file = new JavaFile(mAttachmentItemModel.OriginalFilePath);

            // The file goes to the temporary-file endpoint with its local path and size, and the
            // SUCCESS handler reads the response as a GarmeroFileModel.
            RemoteFileManager manager = new RemoteFileManager(ApiUrl.apiTemporaryFile, file.AbsolutePath, file.Size);
            manager.OnStateChanged += OnUploadStateChanged;
            manager.OnProgressChanged += (progress) =>
            {
                ViewUtils.SetProgress(mUploadProgressBar, progress, true);
            };

            await manager.Upload<GarmeroFileModel>();
        }

        /// <summary>
        /// SUCCESS work is posted to the main thread because it awaits file copies and reruns Init;
        /// ERROR and STARTED update the views directly, on the thread that raises the event.
        /// </summary>
        private void OnUploadStateChanged(RemoteFileStatusChangedEventArgs args)
        {
            if (args.StatusEnum == RemoteFileStatusEnum.SUCCESS)
            {
                GarmeroMainThread.InvokeOnMainThreadAsync(async () =>
                {
                    GarmeroFileModel garmeroFileModel = args.GetResponse<GarmeroFileModel>();

                    // Read before the model is swapped, because the copies below read the local
                    // file from the old model's path but write to the new model's destination
                    // paths.
                    String originalFilePath = mAttachmentItemModel.OriginalFilePath;

                    // The returned model has a GarmeroFile and preview and original destination
                    // paths, which the writes below depend on.
                    mAttachmentItemModel = mAttachmentItemModel.OnUploadCompleted(garmeroFileModel);

                    mSendingDotsStopped = true;
                    mSendingDotsAnimationTimer.Cancel();

                    ViewVisibilityUtils.SetVisible(mUploadProgressBar, false);

                    JavaFile javaFile = new JavaFile(originalFilePath);
                    // An image is stored as a compressed bitmap in the preview path, and any other
                    // file is copied there unchanged. In both cases the original is also copied to
                    // the original destination, so a later open finds it locally without
                    // downloading.
                    if (javaFile.IsImage())
                    {
                        using var previewBitmap = await BitmapUtils.ToBitmapAsync(javaFile.AbsolutePath, true);
                        await BitmapUtils.CompressAndSave(previewBitmap, mAttachmentItemModel.PreviewFileDownloadDestinationPath, 5);
                    }
                    else
                    {
                        await Core.FileUtils.CopyToAsync(javaFile.AbsolutePath, mAttachmentItemModel.PreviewFileDownloadDestinationPath);
                    }

                    await Core.FileUtils.CopyToAsync(javaFile.AbsolutePath, mAttachmentItemModel.OriginalFileDownloadDestinationPath);

                    // The new model has a GarmeroFile, so Init now takes the "already uploaded"
                    // branch and will not upload again.
                    Init();
                });
            }
            else if (args.StatusEnum == RemoteFileStatusEnum.ERROR)
            {
                mSendingDotsStopped = true;
                mSendingDotsAnimationTimer.Cancel();

                // On failure the upload bar stays visible in the warning color, retry is shown,
                // and a fixed message is used when the server sends an empty one.
                ViewUtils.SetLoadingColor(mUploadProgressBar, ColorUtils.WARNING);
                SetStatus(String.IsNullOrEmpty(args.ErrorModel.Message) ? "Erro. Tente novamente" :
                                                                                           args.ErrorModel.Message, ColorUtils.WARNING);
                // Delete is shown again according to the model, since STARTED hid it.
                ViewVisibilityUtils.SetVisible(mDeleteOption, mAttachmentItemModel.CanDelete);
                ViewVisibilityUtils.SetVisible(mRetryOption, true);
                ViewVisibilityUtils.SetVisible(mUploadProgressBar, true);
            }
            else if (args.StatusEnum == RemoteFileStatusEnum.STARTED)
            {
                ViewVisibilityUtils.SetVisible(mDeleteOption, false);
                ViewVisibilityUtils.SetVisible(mRetryOption, false);
                ViewVisibilityUtils.SetVisible(mUploadProgressBar, true);
                // Each STARTED event starts a new timer in the field, after cancelling the one
                // before it.
                StartSendingStatusAnimation();

                ViewUtils.SetLoadingColor(mUploadProgressBar, ColorUtils.PRIMARY);
            }
        }

        /// <summary>
        /// Downloads the preview URL into the preview destination path. On success Init runs again,
        /// finds the file cached and draws it.
        /// </summary>
        private async Task DownloadPreview()
        {
            RemoteFileManager manager = new RemoteFileManager(mAttachmentItemModel.GarmeroFile.PreviewUrl, mAttachmentItemModel.PreviewFileDownloadDestinationPath, mAttachmentItemModel.GarmeroFile.Size);

            manager.OnStateChanged += OnDownloadStateChanged;
            manager.OnProgressChanged += (progress) =>
            {
                ViewUtils.SetProgress(mDownloadProgressBar, progress, true);
            };

            await manager.Download();
        }

        private void OnDownloadStateChanged(RemoteFileStatusChangedEventArgs args)
        {
            // SetAttachmentOpener runs here, and Init runs it again because the preview now
            // exists, which takes Init's cached branch.
            if (args.StatusEnum == RemoteFileStatusEnum.SUCCESS)
            {
                SetAttachmentOpener();
                Init();
            }
            else if (args.StatusEnum == RemoteFileStatusEnum.ERROR)
            {
                // On failure the error is shown in a snackbar, both bars are hidden, and the icon
                // becomes a retry-download button.
                GarmeroSnackbar.Build()
                             .WithText(args.ErrorModel.Message)
                             .Show();

                ViewVisibilityUtils.SetVisible(mDownloadProgressBar, false);
                ViewVisibilityUtils.SetVisible(mUploadProgressBar, false);

                DisplayDownloadOption();
            }
            else if (args.StatusEnum == RemoteFileStatusEnum.STARTED)
            {
                ViewVisibilityUtils.SetVisible(mDownloadProgressBar, true);
                ViewVisibilityUtils.SetVisible(mIconView, false);
            }
        }

        /// <summary>
        /// Ticks every 500 ms starting at once, showing "Enviando", "Enviando.", "Enviando..",
        /// "Enviando..." and back. count goes 0, 1, 2, 3, and on reaching 4 it is reset to 0. The
        /// timer thread advances count, and the posted UI callback reads it later.
        /// </summary>
        private void StartSendingStatusAnimation()
        {
            mSendingDotsStopped = false;
            // Cancelling the previous timer keeps a retry from leaving two timers writing the
            // status text.
            mSendingDotsAnimationTimer?.Cancel();

            int count = 0;
            String[] dots = new String[]
            {
                    "",
                    ".",
                    "..",
                    "..."
            };

            mSendingDotsAnimationTimer = new Timer();
            mSendingDotsAnimationTimer.ScheduleAtFixedRate(new TimerTaskImpl(() =>
            {
                ViewUtils.RunOnUiThread(() =>
                {
                    if (mSendingDotsStopped)
                    {
                        return;
                    }

                    SetStatus("Enviando" + dots[count], ColorUtils.PRIMARY);
                });

                count++;
                if (count > 3)
                {
                    count = 0;
                }
            }), 0, 500);
        }

        /// <summary>
        /// When the model allows opening, the card and the icon share one listener that first
        /// downloads a missing image preview and then opens the file. Otherwise both listeners are
        /// cleared, so an opener from an earlier model does not remain.
        /// </summary>
        private void SetAttachmentOpener()
        {
            if (mAttachmentItemModel.CanBeOpened)
            {
                SafeOnClickListener safeOnClickListener = new SafeOnClickListener(async () =>
                {
                    if (ShouldDownloadPreview())
                    {
                        await DownloadPreview();
                    }

                    await OpenAttachment();
                });

                SetOnClickListener(safeOnClickListener);
                mIconView.SetOnClickListener(safeOnClickListener);
            }
            else
            {
                SetOnClickListener(null);
                mIconView.SetOnClickListener(null);
            }
        }

        /// <summary>
        /// Images open in the visualizer only when the preview is cached, and it is given both the
        /// preview and the original destination paths. Other files open from the cached original,
        /// or are first downloaded behind an indeterminate progress dialog.
        /// </summary>
        private async Task OpenAttachment()
        {
            if (ObjectUtils.IsNull(mAttachmentItemModel.GarmeroFile))
            {
                return;
            }

            if (mAttachmentItemModel.GarmeroFile.GetExtension().IsImage())
            {
                // A missing preview here makes the tap do nothing.
                if (Core.FileUtils.Exists(mAttachmentItemModel.PreviewFileDownloadDestinationPath))
                {
                    Activity.AttachmentImageVisualizeActivity.Start(GarmeroAndroid.CurrentActivity,
                                                                    mAttachmentItemModel.GarmeroFile,
                                                                    mAttachmentItemModel.PreviewFileDownloadDestinationPath,
                                                                    mAttachmentItemModel.OriginalFileDownloadDestinationPath);
                }
            }
            else
            {
                if (Core.FileUtils.Exists(mAttachmentItemModel.OriginalFileDownloadDestinationPath))
                {
                    ExternalAppUtils.OpenFile(GarmeroAndroid.CurrentActivity, mAttachmentItemModel.OriginalFileDownloadDestinationPath);
                }
                else
                {
                    GarmeroProgressDialog garmeroProgressDialog = GarmeroProgressDialog.Create(GarmeroAndroid.CurrentActivity, Resource.Style.ButtonAlertDialogTheme);
                    garmeroProgressDialog.SetIndeterminate(true);

                    RemoteFileManager remoteFileManager = new RemoteFileManager(mAttachmentItemModel.GarmeroFile.DownloadUrl, mAttachmentItemModel.OriginalFileDownloadDestinationPath, mAttachmentItemModel.GarmeroFile.Size);
                    remoteFileManager.OnProgressChanged = garmeroProgressDialog.SetProgress;
                    remoteFileManager.OnStateChanged = (args) =>
                    {
                        if (args.StatusEnum == RemoteFileStatusEnum.ERROR)
                        {
                            // The file at the destination is deleted on error, so the Exists check
                            // above does not later treat a partial download as complete.
                            Core.FileUtils.Delete(mAttachmentItemModel.OriginalFileDownloadDestinationPath);
                            GarmeroSnackbar.Build().WithText(args.ErrorModel.Message).Show();

                            garmeroProgressDialog.Dismiss();
                        }

                        if (args.StatusEnum == RemoteFileStatusEnum.SUCCESS)
                        {
                            ExternalAppUtils.OpenFile(GarmeroAndroid.CurrentActivity, mAttachmentItemModel.OriginalFileDownloadDestinationPath);
                            garmeroProgressDialog.Dismiss();
                        }
                    };

                    await remoteFileManager.Download();
                }
            }
        }
    }
}
