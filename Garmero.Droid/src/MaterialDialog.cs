/*
 * A fluent wrapper that creates its DialogBuilder lazily: the first Show builds and displays the
 * dialog, and later calls re-show the same AlertDialog. Every setter forwards to the builder and
 * returns this for chaining. Setters with a null check do nothing before Show. The button setters,
 * the button and layout getters, SetTitleSize, SetOnDismissListener and the enable toggles use the
 * builder directly, so Show must have run first. Cancel settings go to the AlertDialog itself.
 */
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Text;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.Widget;
using Java.Lang;
using System;

namespace Garmero.Droid
{
    public class MaterialDialog
    {
        private Context mContext;
        private AlertDialog mAlertDialog;
        private DialogBuilder mBuilder;
        /// <summary>
        /// Stays false until the first Show and decides whether Show builds the dialog or re-shows
        /// it.
        /// </summary>
        private bool mHasShow;

        public TextView GetMessageView() => mBuilder.GetMessageView();

        public MaterialDialog(Context context)
        {
            mContext = context;
        }

        public MaterialDialog Show()
        {
            // Constructing DialogBuilder already shows the dialog, so the first call needs no
            // separate Show.
            if (!mHasShow)
            {
                mBuilder = new DialogBuilder(mContext);
                mAlertDialog = mBuilder.GetAlertDialog();
            }
            else
            {
                mAlertDialog.Show();
            }

            mHasShow = true;
            return this;
        }

        public MaterialDialog SetView(int resId)
        {
            if (mBuilder != null)
            {
                mBuilder.SetView(resId);
            }
            return this;
        }

        public MaterialDialog SetView(View view)
        {
            if (mBuilder != null)
            {
                mBuilder.SetView(view);
            }

            return this;
        }

        /// <summary>
        /// Replaces the message area with view, whereas SetView fills the prompt container instead.
        /// </summary>
        public MaterialDialog SetContentView(View view)
        {
            if (mBuilder != null)
            {
                mBuilder.SetContentView(view);
            }
            return this;
        }

        public MaterialDialog SetOnKeyListener(IDialogInterfaceOnKeyListener listener)
        {
            if (mBuilder != null)
            {
                mBuilder.SetOnKeyListener(listener);
            }
            return this;
        }

        public MaterialDialog SetContentView(int layoutResId)
        {
            if (mBuilder != null)
            {
                mBuilder.SetContentView(layoutResId);
            }
            return this;
        }

        /// <summary>
        /// Returns null before Show, and also until SetContentView(int) has run, because only that
        /// overload stores a content view.
        /// </summary>
        public View GetContentView()
        {
            if (mBuilder != null)
            {
                return mBuilder.GetContentView();
            }
            return null;
        }

        public MaterialDialog SetBackgroundDrawable(Drawable drawable)
        {
            if (mBuilder != null)
            {
                mBuilder.SetBackgroundDrawable(drawable);
            }
            return this;
        }

        public MaterialDialog SetBackgroundResource(int resId)
        {
            if (mBuilder != null)
            {
                mBuilder.SetBackgroundResource(resId);
            }
            return this;
        }

        public void Dismiss()
        {
            mAlertDialog.TryDismiss();
        }

        public MaterialDialog SetTitle(string title)
        {
            if (mBuilder != null)
            {
                mBuilder.SetTitle(title);
            }
            return this;
        }


        public MaterialDialog SetTitleIcon(Drawable drw)
        {
            if (mBuilder != null)
            {
                mBuilder.SetTitleIcon(drw);
            }
            return this;
        }

        public MaterialDialog SetMessage(int message)
        {
            mBuilder?.SetMessage(message);

            return this;
        }

        public MaterialDialog SetMessage(string message)
        {
            if (mBuilder != null)
            {
                mBuilder.SetMessage(message);
            }
            return this;
        }

        /// <summary>
        /// Resolves the id through AndroidString.Get and shows the text without HTML parsing.
        /// </summary>
        public MaterialDialog SetGarmeroMessage(int resId)
        {
            mBuilder?.SetGarmeroMessage(AndroidString.Get(resId));
            return this;
        }


        public MaterialDialog SetGarmeroMessage(string? message)
        {
            mBuilder?.SetGarmeroMessage(message);
            return this;
        }

        public MaterialDialog AddClickableSentence(string sentence, Action clickAction)
        {
            mBuilder?.AddClickableSentence(sentence, clickAction);
            return this;
        }

        public MaterialDialog SetTitleVisible(bool visible)
        {
            if (mBuilder != null)
            {
                mBuilder.SetTitleVisible(visible);
            }
            return this;
        }

        public MaterialDialog SetButtonsVertical(bool vertical)
        {
            if (mBuilder != null)
            {
                mBuilder.SetButtonsVertical(vertical);
            }
            return this;
        }

        public Button GetPositiveButton()
        {
            return mBuilder.GetPositiveButton();
        }

