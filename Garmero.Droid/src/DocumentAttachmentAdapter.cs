/*
 * Supplies a document's attached files to the shared full-attachment list and decides how each
 * file is shown and handled. A file's label, colours and reject-reason text come from its status.
 * Only rejected files, or a null entry, may be deleted, and only rejected files may be replaced.
 * Picking new files depends on the kind of document: video documents go through a permission
 * prompt and a recorder, selfie documents through the selfie activity, and other documents through
 * a bottom sheet with library, camera and file options. Callback-based pickers are turned into
 * awaitable tasks through completion sources. Deleting or replacing a file both end in one API
 * delete call shown behind a progress dialog.
 */
using System.Drawing;
using Android.App;
using Garmero.Core;
using Garmero.Droid.Components.Dialogs.BottomSheet;
using Garmero.Droid.Components.SnackBar;
using Garmero.Droid.Managers.Medias;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Linq;
using Garmero.Core.Managers;
using Xamarin.Essentials;

namespace Garmero.Droid
{
    public class DocumentAttachmentAdapter : FullAttachmentAdapter<DocumentFileModel>
    {
        private readonly Activity mActivity;
        /// <summary>
        /// The document whose files are listed; its kind flags (video, selfie, face) decide how
        /// files are picked and which replace title is shown.
        /// </summary>
        private readonly DocumentModel mDocumentModel;

        /// <summary>
        /// The base list is filled from the document's Files, so the adapter starts with the files
        /// the document already holds.
        /// </summary>
        public DocumentAttachmentAdapter(Activity activity, DocumentModel data) : base(data.Files)
        {
            mActivity = activity;
            mDocumentModel = data;
        }

        public override GarmeroFileModel GetGarmeroFileModel(DocumentFileModel obj)
        {
            // Showing, opening and downloading use the latest version's file only.
            return obj.LastVersion.File;
        }

        public override string GetBody(DocumentFileModel obj)
        {
            // A null reason list gives a null body; an empty list gives an empty string.
            if (ObjectUtils.IsNull(obj.rejectReasons))
                return null;

            string body = string.Empty;

            // Joins the reasons as bullets, one per line with no trailing newline; for reasons A
            // and B the body is "• A\n• B".
            obj.rejectReasons.ForEach(rejectReason =>
            {
                body += $"• {rejectReason.Description}";

                if (!obj.rejectReasons.IsLast(rejectReason))
                    body += "\n";
            });

            return body;
        }

        public override string GetPreviewFileDownloadDestinationFolder()
        {
            return DirectoryManager.AccountDocumentsPreview;
        }

        public override string GetOriginalFileDownloadDestinationFolder()
        {
            return DirectoryManager.AccountDocuments;
        }

        public override (string, Color) GetStatus(DocumentFileModel obj)
        {
            // A null entry gets a fixed grey label; any other entry gets the translation of
            // "document_status_" plus its status, coloured by that status.
            if (ObjectUtils.IsNull(obj))
                return ("Anexado", ColorUtils.BLACK_54.ToSystemColor());

            return (Locales.Translate("document_status_" + obj.StatusEnum), ColorUtils.GetColorFromStatus(obj.StatusEnum).ToSystemColor());
        }

        public override Color GetStrokeColor(DocumentFileModel obj)
        {
            // The warning stroke appears only when the file has at least one reject reason.
            if (ObjectUtils.IsNull(obj) || obj.rejectReasons.IsNullOrEmpty())
                return ColorUtils.BLACK_12.ToSystemColor();

            return ColorUtils.WARNING.ToSystemColor();
        }

        public override async Task<bool> OnDeleteRequested(DocumentFileModel obj)
        {
            // A null entry needs no server call, so true comes back at once.
            if (ObjectUtils.IsNull(obj))
                return await Task.FromResult(true);

            // The caller waits on this source until a button completes it: delete yields the API
            // outcome after a snackbar, and cancel yields false.
            var taskCompletionSource = new SafeTaskCompletionSource<bool>();

            var dialog = MaterialDialogManager.Create(mActivity, Resource.Style.MaterialDialogGARMEROTheme, Resource.Style.Typography);

            dialog.SetPositiveButton(Resource.String.delete, async () =>
            {
                var deleted = await Delete(obj);

                if (deleted)
                    GarmeroSnackbar.Build().WithText(Resource.String.file_deleted_success).WithLength(GarmeroSnackbarLength.SHORT).Show(true);
                else
                    GarmeroSnackbar.Build().WithText("Não foi possível remover este documento. Tente novamente").Show(true);

                taskCompletionSource.SetResult(deleted);
            });

            dialog.SetNegativeButton(Resource.String.cancel, (s, a) =>
            {
                dialog.Dismiss();
                taskCompletionSource.SetResult(false);
            });

            return await taskCompletionSource.Task;
        }

        public override bool CanDelete(DocumentFileModel obj)
        {
            // Null entries and rejected files are the only removable ones; CanBeReplaced below
            // also requires a non-null entry.
            return ObjectUtils.IsNull(obj) || obj.StatusEnum == StatusEnum.REJECTED;
        }

