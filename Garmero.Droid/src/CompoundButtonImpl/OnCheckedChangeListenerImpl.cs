/*
 * Adapts a C# delegate to Android's CompoundButton checked-change listener. The button and its new
 * state are passed straight through on every change, with no filtering.
 */
using System;
using Android.Widget;

namespace Garmero.Droid.CompoundButtonImpl
{
    public class OnCheckedChangeListenerImpl : Java.Lang.Object, CompoundButton.IOnCheckedChangeListener
    {
        private readonly Action<CompoundButton, bool> mOnCheckedChanged;

        public OnCheckedChangeListenerImpl(Action<CompoundButton, bool> action)
        {
            mOnCheckedChanged = action;
        }

        public void OnCheckedChanged(CompoundButton buttonView, bool isChecked)
        {
            mOnCheckedChanged(buttonView, isChecked);
        }
    }
}
