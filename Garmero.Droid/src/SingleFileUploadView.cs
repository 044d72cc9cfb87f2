/*
 * Provides a single-file picker field that checks the chosen file's extension and can upload it,
 * animating a progress strip while it does. A click asks for storage permission, then PickFile.
 * PickFile either only shows the file name or calls Upload, depending on MakeUploadAfterPicked.
 * Upload registers progress and state callbacks on a RemoteFileManager. On success it stores the
 * returned GarmeroFileModel for GetGarmeroFile, and on success or error it restores the idle look
 * after a delay. SetActivity must be called before any snackbar is built, since every snackbar
 * uses mActivity.
 */
using Android.Animation;
using Android.App;
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using Garmero.Core;
using Garmero.Droid.Components.SnackBar;
using Garmero.Droid.Managers.Medias.Pickers;
using Garmero.Droid.Utils.Views;
using Java.Interop;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace Garmero.Droid
{
    public class SingleFileUploadView : FrameLayout, View.IOnClickListener
    {
        readonly TextView mFileNameText = null!;

        bool mShouldShowSuccessMessage = true;

        Activity mActivity = null!;

        ImageView mPlusIcon = null!;

        ProgressBar mLoadingProgressBar = null!;

        FrameLayout mProgressView = null!;

        FrameLayout mAddFileView = null!;

        /// <summary>
        /// The strip's full width, read once on the first upload because Upload then shrinks the
        /// strip to 0.
        /// </summary>
        int mProgressViewWidth = 0;

        /// <summary>
        /// Set through MakeUploadAfterPicked; while false, a picked file is only named and reported
        /// through OnFilePicked.
        /// </summary>
        bool mShouldUploadFileAfterPicked = false;

        /// <summary>
        /// Null accepts any extension; set through SetAllowedExtensions.
        /// </summary>
        string[]? mAllowedExtensions = null;

        GarmeroFileModel? mUploadedFile = null;

        public Action<JavaFile>? OnFilePicked = null;

        public Action<GarmeroFileModel>? OnSuccess = null;

        public SingleFileUploadView(Context context, IAttributeSet? attrs) : base(context, attrs!)
        {
            Inflate(context, Resource.Layout.single_file_upload, this);

            mFileNameText = FindViewById<TextView>(Resource.Id.single_file_upload_message)!;

            mPlusIcon = FindViewById<ImageView>(Resource.Id.single_file_upload_plus_icon)!;

            mProgressView = FindViewById<FrameLayout>(Resource.Id.single_file_upload_progress_view)!;

            mLoadingProgressBar = FindViewById<ProgressBar>(Resource.Id.single_file_upload_loading)!;

            mAddFileView = FindViewById<FrameLayout>(Resource.Id.single_file_upload_add_view)!;

            // The add button and the progress strip get mirrored corner radii.
            mAddFileView.SetRadius(0, 2, 2, 0);

            mAddFileView.SetOnClickListener(this);

            mProgressView.SetRadius(2, 0, 0, 2);
        }

        /// <summary>
        /// Null or empty names are ignored, so the previous text stays.
        /// </summary>
        public void SetFileName(string? name)
        {
            if (string.IsNullOrEmpty(name))
            {
                return;
            }

            mFileNameText.Text = name;
        }

        public void SetActivity(Activity activity)
        {
            mActivity = activity;
        }

        public void MakeUploadAfterPicked(bool shouldUploadFileAfterPicked)
        {
            mShouldUploadFileAfterPicked = shouldUploadFileAfterPicked;
        }

        async Task PickFile()
        {
            string? filePath = await FilePicker.PickSingle();

            // A null path means no file was chosen, and nothing changes.
            if (filePath == null)
            {
                return;
            }

            var javaFile = new JavaFile(filePath);

            // A rejected extension shows an indefinite snackbar listing the allowed formats and
            // stops before OnFilePicked.
            if (ObjectUtils.IsNotNull(mAllowedExtensions) && !mAllowedExtensions!.Contains(javaFile.GetExtension(false)))
            {
                GarmeroSnackbar.Build(mActivity!)
                .WithText("O formato do arquivo selecionado não é suportado! Formatos permitidos: " + string.Join(", ", mAllowedExtensions!) + ".")
                .WithActionText(Resource.String.btn_change)
                .WithLength(GarmeroSnackbarLength.INDEFINITE)
                .Show();

                return;
            }

            // OnFilePicked fires for every accepted file, whether or not it is then uploaded.
            OnFilePicked?.Invoke(javaFile);

            if (!mShouldUploadFileAfterPicked)
            {
                SetFileName(javaFile.Name);

                return;
            }

            await Upload(javaFile);
        }

        private async Task Upload(JavaFile javaFile)
        {
            SetFileName(javaFile.Name);

            ViewVisibilityUtils.SetVisible(mPlusIcon, false);

            ViewVisibilityUtils.SetVisible(mLoadingProgressBar, true);

            // The add button stays unclickable until the success or error reset runs.
            mAddFileView.Clickable = false;

            if (mProgressViewWidth == 0)
            {
                mProgressViewWidth = mProgressView!.Width;
            }

            ViewVisibilityUtils.SetVisible(mProgressView, true);

            // The strip restarts at zero width and grows with progress.
            LayoutParametersUtils.SetWidthInPx(mProgressView, 0);

            RemoteFileManager remoteFile = new RemoteFileManager(ApiUrl.apiTemporaryFile, javaFile.AbsolutePath!, javaFile.Size);

            ValueAnimator? animator = null;

            remoteFile.OnProgressChanged = (fileProgress) =>
            {
                ViewUtils.RunOnUiThread(() =>
                {
                    // Converts a percentage to pixels: with a 400 px strip each percent is 4 px,
                    // so 25 gives 100 px.
                    float progressCalculated = mProgressViewWidth / 100f;

                    if (animator != null && animator.IsRunning) //Faz com que a nova animacao seja executada somente quando a progresso for atualizado, e nao durante a animacao, caso não existir essa verificacao a animacao fica lenta quando durante o upload ha varios incrementos de progresso
                    {
                        animator.Cancel();
                    }

                    animator = mProgressView.SetWidth(Convert.ToInt32(progressCalculated * fileProgress));
                });
            };

            remoteFile.OnStateChanged += (args) =>
            {
                // On success the icon becomes a check, and after 3000 ms the plus icon, hidden
                // strip and clickable button return.
                if (args.StatusEnum == RemoteFileStatusEnum.SUCCESS)
                {
                    ViewVisibilityUtils.SetVisible(mPlusIcon, true);

                    ViewVisibilityUtils.SetVisible(mLoadingProgressBar, false);

                    mPlusIcon.SetImageDrawable(DrawableUtils.GetDrawable(Resource.Drawable.ic_check, ColorUtils.WHITE));

                    if (mShouldShowSuccessMessage)
                    {
                        GarmeroSnackbar.Build(mActivity)
                        .WithText(Resource.String.single_file_upload_success_message)
                        .Show();
                    }

                    ActionUtils.RunAfter(() =>
                    {
                        mPlusIcon.SetImageDrawable(DrawableUtils.GetDrawable(Resource.Drawable.ic_plus, ColorUtils.WHITE));

                        ViewVisibilityUtils.SetInvisible(mProgressView!);

                        mAddFileView.Clickable = true;
                    }, 3000);

                    // Stored only on success. An error leaves the previous upload in place for
                    // GetGarmeroFile.
                    mUploadedFile = args.GetResponse<GarmeroFileModel>();

                    OnSuccess?.Invoke(mUploadedFile!);
                }

                // On error the strip shrinks to 0 over 2000 ms, and after another 2000 ms the idle
                // state is restored.
                if (args.StatusEnum == RemoteFileStatusEnum.ERROR)
                {
                    mProgressView.SetWidth(0, 2000);

                    GarmeroSnackbar.Build(mActivity)
                    .WithText(Resource.String.single_file_upload_error_message)
                    .Show();

                    ActionUtils.RunAfter(() =>
                    {
                        mPlusIcon.SetImageDrawable(DrawableUtils.GetDrawable(Resource.Drawable.ic_plus, ColorUtils.WHITE));

                        ViewVisibilityUtils.SetInvisible(mProgressView!);

                        ViewVisibilityUtils.SetVisible(mLoadingProgressBar, false);

                        ViewVisibilityUtils.SetVisible(mPlusIcon, true);

                        mAddFileView.Clickable = true;
                    }, 2000);
                }
            };

            // Upload completion is reported through OnStateChanged; this method does not return
            // the model.
            await remoteFile.Upload<GarmeroFileModel>();
        }

        public void ShouldShowSuccessMessage(bool should)
        {
            mShouldShowSuccessMessage = should;
        }

        /// <summary>
        /// Lets callers start the same permission-and-pick flow as a tap, with no view.
        /// </summary>
        public void ClickEvent()
        {
            OnClick(null);
        }

        public void OnClick(View? v)
        {
            PermissionActivity.Create
            (
                action: ActionPermission.UPLOAD_DOCUMENT,
                requestedPermission: AppPermission.WRITE_EXTERNAL_STORAGE,
                onPermissionGranted: async (bool granted) =>
                {
                    // The callback ignores the granted flag and always sets the stroke and opens
                    // the picker.
                    mAddFileView.SetStroke(1, ColorUtils.BLACK_12);

                    await PickFile();
                }
            );
        }

        internal void ChangeState(bool enabled)
        {
            // Disabling also dims the whole view to half opacity.
            mAddFileView.Clickable = enabled;

            if (enabled)
            {
                ViewUtils.SetAlpha(this, 1f);
            }
            else
            {
                ViewUtils.SetAlpha(this, 0.5f);
            }
        }

        internal void SetAllowedExtensions(params string[] allowedExtensions)
        {
            mAllowedExtensions = allowedExtensions;
        }

        /// <summary>
        /// Returns the last successful upload, or null before any upload or after Reset.
        /// </summary>
        public GarmeroFileModel? GetGarmeroFile()
        {
            return mUploadedFile;
        }

        /// <summary>
        /// Clears the uploaded file and restores the idle icon, message and click state, so
        /// GetGarmeroFile returns null afterwards.
        /// </summary>
        public void Reset()
        {
            // Since SetFileName skips empty text, an empty resource string leaves the old file
            // name shown.
            SetFileName(AndroidString.Get(Resource.String.single_file_upload_message)!);

            mUploadedFile = null;

            mPlusIcon.SetImageDrawable(DrawableUtils.GetDrawable(Resource.Drawable.ic_plus, ColorUtils.WHITE));

            ViewVisibilityUtils.SetVisible(mPlusIcon, true);

            ViewVisibilityUtils.SetInvisible(mProgressView!);

            mAddFileView.Clickable = true;

            ViewVisibilityUtils.SetVisible(mLoadingProgressBar, false);
        }
    }
}
