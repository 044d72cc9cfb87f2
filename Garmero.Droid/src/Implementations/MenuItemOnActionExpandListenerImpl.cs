/*
 * Routes a menu item's action-view expand and collapse events to optional delegates.
 */
using System;
using Android.Views;

namespace Garmero.Droid.Implementations
{
    public class MenuItemOnActionExpandListenerImpl : Java.Lang.Object, IMenuItemOnActionExpandListener
    {
        public Func<IMenuItem, bool> OnCollapse;
        public Func<IMenuItem, bool> OnExpand;

        /// <summary>
        /// With no delegate the result is true, which lets Android go ahead with the collapse or
        /// expand.
        /// </summary>
        public bool OnMenuItemActionCollapse(IMenuItem item) => OnCollapse?.Invoke(item) ?? true;

        public bool OnMenuItemActionExpand(IMenuItem item) => OnExpand?.Invoke(item) ?? true;
    }
}
