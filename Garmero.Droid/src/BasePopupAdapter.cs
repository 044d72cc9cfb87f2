/*
 * Base for popup list adapters: it keeps the caller's list so that Popup can resolve a clicked row
 * to its item with GetPopupItem.
 */
using System.Collections.Generic;
using Android.Graphics.Drawables;
using Android.Widget;
using Java.Lang;

namespace Garmero.Droid
{
    public abstract class BasePopupAdapter<T> : BaseAdapter<T>
    {
        private List<T> list = new List<T>();

        public BasePopupAdapter(List<T> list)
        {
            this.list = list;
        }

        public T GetPopupItem(int position)
        {
            return list[position];
        }
    }
}
