/*
 * Adapts an Action<int> to Android's spinner item-selected listener, passing it only the selected
 * position and ignoring the view, the id and nothing-selected events.
 */
using System;
using Android.Views;
using Android.Widget;
using Java.Lang;

namespace Garmero.Droid
{
    public class CustomOnSpinnerItemSelectListener : Java.Lang.Object, AdapterView.IOnItemSelectedListener
    {
        private Action<int> onItemSelectAction;

        public CustomOnSpinnerItemSelectListener (Action<int> action)
        {
            onItemSelectAction = action;
        }

        public void OnItemSelected (AdapterView parent, View view, int position, long id)
        {
            onItemSelectAction(position);
        }

        public void OnNothingSelected (AdapterView parent)
        {
        }
    }
}