        /// <summary>
        /// Returns default before Show. The cast throws InvalidCastException when T doesn't match
        /// the view found, and a missing id yields null for reference types.
        /// </summary>
        public T FindViewById<T>(int resId)
        {
            if (mBuilder != null)
            {
                return (T)mBuilder.FindViewById(resId);
            }
            return default(T);
        }

        public Button GetNegativeButton()
        {
            return mBuilder.GetNegativeButton();
        }

        public LinearLayout GetButtonsLayout()
        {
            return mBuilder.GetButtonsLayout();
        }

        public RelativeLayout GetButtonsLayoutRelative()
        {
            return mBuilder.GetButtonsLayoutRelative();
        }

        public MaterialDialog SetPositiveButton(int resText, EventHandler listener)
        {
            // Resolves the text with mContext.GetString, whereas the int overload without a
            // listener uses AndroidString.Get.
            mBuilder.SetPositiveButton(mContext.GetString(resText), listener);
            return this;
        }

        public MaterialDialog SetPositiveButtonText(string text)
        {
            mBuilder.SetPositiveButtonText(text);
            return this;
        }

        /// <summary>
        /// Adapts a parameterless Action to a Click handler; a null listener is ignored when the
        /// button is tapped.
        /// </summary>
        public MaterialDialog SetPositiveButton(int resText, Action listener)
        {
            mBuilder.SetPositiveButton(mContext.GetString(resText), (sender, args) =>
            {
                listener?.Invoke();
            });
            return this;
        }

        public MaterialDialog SetPositiveButton(string text, EventHandler listener)
        {
            mBuilder.SetPositiveButton(text, listener);
            return this;
        }

        public MaterialDialog SetPositiveButton(int text)
        {
            return SetPositiveButton(AndroidString.Get(text));
        }

        /// <summary>
        /// Without a listener, the button simply dismisses this dialog.
        /// </summary>
        public MaterialDialog SetPositiveButton(string text)
        {
            mBuilder.SetPositiveButton(text, (a, b) => DialogUtils.TryDismiss(this));
            return this;
        }

        public MaterialDialog SetNegativeButton(string text, EventHandler listener)
        {
            mBuilder.SetNegativeButton(text, listener);
            return this;
        }

        public MaterialDialog SetNegativeButton(int resText, Action listener)
        {
            mBuilder.SetNegativeButton(mContext.GetString(resText), (sender, args) =>
            {
                listener();
            });
            return this;
        }

        public MaterialDialog SetNegativeButton(int resText, EventHandler listener)
        {
            mBuilder.SetNegativeButton(mContext.GetString(resText), listener);
            return this;
        }

        /// <summary>
        /// The color is applied after the button is set up, so it overrides the default text color.
        /// </summary>
        public MaterialDialog SetNegativeButton(int resText, EventHandler listener, Color color)
        {
            mBuilder.SetNegativeButton(mContext.GetString(resText), listener);
            mBuilder.SetNegativeButtonTextColor(color);
            return this;
        }

        public MaterialDialog SetNegativeButton(int resText)
        {
            SetNegativeButton(mContext.GetString(resText));
            return this;
        }

        public MaterialDialog SetNegativeButton(string text)
        {
            mBuilder.SetNegativeButton(text, (a, b) => DialogUtils.TryDismiss(this));
            return this;
        }

        public void SetTitleSize(int size)
        {
            mBuilder.SetTitleSize(size);
        }

        public void SetNegativeButtonTextColor(Android.Graphics.Color color)
        {
            mBuilder.SetNegativeButtonTextColor(color);
        }

        /// <summary>
        /// Private, and reached only through SetCancelable, which passes the same flag.
        /// </summary>
        private MaterialDialog SetCanceledOnTouchOutside(bool cancel)
        {
            if (mBuilder != null)
            {
                mBuilder.SetCanceledOnTouchOutside(cancel);
            }
            return this;
        }

        public MaterialDialog SetOnCancelListener(Action action)
        {
            if (mAlertDialog != null)
            {
                // Each call adds one more handler and removes none. Nothing happens before Show,
                // because the AlertDialog does not exist yet.
                mAlertDialog.CancelEvent += (sender, args) =>
                {
                    action?.Invoke();
                };
            }

            return this;
        }

        /// <summary>
        /// Sets both back-button cancelling and touch-outside cancelling to the same value; before
        /// Show, nothing happens.
        /// </summary>
        public MaterialDialog SetCancelable(bool cancel)
        {
            if (mAlertDialog != null)
            {
                mAlertDialog.SetCancelable(cancel);
                SetCanceledOnTouchOutside(cancel);
            }
            return this;
        }

        public MaterialDialog SetOnDismissListener(Action onDismiss)
        {
            // Goes through DialogBuilder, so this replaces any dismiss listener set earlier.
            mBuilder.SetOnDismissListener(onDismiss);

            return this;
        }

        public void TogglePositiveButtonEnabled(bool enabled) => mBuilder.TogglePositiveButtonEnabled(enabled);
        public void ToggleNegativeButtonEnabled(bool enabled) => mBuilder.ToggleNegativeButtonEnabled(enabled);
    }
}
