/*
 * Holds a plain item list for a caller that builds item views itself from LayoutResource and
 * BindView. Add and Clear change the list and report through DataSetChanged: Add passes only the
 * newly added batch, and Clear passes null. DataSetChanged must be assigned before either is
 * called, because it is invoked without a null check.
 */
using Android.Views;
using System.Collections.Generic;

namespace Garmero.Droid
{
    public abstract class GarmeroManualListViewAdapter<T>
    {
        public List<T> Data = new List<T>();

        public abstract int LayoutResource { get; }
        public abstract void BindView(View view, T obj);

        internal System.Action<System.Collections.Generic.List<T>>? DataSetChanged;

        public int ItemCount => Data.Count;

        public void Add(System.Collections.Generic.List<T> data)
        {
            Data.AddRange(data);
            DataSetChanged.Invoke(data);
        }

        public void Clear()
        {
            Data.Clear();
            DataSetChanged.Invoke(default);
        }
    }
}
