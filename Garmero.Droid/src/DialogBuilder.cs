/*
 * Wraps a platform AlertDialog whose window content is replaced by a custom layout, and offers
 * typed setters for its title, icon, message, two buttons and body. The constructor shows the
 * dialog at once and caches the views it finds by id, so each later setter edits the visible
 * window directly; MaterialDialog drives it this way. Messages that carry a few simple HTML tags
 * are rendered as formatted text. Custom bodies go into one of two containers, and focus and the
 * keyboard are steered toward the text fields they hold.
 */
using Android.App;
using Android.Content;
using Android.Graphics.Drawables;
using Android.Text;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using Garmero.Droid.Components.TextViews;
using Garmero.Droid.Implementations;
using Garmero.Droid.Utils.Views;
using Humanizer;
using Java.Lang;
using System;
using System.Text.RegularExpressions;
using Activity = Android.App.Activity;
using IOException = Java.IO.IOException;

namespace Garmero.Droid
{
    /// <summary>
    /// Builds and shows the dialog in its constructor, then exposes setters that change the live
    /// window. Any failure during setup is thrown from the constructor.
    /// </summary>
    public class DialogBuilder
    {
        private ImageView mTitleIcon;
        private TextView mTitleView;
        private ViewGroup mMessageContentRoot;
        private CustomTextView mMessageView;
        private Android.Views.Window mAlertDialogWindow;
        private LinearLayout mButtonLayout;
        private RelativeLayout mRelativeButtonsLayout;
        private Context mContext;
        private AlertDialog mAlertDialog;
        private Button mPositiveButton, mNegativeButton;
        private View contentView;

