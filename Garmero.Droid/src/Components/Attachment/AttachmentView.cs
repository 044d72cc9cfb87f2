/*
 * Lists attachment cards for a BaseAttachmentAdapter and lets the user add more through the
 * adapter's file picker. SetAdapter clears the container, routes the add button to the picker, and
 * hands each item of the adapter's Data to AddItem. BuildAttachmentItemModel turns an
 * AttachmentItem into the AttachmentItemModel a card reads. Its replace, upload-completed and
 * delete callbacks edit the adapter's Data and raise OnUpdateNecessary, keeping that list in step
 * with the cards. Cache file paths for preview and original come from the server file's PublicId
 * and OriginalName.
 */
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Widget;
using Garmero.Core;
using Garmero.Droid.Utils;
using Garmero.Droid.Utils.Views;
using System;

namespace Garmero.Droid.Components.Attachment
{
    public partial class AttachmentView : RelativeLayout
    {
        private readonly TextView mTitle;
        private readonly TextView mSubtitle;
        private readonly LinearLayout mDocumentsViewContainer;
        private readonly LinearLayout mAddAttachmentView;

        /// <summary>
        /// Set by SetAdapter, so the add button always calls the closure stored by the most recent
        /// SetAdapter call.
        /// </summary>
        private Action mAddItemOptionClicked;

        /// <summary>
        /// Raised after Data changes through a replace, an upload completion or a delete.
        /// </summary>
        public Action OnUpdateNecessary;

        public AttachmentView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Inflate(context, Resource.Layout.component_attachment_view, this);

            mTitle = FindViewById<TextView>(Resource.Id.title);
            mSubtitle = FindViewById<TextView>(Resource.Id.subtitle);
            mDocumentsViewContainer = FindViewById<LinearLayout>(Resource.Id.documentsViewContainer);

            mAddAttachmentView = FindViewById<LinearLayout>(Resource.Id.addAttachmentView);
            ViewUtils.SetOnClickListener(mAddAttachmentView, () => mAddItemOptionClicked());
        }

        public void SetTitle(int titleResId)
        {
            mTitle.SetText(titleResId);
        }

        public void SetTitle(String title)
        {
            mTitle.Text = title;
        }

        public void SetSubtitle(int subTitleResId)
        {
            mSubtitle.SetText(subTitleResId);
        }

        public void SetSubtitle(String subtitle)
        {
            mSubtitle.Text = subtitle;
        }

        public void CanAdd(Boolean canAdd)
        {
            ViewVisibilityUtils.SetVisible(mAddAttachmentView, canAdd);
        }

        public void SetAdapter<T>(BaseAttachmentAdapter<T> attachmentAdapter)
        {
            // Clearing first keeps a second SetAdapter call from stacking its cards on those of
            // the previous adapter.
            mDocumentsViewContainer.RemoveAllViews();

            // Lets the adapter remove every card from the container; Data is not touched here.
            attachmentAdapter.OnClearRequested = () =>
            {
                mDocumentsViewContainer.RemoveAllViews();
            };

            mAddItemOptionClicked = async () =>
            {
                // A null or empty result means nothing was picked. Each path becomes a new
                // AttachmentItem, and the items go to AddItem before they are appended to Data.
                var paths = await attachmentAdapter.PickFiles();
                if (paths.IsNullOrEmpty())
                {
                    return;
                }

                var newData = new System.Collections.Generic.List<AttachmentItem<T>>();

                paths.ForEach(path =>
                {
                    newData.Add(new AttachmentItem<T>(path));
                });

                AddItems(attachmentAdapter, newData);
                attachmentAdapter.Data.AddRange(newData);
            };

            AddItems(attachmentAdapter, attachmentAdapter.Data);
        }

        private void AddItems<T>(BaseAttachmentAdapter<T> attachmentAdapter, System.Collections.Generic.List<AttachmentItem<T>> items)
        {
            items.ForEach(item =>
            {
                AddItem(attachmentAdapter, item);
            });
        }

        /// <summary>
        /// Keeps only the last path segment and turns "." into "_" and ".." into "__", so the
        /// combined path cannot name the folder itself or its parent. For example, "a/b/photo.jpg"
        /// gives "photo.jpg", and null gives an empty string.
        /// </summary>
        private static String BuildDownloadFileName(String originalName)
        {
            String fileName = System.IO.Path.GetFileName(originalName ?? String.Empty);

            if (fileName == "." || fileName == "..")
            {
                fileName = fileName.Replace('.', '_');
            }

            return fileName;
        }

