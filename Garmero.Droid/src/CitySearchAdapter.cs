/*
 * Fills a list view with cities, one row each. Rows are reused when the list view hands one back,
 * and each row's single text comes from CityUtils.BuildText.
 */
using System.Collections.Generic;
using Android.Content;
using Android.Views;
using Android.Widget;
using Garmero.Core;

namespace Garmero.Droid
{
    /// <summary>
    /// Rows of the city search overlay: one city per row, shown with its district (when different)
    /// and state.
    /// </summary>
    public class CitySearchAdapter : BaseAdapter<CityModel>
    {
        private readonly Context mContext;
        private readonly List<CityModel> mCities;

        public CitySearchAdapter(Context context, List<CityModel> cities)
        {
            mContext = context;
            // A null list becomes an empty one, so Count is 0 instead of throwing.
            mCities = cities ?? new List<CityModel>();
        }

        public override CityModel this[int position] => mCities[position];
        public override int Count => mCities.Count;
        /// <summary>
        /// Row ids are the cities' own Id values.
        /// </summary>
        public override long GetItemId(int position) => mCities[position].Id;

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            // A recycled row keeps its layout; only its text is replaced.
            View view = convertView ?? LayoutInflater.From(mContext).Inflate(Resource.Layout.component_search_city_item, parent, false);

            view.FindViewById<TextView>(Resource.Id.city_name_text).Text = CityUtils.BuildText(this[position]);

            return view;
        }
    }
}
