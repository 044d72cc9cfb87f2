/*
 * A search field that lists business activities of one type, either services or products, and
 * remembers the user's pick. The full list comes from SetBusinessActivities or, if that was never
 * called, from the API on the first Fetch. That list is then filtered locally by the current type
 * and by a case-insensitive name match, and returned as a single page. SetBusinessActivity and
 * SetBusinessActivityType share the selected item and the type, and changing the type clears a
 * pick of another type through OnItemSelected.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Android.Content;
using Android.Util;
using Garmero.Core;
using Garmero.Droid.Components.EditTexts.SearchView;
using Garmero.Droid.Components.Pagination.RecyclerViews;

namespace Garmero.Droid.Views.AccountConfiguration.Information.Commercial.Views
{
    public class BusinessActivitySearchView : BaseEditTextSearchView<BusinessActivityModel>
    {
        private List<BusinessActivityModel> mBusinessActivities;
        private BusinessActivityType mBusinessActivityType;
        private BusinessActivityModel mSelectedBusinessActivity;

        protected override GarmeroRecyclerViewAdapter<BusinessActivityModel> Adapter =>
            new DefaultSearchViewAdapter<BusinessActivityModel>(item => item.Name);

        public BusinessActivitySearchView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            // Keeps the stored selection in step with every pick, including the null raised when
            // the type changes.
            OnItemSelected += (businessActivity) => mSelectedBusinessActivity = businessActivity;
        }

        public void SetBusinessActivity(BusinessActivityModel businessActivityModel)
        {
            mSelectedBusinessActivity = businessActivityModel;
            if (businessActivityModel != null)
            {
                Text = businessActivityModel.Name;
                SetBusinessActivityType(businessActivityModel.TypeEnum);
            }
            else
            {
                Text = string.Empty;
                // With no activity, the field falls back to the service type and its hint.
                SetBusinessActivityType(BusinessActivityType.SERVICE);
            }
        }

        public void SetBusinessActivities(List<BusinessActivityModel> businessActivities)
        {
            mBusinessActivities = businessActivities;
        }

        public void SetBusinessActivityType(BusinessActivityType businessActivityType)
        {
            mBusinessActivityType = businessActivityType;

            // The hint follows the type, so callers changing the type also change the prompt shown
            // in the empty field.
            Hint = mBusinessActivityType == BusinessActivityType.SERVICE ? "Qual serviço você oferece?" : "Qual produto você vende?";

            // Caso o negócio selecionado for diferente do novo tipo, desmarcar o negócio selecionado
            if (mSelectedBusinessActivity != null && mSelectedBusinessActivity.TypeEnum != mBusinessActivityType)
                OnItemSelected(null);
        }

        public bool ValidateField()
        {
            if (!EditTextUtils.ValidateField(EditText))
            {
                ErrorMessage = "Este campo é obrigatório";
                return false;
            }

            return true;
        }

        /// <summary>
        /// Offset is ignored: every call returns the whole filtered list with HasMore false, so
        /// paging stops after one page. When the API call fails, null is returned and the cache
        /// stays empty, so the next fetch tries again.
        /// </summary>
        protected override async Task<ObjectListModel<BusinessActivityModel>> Fetch(int offset, string search)
        {
            if (mBusinessActivities == null)
            {
                var getBusinessActivitiesResponse = await ApiBusinessActivityActions.List();

                if (getBusinessActivitiesResponse.GetResponse<ObjectListModel<BusinessActivityModel>>(out var businessActivitiesModels))
                    mBusinessActivities = businessActivitiesModels.Data;
                else
                    return null;
            }

            // Example: with SERVICE, PRODUCT and SERVICE cached and the type set to SERVICE, two
            // items remain before the search filter runs.
            var businessActivities = mBusinessActivities.FindAll(b => b.TypeEnum == mBusinessActivityType);

            if (!StringUtils.IsNullOrEmpty(search))
                businessActivities = businessActivities.FindAll(b => b.Name.ToLower().Contains(search.ToLower()));

            return await Task.FromResult(new ObjectListModel<BusinessActivityModel>
            {
                Data = businessActivities,
                HasMore = false
            });
        }
    }
}
