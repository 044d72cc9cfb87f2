/*
 * Base for adapters that wrap a list of domain objects as attachment items and leave display,
 * delete, replace and file picking to subclasses. The constructor wraps each given object as a
 * model-backed item. Items added later that carry only a file model count as new uploads. Clear
 * swaps in an empty list and then runs the OnClearRequested callback.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading.Tasks;

namespace Garmero.Core
{
    public abstract class BaseAttachmentAdapter<T>
    {
        public List<AttachmentItem<T>> Data;

        public Action OnClearRequested;

        public abstract GarmeroFileModel GetGarmeroFileModel(T obj);

        public abstract string GetBody(T obj);

        public abstract string GetPreviewFileDownloadDestinationFolder();

        public abstract string GetOriginalFileDownloadDestinationFolder();

        public abstract (string, Color) GetStatus(T obj);

        public abstract Color GetStrokeColor(T obj);

        public abstract Task<bool> OnDeleteRequested(T obj);

        public abstract bool CanDelete(T obj);

        public abstract bool CanBeOpened(T obj);

        public abstract bool CanBeReplaced(T obj);

        public abstract string GetReplaceOptionTitle();

        public abstract Task<string> Replace(T currentObj);

        public abstract Task<List<string>> PickFiles();

        public abstract Task<string> PickFile();

        protected BaseAttachmentAdapter(List<T> data)
        {
            Data = new List<AttachmentItem<T>>();
            // Items built here carry only Model, so they never appear in NewFiles. A null list
            // throws here.
            data.ForEach(item => Data.Add(new AttachmentItem<T>(item)));
        }

        public void Clear()
        {
            Data = new List<AttachmentItem<T>>();
            // Assigns a fresh list rather than emptying the old one, so anyone holding the old
            // list still sees its items. OnClearRequested must be set, because invoking a null
            // delegate throws.
            OnClearRequested();
        }

        public List<GarmeroFileModel> NewFiles
        {
            // An item counts as new when it has a file model and no model, such as a file uploaded
            // after construction.
            get { return Data.Where(item => ObjectUtils.IsNotNull(item.GarmeroFileModel) && ObjectUtils.IsNull(item.Model)).Select(x => x.GarmeroFileModel).ToList(); }
        }

        public List<GarmeroFileModel> Files
        {
            // Includes both new uploads and any wrapped model item that also had a file model set.
            get { return Data.Where(item => ObjectUtils.IsNotNull(item.GarmeroFileModel)).Select(x => x.GarmeroFileModel).ToList(); }
        }
    }
}
