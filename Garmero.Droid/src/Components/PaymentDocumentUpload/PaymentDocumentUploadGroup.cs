using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Util;
using Android.Views;
using Android.Widget;
using Garmero.Droid.Utils.Views;

namespace Garmero.Droid.Components.PaymentDocumentUpload
{
    /// <summary>
    /// A titled section of the upload screen (sending, failed, sent, already sent). An item lives
    /// in one group at a time: adding it here takes it out of the group that held it. A group
    /// with no items is hidden.
    /// </summary>
    public class PaymentDocumentUploadGroup : LinearLayout
    {
        private readonly TextView mTitleText;
        private readonly LinearLayout mItemsLayout;

        public int ItemCount => mItemsLayout.ChildCount;

        public PaymentDocumentUploadGroup(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Orientation = Orientation.Vertical;

            var view = Inflate(context, Resource.Layout.payment_document_upload_group, this);
            mTitleText = view.FindViewById<TextView>(Resource.Id.payment_document_upload_group_title);
            mItemsLayout = view.FindViewById<LinearLayout>(Resource.Id.payment_document_upload_group_items);

            UpdateVisibility();
        }

        public void SetTitle(int resId)
        {
            mTitleText.SetText(resId);
        }

        public void AddItem(PaymentDocumentUploadItem item)
        {
            if (item.Parent is ViewGroup oldParent)
            {
                oldParent.RemoveView(item);
                (item.Group)?.UpdateVisibility();
            }

            mItemsLayout.AddView(item);
            item.Group = this;
            UpdateVisibility();
        }

        public void RemoveItem(PaymentDocumentUploadItem item)
        {
            mItemsLayout.RemoveView(item);
            if (item.Group == this)
            {
                item.Group = null;
            }
            UpdateVisibility();
        }

        public List<PaymentDocumentUploadItem> GetDocuments()
        {
            return Enumerable.Range(0, mItemsLayout.ChildCount)
                .Select(index => mItemsLayout.GetChildAt(index))
                .OfType<PaymentDocumentUploadItem>()
                .ToList();
        }

        /// <summary>
        /// Calls attention to the group: its title turns to the warning color for a second.
        /// </summary>
        public void AnimateError()
        {
            mTitleText.SetTextColor(ColorUtils.WARNING);
            ActionUtils.RunAfter(() => mTitleText.SetTextColor(ColorUtils.BLACK_87), 1000);
        }

        internal void UpdateVisibility()
        {
            ViewVisibilityUtils.SetVisible(this, ItemCount > 0);
        }
    }
}