        /// <summary>
        /// Show runs first so that the AlertDialog installs its own layout, which SetContentView
        /// then replaces with the custom one. Clearing NotFocusable and AltFocusableIm lets text
        /// fields placed in the dialog raise the soft keyboard.
        /// </summary>
        public DialogBuilder(Context mContext)
        {
            this.mContext = mContext;

            try
            {
                mAlertDialog = new AlertDialog.Builder(mContext)
                    .Create();

                mAlertDialog.Show();
                mAlertDialog.Window.ClearFlags(Android.Views.WindowManagerFlags.NotFocusable | Android.Views.WindowManagerFlags.AltFocusableIm);
                mAlertDialog.Window.SetSoftInputMode(Android.Views.SoftInput.MaskState);

                mAlertDialogWindow = mAlertDialog.Window;
                View view = LayoutInflater.From(mContext).Inflate(Resource.Layout.dialog_builder_layout, null);
                view.Focusable = true;
                view.FocusableInTouchMode = true;
                mAlertDialogWindow.SetBackgroundDrawableResource(Resource.Drawable.dialog_base_bg_white_24dp);
                mAlertDialogWindow.SetContentView(view);
                mTitleIcon = mAlertDialogWindow.FindViewById<ImageView>(Resource.Id.tv_title_icon);
                mTitleView = mAlertDialogWindow.FindViewById<TextView>(Resource.Id.tv_title);
                mMessageView = mAlertDialogWindow.FindViewById<CustomTextView>(Resource.Id.tv_message);
                mButtonLayout = mAlertDialogWindow.FindViewById<LinearLayout>(Resource.Id.ll_buttons);
                mRelativeButtonsLayout = mAlertDialogWindow.FindViewById<RelativeLayout>(Resource.Id.ll_buttons_relative);
                // Both buttons are looked up inside ll_buttons rather than in the whole window, so
                // the layout must nest them under it.
                mPositiveButton = mButtonLayout.FindViewById<Button>(Resource.Id.positive);
                mNegativeButton = mButtonLayout.FindViewById<Button>(Resource.Id.negative);
                mMessageContentRoot = mAlertDialogWindow.FindViewById<ViewGroup>(Resource.Id.dlg_txt_message_container);
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Sets the dialog's title.
        /// </summary>
        /// <param name="title">Title text.</param>
        public void SetTitle(string title)
        {
            // A null or empty title hides the title view instead of leaving a blank line.
            if (string.IsNullOrEmpty(title))
            {
                mTitleView.Visibility = ViewStates.Gone;
                return;
            }

            mTitleView.Text = title;
            mTitleView.Visibility = ViewStates.Visible;
        }

        public void SetTitleIcon(Drawable drw)
        {
            mTitleIcon.SetImageDrawable(drw);
            mTitleIcon.SetVisible(true);
        }

        /// <summary>
        /// Sets the dialog's message.
        /// </summary>
        /// <param name="message">The message.</param>
        public void SetMessage(int message)
        {
            // message is a string resource id. The Spannable buffer type keeps the text in a form
            // that spans can be attached to afterwards.
            mMessageView?.SetText(message, TextView.BufferType.Spannable);

            var localMessageView = mMessageView;
            localMessageView?.SetVisible(true);
        }

        /// <summary>
        /// Sets the dialog's message.
        /// </summary>
        /// <param name="message">The message.</param>
        public void SetMessage(string message)
        {
            if (mMessageView != null)
            {
                // An empty or null message hides the view. Text containing any tag matched by
                // IsHtmlText is parsed with Html.FromHtml, so "Hi <b>you</b>" shows "you" in bold,
                // while text with other tags, such as "<p>Hi</p>", appears literally.
                if (!string.IsNullOrEmpty(message))
                {
                    mMessageView.SetVisible(true);

                    if (IsHtmlText(message))
                    {
                        mMessageView.Text = message;

                        ICharSequence? correctCaseMessage = Html.FromHtml(message ?? string.Empty);

                        mMessageView.TextFormatted = correctCaseMessage;
                    }
                    else
                        mMessageView.Text = message;
                }
                else
                {
                    mMessageView.SetVisible(false);
                }
            }
        }


        /// <summary>
        /// Unlike SetMessage, this does no HTML check and never hides the view: the string is
        /// assigned as it is, and the view is made visible even for null or empty text.
        /// </summary>
        public void SetGarmeroMessage(string message)
        {
            if (mMessageView == null) return;

            mMessageView.Text = message;

            mMessageView.SetVisible(visible: true);
        }

        public void AddClickableSentence(string sentence, Action clickAction)
        {
            mMessageView?.AddClickableSentence(sentence, clickAction);
        }

        /// <summary>
        /// Each call adds another Click handler and removes none, so calling this twice runs both
        /// listeners on one tap. The transparent background removes the default button fill.
        /// </summary>
        public void SetPositiveButton(string text, EventHandler listener)
        {
            mPositiveButton.Visibility = ViewStates.Visible;
            mPositiveButton.SetBackgroundResource(Android.Resource.Color.Transparent);
            mPositiveButton.Text = text;
            mPositiveButton.Click += listener;
        }

        public void SetPositiveButtonText(string text) => mPositiveButton.Text = text;

        /// <summary>
        /// Follows the same pattern as SetPositiveButton, including the Click handlers that build
        /// up across calls.
        /// </summary>
        public void SetNegativeButton(string text, EventHandler listener)
        {
            mNegativeButton.Visibility = ViewStates.Visible;
            mNegativeButton.SetBackgroundResource(Android.Resource.Color.Transparent);
            mNegativeButton.Text = text;
            mNegativeButton.Click += listener;
        }

        public void SetNegativeButtonTextColor(Android.Graphics.Color color)
        {
            mNegativeButton.SetTextColor(color);
        }

        public void SetTitleVisible(bool visible) => mTitleView.SetParentVisible(visible);

        public void SetButtonsVertical(bool vertical) => mButtonLayout.Orientation = vertical ? Orientation.Vertical : Orientation.Horizontal;

        /// <summary>
        /// Converts dp to pixels and rounds to the nearest value. For example, 10 dp at density 1.5
        /// gives 15 + 0.5 = 15.5, truncated to 15, and 3 dp at 1.5 gives 4.5 + 0.5 = 5.
        /// </summary>
        private int dip2px(float dpValue)
        {
            var scale = mContext.Resources.DisplayMetrics.Density;
            return (int)(dpValue * scale + 0.5f);
        }
        public void SetTitleSize(int size)
        {
            // size is taken as scaled pixels, so it follows the user's font-scale setting.
            mTitleView.SetTextSize(Android.Util.ComplexUnitType.Sp, size);
        }

        public void SetView(int resId)
        {
            // The layout is inflated with no parent, so root layout parameters from the resource
            // are dropped; SetView(View) then assigns its own.
            var view = LayoutInflater.FromContext(mContext).Inflate(resId, null);

            SetView(view);
        }

        /// <summary>
        /// The body goes into prompt_content_message_container, which must be a LinearLayout for
        /// the casts to succeed. The container is emptied twice, and the view ends up as its only
        /// child, with full width and its own height.
        /// </summary>
        public void SetView(View view)
        {
            LinearLayout mAlertDialogParent = (LinearLayout)mAlertDialogWindow.FindViewById(Resource.Id.prompt_content_message_container);
            mAlertDialogParent.RemoveAllViews();
            mAlertDialogParent.AddView(view);

            LinearLayout customPanel = (LinearLayout)mAlertDialogWindow.FindViewById(Resource.Id.prompt_content_message_container);
            customPanel.RemoveAllViews();

            ViewGroup.LayoutParams layoutParams = new ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent);
            view.LayoutParameters = layoutParams;
            // This runs on every focus change of the view itself, in either direction. Each time,
            // it forces the window's soft input to always-visible and toggles the keyboard.
            view.FocusChange += (object sender, View.FocusChangeEventArgs e) =>
            {
                mAlertDialogWindow.SetSoftInputMode(SoftInput.StateAlwaysVisible);
                ((InputMethodManager)mContext.GetSystemService(Context.InputMethodService)).ToggleSoftInput(ShowFlags.Forced, HideSoftInputFlags.ImplicitOnly);
            };
            customPanel.AddView(view);

            // Only direct children are scanned. RequestFocus runs on each match in order, so the
            // last match keeps focus. Because the AutoCompleteTextView loop runs second, such a
            // child wins over plain EditTexts whenever one is present.
            if (view is ViewGroup view1)
            {
                for (int i = 0; i < view1.ChildCount; i++)
                {
                    var childView = view1.GetChildAt(i);
                    if (childView is EditText childViewEt)
                    {
                        childViewEt.Focusable = true;
                        childViewEt.RequestFocus();
                        childViewEt.FocusableInTouchMode = true;
                    }
                }

                for (int i = 0; i < view1.ChildCount; i++)
                {
                    var childView = view1.GetChildAt(i);

                    if (childView is AutoCompleteTextView autoView)
                    {
                        autoView.Focusable = true;
                        autoView.RequestFocus();
                        autoView.FocusableInTouchMode = true;
                    }
                }
            }
        }

        /// <summary>
        /// Fills dlg_txt_message_container, the same container as mMessageContentRoot, so
        /// contentView replaces the message view. The parameters are set first because
        /// SetListViewHeightBasedOnChildren edits the existing LayoutParameters. If the container
        /// is missing, nothing is added and the loop runs zero times. contentView is not stored, so
        /// GetContentView does not return it.
        /// </summary>
        public void SetContentView(View contentView)
        {
            ViewGroup.LayoutParams layoutParams = new ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent);
            contentView.LayoutParameters = layoutParams;

            if (contentView is ListView listView)
                SetListViewHeightBasedOnChildren(listView);

            var messageRoot = (LinearLayout)mAlertDialogWindow.FindViewById(Resource.Id.dlg_txt_message_container);

            if (messageRoot != null)
            {
                messageRoot.RemoveAllViews();
                messageRoot.AddView(contentView);
            }

            // The container now holds only contentView, so this loop focuses it only when it is
            // itself an AutoCompleteTextView.
            for (int i = 0; i < (messageRoot != null ? messageRoot.ChildCount : 0); i++)
            {
                var childView = messageRoot.GetChildAt(i);

                if (childView is AutoCompleteTextView autoView)
                {
                    autoView.Focusable = true;
                    autoView.RequestFocus();
                    autoView.FocusableInTouchMode = true;
                }
            }
        }

