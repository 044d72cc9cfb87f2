/*
 * Search field that looks up Pix institutions page by page through the institutions API and lists
 * them with PixInstitutionSearchAdapter. The base search view drives fetching and selection.
 */
using Android.Content;
using Android.Util;
using Garmero.Core;
using Garmero.Core.Api.Actions.Pix;
using Garmero.Core.Models.Pix;
using Garmero.Droid.Components.EditTexts.SearchView;
using Garmero.Droid.Components.Pagination.RecyclerViews;
using Garmero.Droid.Views.Pix.Transfers.Adapters;
using System.Threading.Tasks;

namespace Garmero.Droid.Views.Pix.Transfers.Views
{
    public class PixInstitutionSearchView : BaseEditTextSearchView<PixInstitutionDTO>
    {
        protected override GarmeroRecyclerViewAdapter<PixInstitutionDTO> Adapter
        {
            // Returns a new adapter each time the property is read.
            get => new PixInstitutionSearchAdapter();
        }
        public PixInstitutionSearchView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            ShowDividerLine = true;
        }
        /// <summary>
        /// Requests up to 30 institutions starting at offset and filtered by the search text. If
        /// the response yields no list, it returns null.
        /// </summary>
        protected override async Task<ObjectListModel<PixInstitutionDTO>> Fetch(int offset, string search)
        {
            var apiResponse = await ApiInstitutionActions.List(offset, 30, search);
            return apiResponse.GetResponse(out ObjectListModel<PixInstitutionDTO> listModel)
                ? listModel
                : null;
        }


    }
}
