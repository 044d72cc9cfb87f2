/*
 * Builds and shows a custom Material snackbar through a fluent builder, then clears the builder
 * settings so the instance can be reused. GarmeroSnackbar collects text, action and length, and
 * Show pushes them into a GarmeroSnackbarBase. That base is a transient bottom bar that inflates
 * its own layout and attaches to a coordinator or content frame found above the given view. While
 * the bar is shown, it hides the first visible floating button it finds. Static helpers pick the
 * root view from an activity, a fragment or the current activity, and can show a request's error
 * message, keeping long messages on screen until tapped.
 */
using System;
using Android.App;
using Android.Views;
using Android.Widget;
using AndroidX.Fragment.App;
using Garmero.Core;
using Garmero.Core.Managers;
using Garmero.Droid.Utils.Views;
using Garmero.Droid.Views.LayoutParams;
using Fragment = AndroidX.Fragment.App.Fragment;
using Snackbar = Google.Android.Material.Snackbar.Snackbar;

namespace Garmero.Droid.Components.SnackBar
{
    public class GarmeroSnackbar
    {
        private bool mShowActionButton;
        private string mTextButton;
        private string mBodyText;
        private GarmeroSnackbarLength mGarmeroSnackbarLength;
        /// <summary>
        /// Set only by WithLength(TimeSpan) and not cleared by SetDefaultValues, so a span once
        /// given also applies to later Show calls on the same instance.
        /// </summary>
        private TimeSpan? mLengthTimeSpan;

        private Action mOnClickAction;

        private readonly GarmeroSnackbarBase mGarmeroSnackbarBase;

        /// <summary>
        /// Any failure while building is reported through MobileAlertManager instead of being
        /// thrown.
        /// </summary>
        public GarmeroSnackbar(View view)
        {
            try
            {
                var viewGroup = view.Cast<ViewGroup>();

                mGarmeroSnackbarBase = new GarmeroSnackbarBase(
                    viewGroup, 
                    LayoutInflater
                        .From(viewGroup.Context)
                        .Inflate(Resource.Layout.default_snackbar, viewGroup, false)
                );

                SetDefaultValues();
            }
            catch (Exception exception)
            {
                MobileAlertManager.Alert(exception, $"GarmeroSnackBar Ctor - {MobileAlertManager.ValidateParameters(view)}");
            }
        }

        public GarmeroSnackbar WithLength(GarmeroSnackbarLength snackbarLength)
        {
            mGarmeroSnackbarLength = snackbarLength;
            
            return this;
        }

        /// <summary>
        /// A custom span runs as an indefinite bar that Show dismisses after the span. Without an
        /// action button, Show turns the length into LONG, but the dismiss is still scheduled.
        /// </summary>
        public GarmeroSnackbar WithLength(TimeSpan timeSpan)
        {
            mGarmeroSnackbarLength = GarmeroSnackbarLength.INDEFINITE;
            mLengthTimeSpan = timeSpan;

            return this;
        }

        public GarmeroSnackbar WithText(string text)
        {
            mBodyText = text;

            return this;
        }

        public GarmeroSnackbar WithText(int resId, params object[] args)
        {
            return WithText(AndroidString.Get(resId, args));
        }

        public GarmeroSnackbar WithActionText(string text)
        {
            mShowActionButton = true;
            mTextButton = text;

            return this;
        }

        public GarmeroSnackbar WithActionText(int resId)
        {
            return WithActionText(AndroidString.Get(resId));
        }

        /// <summary>
        /// The action is stored apart from the text. Show hands both to the base, whose handler
        /// dismisses the bar before running the action.
        /// </summary>
        public GarmeroSnackbar WithAction(string text, Action action)
        {
            WithActionText(text);
            mOnClickAction = action;

            return this;
        }

        public GarmeroSnackbar WithAction(int textResId, Action action)
        {
            WithActionText(textResId);
            mOnClickAction = action;

            return this;
        }