        public void SetContentView(int layoutResId)
        {
            mMessageContentRoot.RemoveAllViews();
            // Inflate with a non-null root attaches the layout to mMessageContentRoot and returns
            // that root. As a result, contentView holds the container itself, not the top view of
            // the inflated layout.
            contentView = LayoutInflater.From(mMessageContentRoot.Context).Inflate(layoutResId, mMessageContentRoot);
        }

        /// <summary>
        /// Only SetContentView(int) sets this, so it is null before that overload has run.
        /// </summary>
        public View GetContentView()
        {
            return contentView;
        }

        /// <summary>
        /// The cast requires the layout's content id to belong to a LinearLayout.
        /// </summary>
        public void SetBackgroundDrawable(Drawable drawable)
        {
            ((LinearLayout)mAlertDialogWindow.FindViewById(Resource.Id.content)).Background = drawable;
        }

        public void SetBackgroundResource(int resId)
        {
            ((LinearLayout)mAlertDialogWindow.FindViewById(Resource.Id.content)).SetBackgroundResource(resId);
        }

        public void SetCanceledOnTouchOutside(bool canceledOnTouchOutside)
        {
            mAlertDialog.SetCanceledOnTouchOutside(canceledOnTouchOutside);
        }

        public void SetOnDismissListener(Action action)
        {
            // A dialog keeps a single dismiss listener, so a later call replaces the earlier one.
            mAlertDialog.SetOnDismissListener(new OnDialogDismissListenerImpl(action));
        }

