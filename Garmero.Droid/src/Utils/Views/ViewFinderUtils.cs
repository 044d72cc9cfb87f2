/*
 * Extension helpers that find a child view by resource id and wire it up in one call: a click
 * listener, a text-changed handler, initial text, or a GarmeroEditText callback. Most return the
 * view they found, so the call can be used as an assignment.
 */
using System;
using Android.Widget;
using Android.Text;
using Android.Views;
using Garmero.Core;

namespace Garmero.Droid.Utils.Views
{
    public static class ViewFinderUtils
    {
        /// <summary>
        /// Both the root and the lookup use null-conditional calls, so a null root or an id that is
        /// not found does nothing.
        /// </summary>
        public static void SetOnClickListener(this View view, int resId, View.IOnClickListener l)
        {
            view?.FindViewById<View>(resId)?.SetOnClickListener(l);
        }

        /// <summary>
        /// The Action is wrapped in a SafeOnClickListener before it is attached.
        /// </summary>
        public static void SetOnClickListener(this View view, int resId, Action action)
        {
            view?.FindViewById<View>(resId)?.SetOnClickListener(new SafeOnClickListener(action));
        }

        /// <summary>
        /// The handler is added with +=, so calling this twice on the same view runs the handler
        /// twice. Null is returned when the id is not found.
        /// </summary>
        public static EditText FindViewById(this View view, int resId, EventHandler<TextChangedEventArgs> onTextChanged)
        {
            EditText editText = view.FindViewById<EditText>(resId);

            if (editText !=null)
            {
                editText.TextChanged += onTextChanged;
            }

            return editText;
        }

        public static EditText FindViewById(this View view, int resId, string text)
        {
            EditText editText = view.FindViewById<EditText>(resId);

            if (editText != null)
            {
                editText.Text = text;
            }

            return editText;
        }

        /// <summary>
        /// Attaches the listener to the found view itself, not to its parent.
        /// </summary>
        public static T FindViewById<T>(this View parent, int resId, View.IOnClickListener onClickListener)
        {
            return FindViewById<T>(parent, resId, onClickListener, false);
        }

        /// <summary>
        /// When setClickInParent is true, the listener goes on the view returned by
        /// ViewUtils.GetParentView. The found view is then cast to T with ObjectUtils.Cast.
        /// </summary>
        public static T FindViewById<T>(this View parent, int resId, View.IOnClickListener onClickListener, bool setClickInParent)
        {
           var view  = parent.FindViewById(resId);
            
            if(setClickInParent) {
                var parentView = ViewUtils.GetParentView(view);

                parentView.SetOnClickListener(onClickListener);
            }
            else
            {
                view.SetOnClickListener(onClickListener);
            }

            return ObjectUtils.Cast<T>(view);
        }

        /// <summary>
        /// Assigning OnTextChangedAction replaces any earlier callback rather than adding another.
        /// </summary>
        public static GarmeroEditText FindViewById(this View view, int resId, Action<GarmeroEditText> onTextChanged)
        {
            GarmeroEditText editText = view.FindViewById<GarmeroEditText>(resId);

            if(editText != null)
            {
                editText.OnTextChangedAction = onTextChanged;
            }

            return editText;
        }

    }
}