        public void Show(bool resetValuesAfter = true)
        {
            Keyboard.Hide();

            // An action requested without text falls back to the standard error button string.
            if (string.IsNullOrEmpty(mTextButton) && mShowActionButton)
            {
                mTextButton = AndroidString.Get(Resource.String.standard_error_button_text);
            }

            if (!mShowActionButton && mGarmeroSnackbarLength == GarmeroSnackbarLength.INDEFINITE)
            {
                //Caso não tenha um action button, não pode ser permanente
                mGarmeroSnackbarLength = GarmeroSnackbarLength.LONG;
            }

            // The duration is resolved after the length adjustment above, so the base gets LONG
            // rather than indefinite when there is no action.
            mGarmeroSnackbarBase.SetDuration(GetDuration());

            if (mShowActionButton)
            {
                mGarmeroSnackbarBase.SetAction(mTextButton, mOnClickAction);
            }

            mGarmeroSnackbarBase.SetBodyText(mBodyText);

            var snackbarView = mGarmeroSnackbarBase.View;

            snackbarView.SetBackgroundResource(Resource.Drawable.bg_toast);

            mGarmeroSnackbarBase.Show();

            // Margins are applied in a post, after the bar has been shown and laid out in its
            // parent.
            snackbarView.Post(() =>
            {
                ViewMarginUtils.SetMarginsInPx(snackbarView, 20, 0, 20, 32);
            });
            
            if (mLengthTimeSpan != null)
            {
                // Example: a span of 3.5 seconds becomes 3500 milliseconds, which is passed with
                // Dismiss to ActionUtils.Try.
                ActionUtils.Try(Dismiss, Convert.ToInt32(mLengthTimeSpan.Value.TotalMilliseconds));
            }
            
            // Resetting clears only this builder; text and action already given to the base stay
            // on it.
            if (resetValuesAfter)
            {
                SetDefaultValues();
            }
        }

        /// <summary>
        /// Unknown lengths fall through to indefinite.
        /// </summary>
        private int GetDuration()
        {
            switch (mGarmeroSnackbarLength)
            {
                case GarmeroSnackbarLength.SHORT:
                    return Snackbar.LengthShort;
                case GarmeroSnackbarLength.LONG:
                    return Snackbar.LengthLong;
                case GarmeroSnackbarLength.INDEFINITE:
                default:
                    return Snackbar.LengthIndefinite;
            }
        }

        private void SetDefaultValues()
        {
            mShowActionButton = false;
            mGarmeroSnackbarLength = GarmeroSnackbarLength.LONG;
            mBodyText = string.Empty;
            mTextButton = string.Empty;
            mOnClickAction = null;
        }

        public void Dismiss()
        {
            try
            {
                mGarmeroSnackbarBase.Dismiss();
            }
            catch
            {
                // ignored
            }
        }

        public static void Show(Activity activity, ApiGenericRequest apiGenericRequest)
        {
            // When ResponseRequest is true, nothing is shown.
            if (apiGenericRequest.ResponseRequest) return;

            ShowWithApiGenericRequest(Build(activity), apiGenericRequest);
        }

        public static void Show(Fragment fragment, ApiGenericRequest apiGenericRequest)
        {
            if (apiGenericRequest.ResponseRequest) return;

            ShowWithApiGenericRequest(Build(fragment), apiGenericRequest);
        }

        private static void ShowWithApiGenericRequest(GarmeroSnackbar garmeroSnackbar, ApiGenericRequest apiGenericRequest)
        {
            try
            {
                garmeroSnackbar.WithText(apiGenericRequest.ErrorMessage);
                // Example: a 100-character message is longer than 70, so it becomes indefinite
                // with an OK button and stays until tapped or dismissed. A 40-character message
                // shows for LONG.
                if (apiGenericRequest.ErrorMessage.Length > 70)
                {
                    garmeroSnackbar.WithLength(GarmeroSnackbarLength.INDEFINITE);
                    garmeroSnackbar.WithActionText(Resource.String.ok);
                }
                garmeroSnackbar.Show();
            }
            catch (Exception exception)
            {
                MobileAlertManager.Alert(exception, "GarmeroSnackBar.ShowWithApiGenericRequest()", MobileAlertManager.ValidateParameters(garmeroSnackbar, apiGenericRequest));
            }
        }