        /// <summary>
        /// Each call builds a fresh model whose callbacks close over this attachmentItem. Replace
        /// and upload completion swap that item in Data and recurse to build the model for the new
        /// item, which the card then adopts.
        /// </summary>
        private AttachmentItemModel BuildAttachmentItemModel<T>(BaseAttachmentAdapter<T> attachmentAdapter, AttachmentItem<T> attachmentItem)
        {
            var itemModel = attachmentItem.Model;

            var attachmentItemModel = new AttachmentItemModel()
            {
                OriginalFilePath = attachmentItem.FilePath,
                CanBeReplaced = attachmentAdapter.CanBeReplaced(itemModel),
                CanDelete = attachmentAdapter.CanDelete(itemModel),
                Status = attachmentAdapter.GetStatus(itemModel),
                StrokeColor = attachmentAdapter.GetStrokeColor(itemModel),
                CanBeOpened = attachmentAdapter.CanBeOpened(itemModel),
                OnReplaceRequested = async () =>
                {
                    // A null or empty path means no replacement was chosen, and the null return
                    // tells the card to keep its current model.
                    var filePath = await attachmentAdapter.Replace(itemModel);

                    if (String.IsNullOrEmpty(filePath))
                    {
                        return null;
                    }

                    var newAttachmentItem = new AttachmentItem<T>(filePath);

                    attachmentAdapter.Data.Replace(attachmentItem, newAttachmentItem);

                    OnUpdateNecessary?.Invoke();

                    return BuildAttachmentItemModel(attachmentAdapter, newAttachmentItem);
                },
                OnUploadCompleted = (garmeroFileModel) =>
                {
                    // The item built from the server response replaces the local one in Data, so a
                    // later rebuild finds its GarmeroFileModel.
                    var newAttachmentItem = new AttachmentItem<T>(garmeroFileModel);

                    attachmentAdapter.Data.Replace(attachmentItem, newAttachmentItem);

                    OnUpdateNecessary?.Invoke();

                    return BuildAttachmentItemModel(attachmentAdapter, newAttachmentItem);
                }
            };

            // With a model, the body and GarmeroFile come from the adapter and the file is stored
            // on the item too. Without one, a GarmeroFile already on the item, such as one set
            // after an upload, is used. If neither exists, GarmeroFile stays null and the card
            // uploads.
            if (ObjectUtils.IsNotNull(itemModel))
            {
                attachmentItemModel.Body = attachmentAdapter.GetBody(itemModel);
                GarmeroFileModel garmeroFileModel = attachmentAdapter.GetGarmeroFileModel(itemModel);
                attachmentItemModel.GarmeroFile = garmeroFileModel;
                attachmentItem.GarmeroFileModel = garmeroFileModel;
            }
            else if (ObjectUtils.IsNotNull(attachmentItem.GarmeroFileModel))
            {
                attachmentItemModel.GarmeroFile = attachmentItem.GarmeroFileModel;
            }

            if (ObjectUtils.IsNotNull(attachmentItemModel.GarmeroFile))
            {
                String previewFileDownloadDestinationFolder = attachmentAdapter.GetPreviewFileDownloadDestinationFolder();
                String originalFileDownloadDestinationFolder = attachmentAdapter.GetOriginalFileDownloadDestinationFolder();

                // Preview and original share the same file name in different folders. The name is
                // keyed by the PublicId, so two server files with the same OriginalName keep their
                // own cache files.
                String downloadFileName = BuildDownloadFileName(attachmentItemModel.GarmeroFile.PublicId) + "_" + BuildDownloadFileName(attachmentItemModel.GarmeroFile.OriginalName);

                // For example, PublicId "abc" and OriginalName "docs/report.pdf" give
                // "abc_report.pdf" in both the preview and the original folder.
                attachmentItemModel.PreviewFileDownloadDestinationPath = System.IO.Path.Combine(previewFileDownloadDestinationFolder, downloadFileName);
                attachmentItemModel.OriginalFileDownloadDestinationPath = System.IO.Path.Combine(originalFileDownloadDestinationFolder, downloadFileName);
            }

            // The adapter decides first, and a false result leaves Data and the cached files
            // untouched. Otherwise the item is removed only if Data still holds it, both cache
            // paths are deleted, and OnUpdateNecessary is raised.
            attachmentItemModel.OnDeleteRequested = async () =>
            {
                if (!await attachmentAdapter.OnDeleteRequested(itemModel))
                {
                    return false;
                }

                if (attachmentAdapter.Data.Contains(attachmentItem))
                {
                    attachmentAdapter.Data.Remove(attachmentItem);
                }

                Core.FileUtils.Delete(attachmentItemModel.PreviewFileDownloadDestinationPath);
                Core.FileUtils.Delete(attachmentItemModel.OriginalFileDownloadDestinationPath);

                OnUpdateNecessary?.Invoke();
                return true;
            };

            // The title is fetched only when replacing is allowed; otherwise it stays unset, and
            // the card hides the replace option.
            if (attachmentItemModel.CanBeReplaced)
            {
                attachmentItemModel.ReplaceOptionTitle = attachmentAdapter.GetReplaceOptionTitle();
            }

            return attachmentItemModel;
        }
    }
}
