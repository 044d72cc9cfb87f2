/*
 * Fills in the base adapter with default answers: no body, deletable, not replaceable, and a
 * delete that succeeds at once. Status and stroke color ignore the object and come from
 * parameterless methods the subclass supplies, so every item shares the same values.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Drawing;
using System;

namespace Garmero.Core
{
    public abstract class SimpleAttachmentAdapter<T>: BaseAttachmentAdapter<T>
    {
        protected SimpleAttachmentAdapter(List<T> data) : base(data) { }

        public override string GetBody(T obj)
        {
            return null;
        }

        /// <summary>
        /// Completes synchronously with true.
        /// </summary>
        public override async Task<bool> OnDeleteRequested(T obj)
        {
            return await Task.FromResult(true);
        }

        public override bool CanDelete(T obj)
        {
            return true;
        }

        public override bool CanBeReplaced(T obj)
        {
            return false;
        }

        public override string GetReplaceOptionTitle()
        {
            return string.Empty;
        }

        /// <summary>
        /// Returns a completed task holding null, since CanBeReplaced is false for every item here.
        /// </summary>
        public override Task<string> Replace(T currentObj)
        {
            return Task.FromResult<string>(null);
        }

        protected abstract Color GetStrokeColor();

        protected abstract (string, Color) GetStatus();

        /// <summary>
        /// Ignores obj and forwards to the parameterless GetStatus, so every item shows the same
        /// status.
        /// </summary>
        public override (string, Color) GetStatus(T obj)
        {
            return GetStatus();
        }

        public override Color GetStrokeColor(T obj)
        {
            return GetStrokeColor();
        }
    }
}
