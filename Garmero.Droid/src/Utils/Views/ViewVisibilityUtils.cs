/*
 * Visibility helpers. SetVisible(false) uses Gone, which frees the view's layout space, while
 * SetInvisible uses Invisible, which keeps the space. IsVisible and ToggleVisibility treat both
 * hidden states as not visible. Other helpers build on these: delayed visibility, a spinning
 * show/hide, parent or TextInputLayout visibility, and visibility for a ViewGroup's children.
 */
using System;
using System.Linq;
using Android.OS;
using Android.Views;
using Android.Views.Animations;
using Google.Android.Material.TextField;

namespace Garmero.Droid.Utils.Views
{
    public static class ViewVisibilityUtils
    {
        /// <summary>
        /// A parameterless Handler binds to the calling thread's looper, so the delayed change runs
        /// on that thread.
        /// </summary>
        public static void SetVisibleDelayed(this View view, bool visible, long delayMillis)
        {
            var handler = new Handler();

            handler.PostDelayed(() => view.SetVisible(visible), delayMillis);
        }
        
        /// <summary>
        /// Showing starts the counter-clockwise rotate animation. Hiding clears it, so a hidden
        /// view is not left animating.
        /// </summary>
        public static void SetVisibleAndRotateAnimate(this View view, bool visible)
        {
            if (visible)
            {
                view.SetVisible(true);
                view.StartAnimation(Android.Views.Animations.AnimationUtils.LoadAnimation(GarmeroAndroid.Context, Resource.Animation.rotate_counterclockwise));
            }
            else
            {
                view.SetVisible(false);
                view.ClearAnimation();
            }
        }
        
        public static void SetInvisible(this View view, bool invisible = true)
        {
            view.Visibility = invisible ? ViewStates.Invisible : ViewStates.Visible;
        }

        public static void SetVisible(this View view, bool visible = true)
        {
            view.Visibility = visible ? ViewStates.Visible : ViewStates.Gone;
        }
        
        public static void SetGone(this View view)
        {
            view.SetVisible(false);
        }

        public static void SetVisible(this View view, int resId, bool visible)
        {
            view.FindViewById(resId).SetVisible(visible);
        }
        
        /// <summary>
        /// If the grandparent is a TextInputLayout, the whole input layout is shown or hidden, not
        /// only the direct parent.
        /// </summary>
        public static void SetParentVisible(this View view, bool visible = true)
        {
            if (view == null)
                return;

            if (view.Parent.Parent is TextInputLayout)
            {
                ((View)view.Parent.Parent).SetVisible(visible);
            }
            else
            {
                ((View)view.Parent).SetVisible(visible);
            }

        }
        
        public static void SetParentVisible(this View view, int resId, bool visible)
        {
            view.FindViewById(resId).SetParentVisible(visible);
        }
        
        /// <summary>
        /// Returns false for null, Invisible and Gone.
        /// </summary>
        public static bool IsVisible(this View view)
        {
            if (view == null)
                return false;

            return (view.Visibility == ViewStates.Visible);
        }

        /// <summary>
        /// Despite the parameter name, true makes each direct child Invisible and false makes it
        /// Visible.
        /// </summary>
        public static void SetChildrenInvisible(this ViewGroup view, bool enabled)
        {
            for (int i = 0; i < view.ChildCount; i++)
            {
                view.GetChildAt(i).SetInvisible(enabled);
            }
        }

        /// <summary>
        /// Exceptions are matched by reference through Contains, and only direct children are
        /// changed.
        /// </summary>
        public static void SetChildrenVisible(this ViewGroup viewGroup, bool visible, params View[] exceptions)
        {
            if (viewGroup == null)
                return;

            for (int i = 0; i < viewGroup.ChildCount; i++)
            {
                var child = viewGroup.GetChildAt(i);

                if (!exceptions.Contains(child))
                {
                    child.SetVisible(visible);
                }
            }
        }
        

        /// <summary>
        /// A view that is Invisible becomes Visible; a Visible view becomes Gone, not Invisible.
        /// </summary>
        public static void ToggleVisibility(this View view)
        {
            view.SetVisible(!view.IsVisible());
        }
    }
}
