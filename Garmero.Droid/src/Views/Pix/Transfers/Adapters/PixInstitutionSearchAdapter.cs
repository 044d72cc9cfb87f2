/*
 * Binds institution search results into a shared search-row layout: the first line shows the code
 * and name, and the second shows the ISPB with an "ISPB - " label.
 */
using Android.Views;
using Garmero.Core.Models.Pix;
using Garmero.Droid.Components.Pagination.RecyclerViews;

namespace Garmero.Droid.Views.Pix.Transfers.Adapters
{
    public class PixInstitutionSearchAdapter : GarmeroRecyclerViewAdapter<PixInstitutionDTO>
    {
        public override void Bind(View view, PixInstitutionDTO obj)
        {
            TextViewUtils.SetTextViewText(view, Resource.Id.name, obj.CodeAndName);
            // For example, an institution whose Ispb is 12345678 shows "ISPB - 12345678".
            TextViewUtils.SetTextViewText(view, Resource.Id.isbp, string.Format("ISPB - {0}", obj.Ispb));
        }

        public override int GetLayoutResource(int viewType)
        {
            return Resource.Layout.base_row_advanced_search;
        }
    }
}