        public static GarmeroSnackbar Build(Activity activity)
        {
            // A BaseCompatActivity supplies its own root view; other activities use the window
            // content view.
            if (activity is BaseCompatActivity baseCompatActivity)
            {
                return new GarmeroSnackbar(baseCompatActivity.View);
            }
            
            return new GarmeroSnackbar(activity.FindViewById(Android.Resource.Id.Content));
        }

        public static GarmeroSnackbar Build(Fragment fragment)
        {
            if (fragment is BaseFragment baseFragment)
            {
                return new GarmeroSnackbar(baseFragment.View);
            }

            // Fragments that are not a BaseFragment fall back to their activity's view.
            return Build(fragment.Activity);
        }

        public static GarmeroSnackbar Build()
        {
            return new GarmeroSnackbar(BaseCompatActivity.CurrentActivity.View);
        }
    }

    /// <summary>
    /// Transient bottom bar with body text and a single action, shown either to the right of the
    /// text or below it.
    /// </summary>
    public class GarmeroSnackbarBase: Google.Android.Material.Snackbar.BaseTransientBottomBar
    {
        private readonly TextView mBodyText;
        private readonly TextView mRightAction;
        private readonly TextView mBottomAction;

        private bool mHasAction;
        private EventHandler mActionClickHandler;

        public GarmeroSnackbarBase(View parent, View content) : base
        (
            FindSuitableParent(parent),
            content,
            new GarmeroSnackbarContentViewCallback(content)
        )
        {
            mBodyText = content.FindViewById<TextView>(Resource.Id.snackbar_body_text);
            mRightAction = content.FindViewById<TextView>(Resource.Id.snackbar_right_text_button);
            mBottomAction = content.FindViewById<TextView>(Resource.Id.snackbar_bottom_text_button);
            
            // The floating button search walks the descendants of the given view, not the
            // container chosen by FindSuitableParent.
            FindFloatingButtonAndAddCallback(parent);
        }

        private void FindFloatingButtonAndAddCallback(View parent)
        {
            try
            {
                SearchForFloatingButton(parent.GetChildren());
            }
            catch (Exception exception)
            {
                MobileAlertManager.Alert(exception, "GarmeroSnackbarBase.FindFloatingButtonAndAddCallback");
            }
        }

        /// <summary>
        /// Searches depth-first and returns true at the first visible FloatingActionButton or
        /// FloatingActionMenu, so the callback is added only once. An exception inside a subtree is
        /// reported, and that subtree counts as not found.
        /// </summary>
        private bool SearchForFloatingButton(System.Collections.Generic.List<View> views)
        {
            try
            {
                //procura o botão na view
                foreach (var view in views)
                {
                    if (IsFloatingButton(view) && view.IsVisible())
                    {
                        AddCallback(new GarmeroSnackBarStateCallback(view));
                        return true;
                    }

                    if (view.HasChild() && SearchForFloatingButton(view.GetChildren()))
                    {
                        return true;
                    }
                }
            }
            catch (Exception exception)
            {
                MobileAlertManager.Alert(exception, "GarmeroSnackbarBase.SearchForFloatingButton");
            }
            
            return false;
        }

        private bool IsFloatingButton(View view)
        {
            return view is Google.Android.Material.FloatingActionButton.FloatingActionButton ||
                   view is Clans.Fab.FloatingActionMenu;
        }

        public void SetBodyText(string text)
        {
            mBodyText.Text = text;
        }

        public void SetAction(string text, Action onClick)
        {
            SetActionText(text);
            SetActionClick(onClick);
        }

        /// <summary>
        /// Each call replaces the previous handler, so only the latest action runs on a tap.
        /// </summary>
        private void SetActionClick(Action onClick)
        {
            if (mActionClickHandler != null)
            {
                mRightAction.Click -= mActionClickHandler;
                mBottomAction.Click -= mActionClickHandler;
            }
            // The handler dismisses the bar first, then runs the action; both text buttons share
            // this one handler.
            mActionClickHandler = (obj, args) =>
            {
                Dismiss();
                onClick?.Invoke();
            };
            mRightAction.Click += mActionClickHandler;
            mBottomAction.Click += mActionClickHandler;
        }