        public AlertDialog GetAlertDialog()
        {
            return mAlertDialog;
        }

        public Button GetPositiveButton()
        {
            return mPositiveButton;
        }
        public Button GetNegativeButton()
        {
            return mNegativeButton;
        }

        public LinearLayout GetButtonsLayout()
        {
            return mButtonLayout;
        }

        /// <summary>
        /// Searches the whole dialog window, not only the custom body, and leaves the cast to the
        /// caller.
        /// </summary>
        public object FindViewById(int resId)
        {
            return mAlertDialogWindow.FindViewById(resId);
        }

        public RelativeLayout GetButtonsLayoutRelative() => mRelativeButtonsLayout;

        /// <summary>
        /// The ListView must already have LayoutParameters. Each item is built from the adapter and
        /// measured without constraints, then the item heights and the dividers between items are
        /// summed. For example, three 48 px rows with a 2 px divider give 144 + 2 × 2 = 148 px.
        /// With no adapter, the height is left unchanged.
        /// </summary>
        public void SetListViewHeightBasedOnChildren(ListView listView)
        {
            var listAdapter = listView.Adapter;

            if (listAdapter == null)
            {
                return;
            }

            int totalHeight = 0;

            for (int i = 0; i < listAdapter.Count; i++)
            {
                var listItem = listAdapter.GetView(i, null, listView);
                listItem.Measure(0, 0);
                totalHeight += listItem.MeasuredHeight;
            }

            var parameters = listView.LayoutParameters;
            parameters.Height = totalHeight + (listView.DividerHeight * (listAdapter.Count - 1));
            listView.LayoutParameters = parameters;
        }

        public bool IsHtmlText(string text)
        {
            // Matches only these five lowercase opening tags, written exactly like this: "<b>" and
            // "<br>" match, but "<B>", "<br/>" and "<p>" do not.
            var regex = new Regex("<u>|<i>|<s>|<br>|<b>");
            return regex.IsMatch(text);
        }

        public void TogglePositiveButtonEnabled(bool enabled)
        {
            mPositiveButton.Enabled = enabled;

            if (enabled)
            {
                mPositiveButton.Alpha = 1;
            }
            else
            {
                // An alpha of 0.57 greys out a disabled button; enabling it restores full opacity.
                mPositiveButton.Alpha = 0.57f;
            }
        }

        public void ToggleNegativeButtonEnabled(bool enabled)
        {
            mNegativeButton.Enabled = enabled;

            if (enabled)
            {
                mNegativeButton.Alpha = 1;
            }
            else
            {
                mNegativeButton.Alpha = 0.57f;
            }
        }

        public void SetOnKeyListener(IDialogInterfaceOnKeyListener listener)
        {
            mAlertDialog.SetOnKeyListener(listener);
        }

        public TextView GetMessageView() => mMessageView;
    }
}
