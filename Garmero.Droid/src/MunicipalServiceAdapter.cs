/*
 * Binds the mixed header-and-item list used by the service picker. Header rows show only their
 * title text. Item rows show the text from BuildServiceDescriptionField and a suggested ISS rate.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Garmero.Core;
using Garmero.Droid.Components.Pagination.RecyclerViews;

namespace Garmero.Droid
{
    /// <summary>
    /// The base multi-type adapter decides per row whether to use the header layout with BindHeader
    /// or the item layout with BindItem.
    /// </summary>
    public class MunicipalServiceAdapter : GarmeroRecyclerViewMultiTypeAdapter<GenericInvoiceServiceModel>
    {
        protected override int ItemLayoutResource => Resource.Layout.MunicipalServiceListItemView;

        protected override int HeaderLayoutResource => Resource.Layout.LayoutSingleTextOnlyViewHolder;

        protected override void BindHeader(View view, string headerTitle)
            => TextViewUtils.SetTextViewText(view, Resource.Id.title_text_view, headerTitle);

        protected override void BindItem(View view, GenericInvoiceServiceModel obj)
        {
            TextView invoiceServiceDescriptionText = view.FindViewById<TextView>(Resource.Id.invoice_service_description_text_view);
            TextView invoiceServiceTaxDescriptionText = view.FindViewById<TextView>(Resource.Id.invoice_service_tax_description_text_view);

            invoiceServiceDescriptionText.Text = obj.BuildServiceDescriptionField();
            // Labels the rate as a suggestion and formats it with FormatPercentage using precision
            // argument 2.
            invoiceServiceTaxDescriptionText.Text = $"Alíquota de ISS sugerida: {ValueFormat.FormatPercentage(obj.IssTax, 2)}";
        }
    }
}
