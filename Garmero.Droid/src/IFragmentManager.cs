/*
 * Switches fragments by side bar tab, with tabIndex defaulting to -1; the generic overload also
 * takes an Action of T.
 */
using System;
using Garmero.Core;

namespace Garmero.Droid
{
    public interface IFragmentManager
    {
        void ChangeFragment(SideBarTabId sideBarTabId, int tabIndex = -1);
        void ChangeFragment<T>(SideBarTabId sideBarTabId, Action<T> action, int tabIndex = -1);
        void OpenDefaultFragment();
    }
}