        public override bool CanBeOpened(DocumentFileModel obj)
        {
            return true;
        }

        public override bool CanBeReplaced(DocumentFileModel obj)
        {
            return ObjectUtils.IsNotNull(obj) && obj.StatusEnum == StatusEnum.REJECTED;
        }

        public override string GetReplaceOptionTitle()
        {
            // Video is checked before selfie, so a document flagged as both gets the video title.
            if (mDocumentModel.IsVideoDocument)
                return "Gravar novo vídeo";

            return mDocumentModel.IsSelfieDocument ? "Tirar nova selfie" : "Enviar novo documento";
        }

        public override async Task<string> Replace(DocumentFileModel currentObj)
        {
            // The pick happens first, so a cancelled pick leaves the current file untouched.
            var file = await PickFile();

            if (!string.IsNullOrEmpty(file))
            {
                // The new path is returned only when the old file was deleted; a failed delete
                // shows an error and yields null.
                if (await Delete(currentObj))
                    return file;

                GarmeroSnackbar.Build().WithText("Ocorreu um erro inesperado. Tente novamente").Show(true);
            }

            return null;
        }

        public override async Task<List<string>> PickFiles()
        {
            // A face document that already has a new file queued is refused with a toast when it
            // is a video or selfie document, which keeps it to one pending file.
            if (mDocumentModel.IsFaceDocument && NewFiles.Any())
            {
                if (mDocumentModel.IsVideoDocument)
                {
                    CustomToast.Create("É possível enviar somente um documento de vídeo por vez.");
                    return null;
                }

                if (mDocumentModel.IsSelfieDocument)
                {
                    CustomToast.Create("É possível enviar somente um documento de selfie por vez.");
                    return null;
                }
            }

            var safeTaskCompletionSource = new SafeTaskCompletionSource<List<string>>();

            // Face documents take a single file through PickFile, wrapped in a one-item list;
            // other documents open the sheet with multiple selection allowed.
            if (mDocumentModel.IsFaceDocument)
            {
                var file = await PickFile();

                if (ObjectUtils.IsNotNull(file))
                    safeTaskCompletionSource.SetResult(new List<string> { file });
                else
                    safeTaskCompletionSource.SetResult(null);
            }
            else
            {
                ShowAttachmentOptions(safeTaskCompletionSource.SetResult, true);
            }

            return await safeTaskCompletionSource.Task;
        }

        /// <summary>
        /// Resolves to one file path or null. The selfie branch returns its own task directly and
        /// leaves the completion source unused.
        /// </summary>
        public override async Task<string> PickFile()
        {
            var safeTaskCompletionSource = new SafeTaskCompletionSource<string>();

            if (mDocumentModel.IsVideoDocument)
            {
                RecordVideo(mActivity, mDocumentModel.VideoPhrase, safeTaskCompletionSource.SetResult);
            }
            else if (mDocumentModel.IsSelfieDocument)
            {
                return await DocumentSelfieActivity.TakeSelfie();
            }
            else
            {
                // Single-selection mode; only the first returned path is kept, and a null list
                // yields null.
                ShowAttachmentOptions(files =>
                {
                    if (ObjectUtils.IsNotNull(files))
                        safeTaskCompletionSource.SetResult(files.First());
                    else
                        safeTaskCompletionSource.SetResult(null);
                }, false);
            }

            return await safeTaskCompletionSource.Task;
        }