        public void SetActionText(string text)
        {
            // mHasAction is never set back to false, so once an action is given, this bar arranges
            // the action buttons on every Show.
            mHasAction = true;
            
            mRightAction.Text = text;
            mBottomAction.Text = text;
        }

        /// <summary>
        /// Walks up the parents, and the first CoordinatorLayout or the content FrameLayout is
        /// returned at once. Every other FrameLayout found replaces the fallback, so the outermost
        /// one is returned. If there is none, or the start view is null, the result is null.
        /// </summary>
        private static ViewGroup FindSuitableParent(View view)
        {
            ViewGroup fallback = null;
            do
            {
                if (view is AndroidX.CoordinatorLayout.Widget.CoordinatorLayout || view is AndroidX.CoordinatorLayout.Widget.CoordinatorLayout)
                {
                    return (ViewGroup) view;
                }

                if (view is FrameLayout)
                {
                    if (view.Id == Android.Resource.Id.Content)
                    {
                        return (ViewGroup) view;
                    }

                    // We've found a FrameLayout, but not the 'content' one. Use it as the fallback.
                    fallback = (ViewGroup) view;
                }

                if (view != null)
                {
                    var parent = view.Parent;
                    view = parent is View ? (View) parent : null;
                }
            } while (view != null);

            // If we reach here then we didn't find a CoL or a suitable content view so we'll fallback
            return fallback;
        }

        public override void Show()
        {
            // Posted so that LineCount reflects the laid-out text. A body on more than one line
            // moves the action below it, and a single line keeps it on the right. Without an
            // action, both buttons keep the visibility set in the layout.
            mBodyText.Post(() =>
            {
                if (!mHasAction) return;
                
                if (mBodyText.LineCount > 1)
                {
                    mRightAction.SetVisible(false);
                    mBottomAction.SetVisible();
                }
                else
                {
                    mRightAction.SetVisible();
                    mBottomAction.SetVisible(false);
                }
            });

            base.Show();
        }
    }

    public class GarmeroSnackbarContentViewCallback: Java.Lang.Object, Google.Android.Material.Snackbar.IContentViewCallback
    {
        private readonly View mContent;

        public GarmeroSnackbarContentViewCallback(View content)
        {
            mContent = content;
        }

        /// <summary>
        /// On entry the content starts and stays at full height; only the exit animation collapses
        /// it vertically to zero.
        /// </summary>
        public void AnimateContentIn(int delay, int duration)
        {
            mContent.ScaleY = 1f;

            AndroidX.Core.View.ViewCompat.Animate(mContent).ScaleY(1f)
                .SetDuration(duration)
                .SetStartDelay(delay);
        }

        public void AnimateContentOut(int delay, int duration)
        {
            mContent.ScaleY = 1f;

            AndroidX.Core.View.ViewCompat.Animate(mContent).ScaleY(0f)
                .SetDuration(duration)
                .SetStartDelay(delay);
        }
    }
    
    public class GarmeroSnackBarStateCallback : Google.Android.Material.Snackbar.BaseTransientBottomBar.BaseCallback
    {
        private readonly View mFloatingButton;

        public GarmeroSnackBarStateCallback(View floatingButton)
        {
            this.mFloatingButton = floatingButton;
        }

        /// <summary>
        /// Restores the floating button after any dismissal and hides it while the bar is shown. A
        /// FloatingActionButton uses its own show and hide calls, while a FloatingActionMenu only
        /// toggles its visibility.
        /// </summary>
        public override void OnDismissed(Java.Lang.Object transientBottomBar, int @event)
        {
            base.OnDismissed(transientBottomBar, @event);
            ChangeVisible(true);
        }

        public override void OnShown(Java.Lang.Object transientBottomBar)
        {
            base.OnShown(transientBottomBar);
            ChangeVisible(false);
        }

        private void ChangeVisible(bool visible)
        {
            if (mFloatingButton is Google.Android.Material.FloatingActionButton.FloatingActionButton floatingActionButton)
            {
                if (visible) floatingActionButton.Show();
                else floatingActionButton.Hide();
            }
            if(mFloatingButton is Clans.Fab.FloatingActionMenu floatingActionMenu)
            {
                floatingActionMenu.SetVisible(visible);
            }
        }
    }
}
