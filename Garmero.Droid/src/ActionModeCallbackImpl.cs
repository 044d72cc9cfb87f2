/*
 * Adapts Android's ActionMode.ICallback to four assignable delegates, so a caller can drive a
 * contextual action bar with lambdas; each callback forwards its arguments and returns the
 * delegate's result.
 */
using Android.Views;
using System;

namespace Garmero.Droid
{
    public class ActionModeCallbackImpl : Java.Lang.Object, ActionMode.ICallback
    {
        /// <summary>
        /// OnItemClicked, OnCreate and OnPrepare are called without a null check, so they must be
        /// set before the mode starts; only OnDestroy may stay null.
        /// </summary>
        public Func<ActionMode, IMenuItem, bool> OnItemClicked;
        public Func<ActionMode, IMenu, bool> OnCreate;
        public Action<ActionMode> OnDestroy;
        public Func<ActionMode, IMenu, bool> OnPrepare;

        public bool OnActionItemClicked(ActionMode mode, IMenuItem item)
        {
            return OnItemClicked(mode, item);
        }

        public bool OnCreateActionMode(ActionMode mode, IMenu menu)
        {
            return OnCreate(mode, menu);
        }

        public void OnDestroyActionMode(ActionMode mode)
        {
            OnDestroy?.Invoke(mode);
        }

        public bool OnPrepareActionMode(ActionMode mode, IMenu menu)
        {
            return OnPrepare(mode, menu);
        }
    }
}
