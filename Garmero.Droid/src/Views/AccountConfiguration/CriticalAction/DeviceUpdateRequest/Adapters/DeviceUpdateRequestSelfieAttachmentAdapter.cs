/*
 * Presents one selfie card whose status label, outline colour and body all come from the reject
 * reason given at construction. The base receives a single placeholder object, so every per-item
 * override ignores its argument and answers from that reason alone. Deletion, replacement and file
 * picking all answer false, null or an empty string.
 */
using System.Drawing;
using Garmero.Core;
using Garmero.Core.Managers;
using Xamarin.Essentials;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Garmero.Droid.Views.AccountConfiguration.CriticalAction.DeviceUpdateRequest.Adapters
{
    public partial class DeviceUpdateRequestSelfieAttachmentAdapter : FullAttachmentAdapter<object>
    {
        /// <summary>
        /// Null or empty means no rejection; this single value drives the status text, stroke
        /// colour and body.
        /// </summary>
        private readonly string mRejectReason;

        /// <summary>
        /// Holds a single placeholder item so the adapter renders exactly one selfie card.
        /// </summary>
        public DeviceUpdateRequestSelfieAttachmentAdapter(string rejectReason) : base(new List<object>() { new object() })
        {
            mRejectReason = rejectReason;
        }

        /// <summary>
        /// Every card gets the same fixed name and jpg extension, whatever item is passed.
        /// </summary>
        public override GarmeroFileModel GetGarmeroFileModel(object obj)
        {
            return new GarmeroFileModel
            {
                Extension = "jpg",
                OriginalName = "Selfie.jpg"
            };
        }

        public override string GetBody(object obj) => mRejectReason;
        /// <summary>
        /// Preview and original downloads share the internal cache folder.
        /// </summary>
        public override string GetPreviewFileDownloadDestinationFolder() => DirectoryManager.InternalGarmeroCacheFolder;
        public override string GetOriginalFileDownloadDestinationFolder() => DirectoryManager.InternalGarmeroCacheFolder;

        public override (string, Color) GetStatus(object obj)
        {
            // A null or empty reason means the selfie is attached with no problem; any text marks
            // it as needing attention.
            if (string.IsNullOrEmpty(mRejectReason))
            {
                return ("Anexado", ColorUtils.BLACK_54.ToSystemColor());
            }

            return ("Precisa de atenção", ColorUtils.WARNING.ToSystemColor());
        }

        /// <summary>
        /// Uses the same test as GetStatus: a neutral BLACK_12 outline when there is no reason,
        /// WARNING for any text, even a single space.
        /// </summary>
        public override Color GetStrokeColor(object obj)
        {
            if (string.IsNullOrEmpty(mRejectReason))
            {
                return ColorUtils.BLACK_12.ToSystemColor();
            }

            return ColorUtils.WARNING.ToSystemColor();
        }
        /// <summary>
        /// The card is display-only: no delete, open or replace.
        /// </summary>
        public override bool CanDelete(object obj) => false;
        public override bool CanBeOpened(object obj) => false;
        public override bool CanBeReplaced(object obj) => false;
        /// <summary>
        /// A delete request resolves to false at once, with no prompt.
        /// </summary>
        public override Task<bool> OnDeleteRequested(object obj) => Task.FromResult(false);
        public override string GetReplaceOptionTitle() => string.Empty;
        public override Task<string> Replace(object currentObj) => Task.FromResult<string>(null);
        public override Task<List<string>> PickFiles() => Task.FromResult<List<string>>(null);
        public override Task<string> PickFile() => Task.FromResult<string>(null);
    }
}
