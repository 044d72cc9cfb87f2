/*
 * Binds each batch anticipation item to a row showing a status icon, customer name, currency
 * value, due date, translated billing type and description. A constructor flag can hide the
 * document status line. When shown, that line reports in warning or success colour whether the
 * item has any file attached.
 */
using Android.Views;
using Android.Widget;
using Garmero.Core;
using Garmero.Droid.Components.Pagination.RecyclerViews;
using Garmero.Droid.Utils;
using Garmero.Droid.Utils.Views;

namespace Garmero.Droid
{
    public class BatchAnticipationItemAdapter : GarmeroRecyclerViewAdapter<BatchAnticipationSearchResultItemModel>
    {
        /// <summary>
        /// BatchAnticipationItemsActivity passes its view-only flag here, so documents are not
        /// mentioned in view-only mode.
        /// </summary>
        private readonly bool mShouldHideDocumentStatus;

        public BatchAnticipationItemAdapter(bool hideDocumentStatus)
        {
            mShouldHideDocumentStatus = hideDocumentStatus;
        }

        public override void Bind(View view, BatchAnticipationSearchResultItemModel obj)
        {
            var icon = view.FindViewById<ImageView>(Resource.Id.icon);
            // The icon is looked up by the key "payment." followed by the item's status.
            icon.SetImageDrawable(DrawableUtils.GetDrawableFromDataWithColor("payment." + obj.Status));

            TextViewUtils.SetTextViewText(view, Resource.Id.name, obj.CustomerAccountName);
            TextViewUtils.SetTextViewText(view, Resource.Id.value, ValueFormat.FormatWithCurrencySymbol(obj.Value));
            TextViewUtils.SetTextViewText(view, Resource.Id.dueDate, DateFormat.GetDateStringFormatted(obj.DueDate));
            TextViewUtils.SetTextViewText(view, Resource.Id.billingType, Locales.Translate(obj.BillingTypeEnum));
            TextViewUtils.SetTextViewText(view, Resource.Id.description, obj.Description);

            var documentStatus = view.FindViewById<TextView>(Resource.Id.documentStatus);
            if (mShouldHideDocumentStatus)
                ViewVisibilityUtils.SetVisible(documentStatus, false);
            else
            {
                ViewVisibilityUtils.SetVisible(documentStatus, true);
                // An empty file list shows "Documento não enviado" in the warning colour; one or
                // more files show "Documento anexado" in the success colour.
                if (CollectionUtils.IsEmpty(obj.Files))
                {
                    documentStatus.SetTextColor(ColorUtils.WARNING);
                    documentStatus.Text = "Documento não enviado";
                }
                else
                {
                    documentStatus.SetTextColor(ColorUtils.SUCCESS);
                    documentStatus.Text = "Documento anexado";
                }
            }
        }

        public override int GetLayoutResource(int viewType)
        {
            return Resource.Layout.row_batch_anticipation_item;
        }
    }
}
