/*
 * Static factories that all end in the four-argument Create, which shows a MaterialDialog, sets
 * its title and message, and by default adds a close button. A null title or message hides that
 * part of the dialog. Any exception while building is swallowed and null is returned, so callers
 * must handle a null dialog.
 */
using System;

using Android.Content;

using Garmero.Core;

namespace Garmero.Droid
{
    public class MaterialDialogManager
    {
        public static MaterialDialog Create(Context context)
        {
            // Goes through the three-argument overload, so this dialog gets the close button.
            return Create(context, null, null);
        }

        public static MaterialDialog Create(Context context, bool addPositiveListener)
        {
            // Builds a dialog with no title or message and lets the caller choose whether the
            // close button is added.
            return Create(context, null, null, addPositiveListener);
        }

        [Java.Lang.Deprecated]
        public static MaterialDialog Create(string title, string message)
        {
            // Uses BaseCompatActivity.CurrentActivity as the context.
            return Create(BaseCompatActivity.CurrentActivity, title, message);
        }

        public static MaterialDialog Create(Context context, string title)
        {
            return Create(context, title, null);
        }

        public static MaterialDialog Create(Context context, int resTitle)
        {
            return Create(context, AndroidString.Get(resTitle), null);
        }

        public static MaterialDialog Create(Context context, int resTitle, int resText)
        {
            return Create(context, AndroidString.Get(resTitle), AndroidString.Get(resText));
        }

        public static MaterialDialog Create(Context context, int resTitle, string resText)
        {
            return Create(context, AndroidString.Get(resTitle), resText);
        }

        public static MaterialDialog Create(Context context, string title, string text)
        {
            return Create(context, title, text, true);
        }

        /// <summary>
        /// Every caller passes the dialog's style (theme) here, not a title: the dialog gets no title.
        /// </summary>
        public static MaterialDialog Create(Context context, int theme, bool addPositiveListener)
        {
            return Create(context, null, null, addPositiveListener);
        }

        public static MaterialDialog Create(Context context, string title, string text, bool addPositiveListener)
        {
            try
            {
                // When the given activity is finishing, the dialog is built on
                // GarmeroAndroid.CurrentActivity instead.
                if (context is Android.App.Activity activity && activity.IsFinishing)
                    context = GarmeroAndroid.CurrentActivity;

                MaterialDialog md = new MaterialDialog(context).Show();
                md.SetTitle(title);
                md.SetMessage(text);

                if (addPositiveListener)
                {
                    // The button label is the fechar string resource, and a tap dismisses the
                    // dialog.
                    md.SetPositiveButton(context.GetString(Resource.String.fechar), (sender, e) =>
                    {
                        md.TryDismiss();
                    });
                }

                return md;
            }
            catch (Exception)
            { }

            return null;
        }
    }
}
