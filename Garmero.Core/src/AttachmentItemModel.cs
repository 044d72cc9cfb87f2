/*
 * Holds what a view needs to show and act on one attachment: the stored file, its body text, its
 * download destination paths, its status text and colors, and its permissions. It also carries
 * callbacks for delete, replace and upload completion, which are plain delegates for the caller to
 * fill in.
 */
using Garmero.Core;
using System;
using System.Drawing;
using System.IO;
using System.Threading.Tasks;

namespace Garmero.Core
{
    public class AttachmentItemModel
    {
        public GarmeroFileModel GarmeroFile { get; set; }

        public string Body { get; set; }

        public string PreviewFileDownloadDestinationPath { get; set; }

        public string OriginalFileDownloadDestinationPath { get; set; }

        public string OriginalFilePath { get; set; }

        public (string, Color) Status { get; set; }

        public Color StrokeColor { get; set; }

        public bool CanDelete { get; set; }

        public Func<Task<bool>> OnDeleteRequested { get; set; }

        public bool CanBeOpened { get; set; }

        public bool CanBeReplaced { get; set; }

        public string ReplaceOptionTitle { get; set; }

        public Func<Task<AttachmentItemModel>> OnReplaceRequested { get; set; }

        public Func<GarmeroFileModel, AttachmentItemModel> OnUploadCompleted { get; set; }

        /// <summary>
        /// Prefers the stored file's original name. With no stored file it falls back to the
        /// file-name part of OriginalFilePath, so "/tmp/docs/a.pdf" gives "a.pdf" and a null path
        /// gives null.
        /// </summary>
        public string BuildFileName()
        {
            if (ObjectUtils.IsNotNull(GarmeroFile))
            {
                return GarmeroFile.OriginalName;
            }

            return Path.GetFileName(OriginalFilePath);
        }
    }
}
