/*
 * Item click callback whose contravariant T lets a handler for a base type serve derived items.
 */
using Android.Views;

namespace Garmero.Droid
{
    public interface IOnItemClickListener<in T>
    {
        void OnItemClick(View view, T item);
    }
}
