/*
 * Passes menu item clicks to the OnMenuItemClicked delegate, which must be set, and returns its
 * result to Android.
 */
using System;
using Android.Views;

namespace Garmero.Droid.Implementations
{
    public class MenuItemOnMenuItemClickListenerImpl : Java.Lang.Object, IMenuItemOnMenuItemClickListener
    {
        public Func<IMenuItem, bool> OnMenuItemClicked;

        public bool OnMenuItemClick(IMenuItem item) => OnMenuItemClicked(item);
    }
}