        private void ShowAttachmentOptions(System.Action<List<string>> onFileSelectFinished, bool multipleFilesAllowed)
        {
            // Carries the picked files together with a flag that says whether the sheet should
            // close.
            var safeTaskCompletionSource = new SafeTaskCompletionSource<(List<string>, bool)>();
            // Says whether an option was tapped (true) or the sheet was dismissed without a choice
            // (false).
            var selectOptionCompletionSource = new SafeTaskCompletionSource<bool>();

            var bottomSheetOptionsDialog = new BottomSheetOptionsDialog(mActivity, Resource.Style.DefaultEditText);

            bottomSheetOptionsDialog.OnDismiss = () =>
            {
                // Dismissal completes both sources with "no choice, no files", so the waiting task
                // reports null.
                selectOptionCompletionSource.SetResult(false);
                safeTaskCompletionSource.SetResult((null, true));
            };

            bottomSheetOptionsDialog.AddOption(Resource.String.browse_library, Resource.Drawable.ic_gallery, new SafeOnClickListener(async () =>
            {
                // The choice is recorded before the picker is awaited, so the waiting task moves
                // on to wait for the files.
                selectOptionCompletionSource.SetResult(true);

                if (multipleFilesAllowed)
                {
                    processFilesResult(await MediaPickerManager.PickImages(mActivity, ActionPermission.UPLOAD_DOCUMENTS));
                }
                else
                {
                    processPickResult(await MediaPickerManager.PickImage(mActivity, ActionPermission.UPLOAD_DOCUMENTS));
                }

            }));

            bottomSheetOptionsDialog.AddOption(Resource.String.take_picture, Resource.Drawable.ic_camera, new SafeOnClickListener(async () =>
            {
                selectOptionCompletionSource.SetResult(true);
                // The camera result always goes through the multi-file handler; single mode is
                // passed to the helper as its last argument.
                processFilesResult(await DocumentHelper.TakePicture(mDocumentModel, ActionPermission.UPLOAD_DOCUMENTS, !multipleFilesAllowed));
            }));

            bottomSheetOptionsDialog.AddOption(Resource.String.choose_file, Resource.Drawable.ic_insert_drive_file, new SafeOnClickListener(async () =>
            {
                selectOptionCompletionSource.SetResult(true);

                if (multipleFilesAllowed)
                {
                    processFilesResult(await MediaPickerManager.PickFiles(mActivity, ActionPermission.UPLOAD_DOCUMENTS));
                }
                else
                {
                    processPickResult(await MediaPickerManager.PickFile(mActivity, ActionPermission.UPLOAD_DOCUMENTS));
                }
            }));

            bottomSheetOptionsDialog.Show();

            // Waits for a choice, then for the files. It closes the sheet only when the result
            // asks for that, and hands the files, or null after a dismissal, to the callback.
            GarmeroMainThread.InvokeOnMainThreadAsync(async () =>
            {
                var showDialog = await selectOptionCompletionSource.Task;

                if (showDialog)
                {
                    var (files, closeDialog) = await safeTaskCompletionSource.Task;

                    if (closeDialog)
                        bottomSheetOptionsDialog.Dismiss();

                    onFileSelectFinished(files);
                }
                else
                {
                    onFileSelectFinished(null);
                }
            });

            // A refused permission (false flag) sets nothing, so the sheet stays open for another
            // choice.
            void processFilesResult((List<string>, bool) filesResult)
            {
                if (filesResult.Item2)
                    safeTaskCompletionSource.SetResult(filesResult);
            }

            void processPickResult((string, bool) pickResult)
            {
                selectOptionCompletionSource.SetResult(true);

                // An empty single pick with a false close flag sets nothing, so the sheet stays
                // open for another choice.
                if (ObjectUtils.IsNotNull(pickResult.Item1))
                    safeTaskCompletionSource.SetResult((new List<string> { pickResult.Item1 }, true));
                else if (pickResult.Item2)
                    safeTaskCompletionSource.SetResult((null, pickResult.Item2));
            }
        }

        /// <summary>
        /// Asks for the video-recording permissions, then records with the in-app helper or falls
        /// back to a dialog that shows the phrase and starts the recording activity.
        /// </summary>
        private void RecordVideo(Activity activity, string phrase, System.Action<string> onRecordFinished)
        {
            // A refused permission finishes the recording with no file, so the pick does not wait
            // forever.
            PermissionActivity.Create(ActionPermission.RECORD_VIDEO, AppPermissionMethods.RecordVideoPermissions(), OnPermissionResult, () => onRecordFinished(null));

            void OnPermissionResult(bool permissionGranted)
            {
                // The helper recorder is used only on Lollipop or later and only while the camera
                // has not already failed to open.
                if(AndroidVersionUtils.IsAtLeast(Android.OS.BuildVersionCodes.Lollipop) && GarmeroVideoCamera.CameraOpeningHasFailed == false)
                {
                    DocumentHelper.RecordVideo(phrase, onRecordFinished);
                }
                else
                {
                    var view = activity.LayoutInflater.Inflate(Resource.Layout.dialog_record_video, null);

                    view.SetTextViewText(Resource.Id.description_view, phrase);

                    var dialog = MaterialDialogManager.Create(activity, Resource.Style.MaterialDialogGARMEROTheme, false);

                    dialog.SetContentView(view);
                    dialog.SetPositiveButton("Gravar", (sender, obj) =>
                    {
                        dialog.Dismiss();
                        VideoRecordActivity.Start(5000, onRecordFinished, 0);
                    });
                    dialog.SetNegativeButton(Resource.String.cancel, (s, a) =>
                    {
                        dialog.Dismiss();
                        // Cancelling reports no file, so the waiting pick completes with null.
                        onRecordFinished(null);
                    });
                    dialog.SetNegativeButtonTextColor(ColorUtils.BLACK_87);
                }
            }
        }

        /// <summary>
        /// Sends a delete for the file's Id to the documentation endpoint. It succeeds only when
        /// the request went through and the response reports Deleted, and the progress dialog is
        /// dismissed on either outcome.
        /// </summary>
        private async Task<bool> Delete(DocumentFileModel documentFileModel)
        {
            var progressDialog = GarmeroProgressDialog.Create(mActivity);
            var objApiGenericRequest = new ApiGenericRequest(ApiUrl.apiDocumentation);

            var result = await objApiGenericRequest.Delete(documentFileModel.Id);

            if (objApiGenericRequest.ResponseRequest && result.Deleted)
            {
                progressDialog.TryDismiss();
                return true;
            }

            progressDialog.TryDismiss();

            return false;
        }
    }
}
