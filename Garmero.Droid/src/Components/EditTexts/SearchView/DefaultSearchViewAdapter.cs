/*
 * Draws each search result as a row of the component_search_view_default_item layout. The text
 * that getText derives from the item is put into the row's name view.
 */
using System;
using Android.Views;
using Garmero.Droid.Components.Pagination.RecyclerViews;

namespace Garmero.Droid.Components.EditTexts.SearchView
{
    /// <summary>
    /// Plain search-result row: one line of text taken from the item.
    /// </summary>
    public class DefaultSearchViewAdapter<T> : GarmeroRecyclerViewAdapter<T>
    {
        private readonly Func<T, string> mGetText;

        public DefaultSearchViewAdapter(Func<T, string> getText)
        {
            mGetText = getText;
        }

        public override void Bind(View view, T obj)
        {
            TextViewUtils.SetTextViewText(view, Resource.Id.name, mGetText(obj));
        }

        /// <summary>
        /// Every row uses this one layout, whatever viewType is.
        /// </summary>
        public override int GetLayoutResource(int viewType)
        {
            return Resource.Layout.component_search_view_default_item;
        }
    }
}
