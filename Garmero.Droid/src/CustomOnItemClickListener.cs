/*
 * Turns a plain view click into an item click: each instance carries one item and passes it, with
 * the clicked view, to the IOnItemClickListener.
 */
using Android.Views;

namespace Garmero.Droid
{
    public class CustomOnItemClickListener<T> : Java.Lang.Object, View.IOnClickListener
    {
        private IOnItemClickListener<T> mListener;
        private readonly T mObject;

        public CustomOnItemClickListener(IOnItemClickListener<T> listener, T obj)
        {
            mListener = listener;
            mObject = obj;
        }

        public void OnClick(View v)
        {
            mListener.OnItemClick(v, mObject);
        }
    }
}
