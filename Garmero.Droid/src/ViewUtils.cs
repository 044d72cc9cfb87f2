/*
 * Extension helpers for Android views, plus the SettingsParameters key constants. They walk and
 * measure direct children, switch enabled state together with alpha (0.24 or 0.54 when disabled),
 * reshape backgrounds as GradientDrawables with dp values converted through PixelConvert.DpToPx,
 * and run work later through ActionUtils or the main Looper. BuildInBackground and
 * AddViewFromBackground work as a pair: the first parks a view invisibly in the navigation
 * activity's root background so it can be laid out, the second moves it into its real parent.
 * Features missing before Lollipop, M or N are skipped or replaced by older calls.
 */
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Text;
using Android.Util;
using AndroidX.CardView.Widget;
using AndroidX.CoordinatorLayout.Widget;
using Garmero.Core;
using Garmero.Core.Managers;
using Garmero.Droid.Utils.Views;
using Garmero.Droid.Views.LayoutParams;
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Widget;
using Android.Views;
using Google.Android.Material.Card;
using Java.Lang.Reflect;
using Object = Java.Lang.Object;

namespace Garmero.Droid
{
    public static class ViewUtils
    {
        /// <summary>
        /// Position of the view among its parent's children; the parent must be a ViewGroup, and a
        /// view with no parent throws because the cast yields null before IndexOfChild is called.
        /// </summary>
        public static int GetIndex(this View view)
        {
            return ((ViewGroup)view.Parent).IndexOfChild(view);
        }

        /// <summary>
        /// Passing -1 means no limit, so all direct children are summed.
        /// </summary>
        public static int GetHeightByChildren(this View view)
        {
            return GetHeightByChildren(view, -1);
        }

        /// <summary>
        /// Adds up the laid-out Height of direct children in order, stopping after the child at
        /// index childCount - 1; e.g. childCount 2 sums children 0 and 1. A childCount of 0, or one
        /// larger than the number of children, never matches that index and sums them all. Children
        /// not yet laid out add 0.
        /// </summary>
        public static int GetHeightByChildren(this View view, int childCount)
        {
            int height = 0;
            foreach (var child in GetChildren(view))
            {
                height += child.Height;
                if (childCount != -1 && child.GetIndex() == childCount - 1)
                {
                    break;
                }
            }

            return height;
        }

        public static int GetWidthByChildren(this View view)
        {
            return GetWidthByChildren(view, -1);
        }

        /// <summary>
        /// Same walk as GetHeightByChildren but summing Width, with the same meaning for childCount
        /// and -1.
        /// </summary>
        public static int GetWidthByChildren(this View view, int childCount)
        {
            int width = 0;
            foreach (var child in GetChildren(view))
            {
                width += child.Width;
                if (childCount != -1 && child.GetIndex() == childCount - 1)
                {
                    break;
                }
            }

            return width;
        }

        /// <summary>
        /// When the view sits inside a TextInputLayout as its grandparent, that layout is enabled
        /// or disabled instead, and the direct parent is left unchanged.
        /// </summary>
        public static void SetParentEnabled(this View view, bool enabled)
        {
            if (view.Parent.Parent is Google.Android.Material.TextField.TextInputLayout layout)
            {
                layout.Enabled = enabled;
                return;
            }

            ((View)view.Parent).Enabled = enabled;
        }

        /// <summary>
        /// Sets only this view's Enabled flag and alpha, 1 when enabled and 0.24 when disabled;
        /// children keep their own state.
        /// </summary>
        public static void ToggleEnabled(this View view, bool enabled)
        {
            view.Enabled = enabled;
            view.Alpha = (enabled) ? 1.0f : 0.24f;
        }

        /// <summary>
        /// The group gets both the flag and the dimmed alpha; its descendants get only the flag,
        /// though they look dimmed because a parent's alpha applies to everything it draws.
        /// </summary>
        public static void ToggleViewAndChildrenEnabled(this ViewGroup view, bool enabled)
        {
            view.ToggleEnabled(enabled);
            view.SetChildrenEnabled(enabled);
        }

        /// <summary>
        /// Recurses depth-first into every nested ViewGroup; the view itself is not changed, and
        /// alpha is never touched.
        /// </summary>
        public static void SetChildrenEnabled(this ViewGroup view, bool enabled)
        {
            for (int i = 0; i < view.ChildCount; i++)
            {
                var child = view.GetChildAt(i);
                child.Enabled = enabled;
                if (child is ViewGroup childGroup)
                {
                    childGroup.SetChildrenEnabled(enabled);
                }
            }
        }

        /// <summary>
        /// Both this and GetFirstChild return null for an empty group instead of throwing.
        /// </summary>
        public static View GetLastChild(this LinearLayout linearLayout)
        {
            return linearLayout.ChildCount > 0 ? linearLayout.GetChildAt(linearLayout.ChildCount - 1) : null;
        }

        public static View GetFirstChild(this ViewGroup linearLayout)
        {
            return linearLayout.ChildCount > 0 ? linearLayout.GetChildAt(0) : null;
        }

        public static bool HasChild(this View view)
        {
            if (view is ViewGroup group && group.ChildCount > 0)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Compares by reference against direct children only, not deeper descendants.
        /// </summary>
        public static bool HasChild(this View view, View child)
        {
            if (view is ViewGroup group)
            {
                for (int i = 0; i < group.ChildCount; i++)
                {
                    if (group.GetChildAt(i) == child) return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Builds a new list on each call, so adding or removing children later does not change it;
        /// a view that is not a group gives an empty list, never null.
        /// </summary>
        public static List<View> GetChildren(this View view)
        {
            if (view is ViewGroup group)
            {
                List<View> children = new List<View>();
                for (int i = 0; i < group.ChildCount; i++)
                {
                    children.Add(group.GetChildAt(i));
                }

                return children;
            }

            return new List<View>();
        }

        /// <summary>
        /// Does nothing when the view has no parent; a parent that is not a ViewGroup makes
        /// GetParentView's cast throw.
        /// </summary>
        public static void ResetParentAlpha(this View view)
        {
            var parent = view.GetParentView();
            if (parent == null) return;
            parent.ResetAlpha();
        }

        public static void SetParentAlpha(this View view, float alpha)
        {
            var parent = view.GetParentView();
            if (parent == null) return;
            parent.SetAlpha(alpha);
        }

        public static void ResetAlpha(this View view)
        {
            view.SetAlpha(1f);
        }

        /// <summary>
        /// 0.54 is a lighter dim than the 0.24 used by ToggleEnabled; only alpha changes, Enabled
        /// stays as it is.
        /// </summary>
        public static void SetDisableAlpha(this View view)
        {
            view.SetAlpha(0.54f);
        }

        public static void SetAlpha(this View view, float alpha)
        {
            view.Alpha = alpha;
        }

        /// <summary>
        /// An empty GradientDrawable is created when there is no background; any other non-gradient
        /// background, a ColorDrawable included, makes DrawableUtils.SetStroke's cast throw, unlike
        /// the Color overload below.
        /// </summary>
        public static void SetStroke(this View viewGroup, int dip, string colorName)
        {
            if (viewGroup.Background == null) viewGroup.Background = new GradientDrawable();
            DrawableUtils.SetStroke(viewGroup.Background, dip, colorName);
        }

        /// <summary>
        /// A ColorDrawable background is replaced by a GradientDrawable filled with the same
        /// colour, so the stroke is added without losing the fill; a null background gives an empty
        /// GradientDrawable, and any other type throws on the cast.
        /// </summary>
        public static void SetStroke(this View viewGroup, int dip, Color colorName)
        {
            GradientDrawable drawable;
            if (viewGroup.Background is ColorDrawable colorDrawable)
            {
                var color = colorDrawable.Color;
                drawable = new GradientDrawable();
                drawable.SetColor(color);
            }
            else
            {
                drawable = (GradientDrawable) viewGroup.Background ?? new GradientDrawable();
            }

            drawable.Mutate();
            drawable.SetStroke(PixelConvert.DpToPx(dip), colorName);

            // Reassigning matters for the ColorDrawable and null cases, where drawable is a new
            // object not yet attached to the view.
            viewGroup.Background = drawable;
        }

        /// <summary>
        /// Needs a GradientDrawable or null background; a null one is replaced by a new gradient
        /// before the shape is set.
        /// </summary>
        public static void SetShape(this View viewGroup, ShapeType shape)
        {
            var drawable = (GradientDrawable) viewGroup.Background ?? new GradientDrawable();
            drawable.Mutate();
            drawable.SetShape(shape);

            viewGroup.Background = drawable;
        }

        public static void SetRadius(this View view, int radius)
        {
            SetRadius(view, radius, radius, radius, radius);
        }

        /// <summary>
        /// Radii are given in dp and converted to pixels; zero or negative values skip conversion
        /// and pass through unchanged. SetRadius(view, 8, 8, 0, 0) rounds only the top corners.
        /// </summary>
        public static void SetRadius(this View view, int topLeftRadius, int topRightRadius, int bottomRightRadius, int bottomLeftRadius)
        {
            GradientDrawable drawable = null;

            // A ColorDrawable background is checked first, even on a CardView, and becomes a
            // GradientDrawable with the same colour. A CardView with another background gets a new
            // GradientDrawable filled with its card colour, but only from Lollipop on; earlier it
            // has no fill.
            if (view.Background is ColorDrawable colorDrawable)
            {
                var color = colorDrawable.Color;
                drawable = new GradientDrawable();
                drawable.SetColor(color);
            }
            else if (view is CardView cardView)
            {
                drawable = new GradientDrawable();

                if (Build.VERSION.SdkInt >= BuildVersionCodes.Lollipop)
                {
                    drawable.SetColor(cardView.CardBackgroundColor);
                }
            }
            else
            {
                drawable = (GradientDrawable)view.Background ?? new GradientDrawable();
            }

            if (topLeftRadius > 0) topLeftRadius = PixelConvert.DpToPx(topLeftRadius);
            if (topRightRadius > 0) topRightRadius = PixelConvert.DpToPx(topRightRadius);
            if (bottomRightRadius > 0) bottomRightRadius = PixelConvert.DpToPx(bottomRightRadius);
            if (bottomLeftRadius > 0) bottomLeftRadius = PixelConvert.DpToPx(bottomLeftRadius);

            // GradientDrawable takes an x and a y radius for each corner in the order top-left,
            // top-right, bottom-right, bottom-left, hence each value appears twice.
            drawable.SetCornerRadii(new float[] { topLeftRadius, topLeftRadius, topRightRadius, topRightRadius, bottomRightRadius, bottomRightRadius, bottomLeftRadius, bottomLeftRadius });
            view.Background = drawable;
        }

        /// <summary>
        /// Uses Java reflection to replace NumberPicker's private mSelectionDivider field with a
        /// ColorDrawable of the named colour. Only fields declared on the picker's runtime class
        /// are searched, so on a subclass nothing is found; failures while setting the field are
        /// ignored, and the loop stops at the first match.
        /// </summary>
        public static void SetDividerColor(this NumberPicker picker, string colorName)
        {
            var fields = picker.Class.GetDeclaredFields();
            foreach (var pf in fields)
            {
                if (pf.Name != "mSelectionDivider") continue;
                pf.Accessible = true;
                try
                {
                    var colorDrawable = new ColorDrawable(ColorUtils.GetColor(colorName));
                    pf.Set(picker, colorDrawable);
                }
                catch
                {
                    // ignored
                }

                break;
            }
        }

        /// <summary>
        /// Only direct children that are TextViews, subclasses such as Button and EditText
        /// included, get the colour; nested groups are not searched.
        /// </summary>
        public static void SetChildTextColor(this ViewGroup view, Color color)
        {
            for (int i = 0; i < view.ChildCount; i++)
            {
                var child = view.GetChildAt(i);
                if (child is TextView textView)
                {
                    textView.SetTextColor(color);
                }
            }
        }

        /// <summary>
        /// Falls back to 1 when the view has no parent.
        /// </summary>
        public static float GetParentAlpha(this View view)
        {
            return view.GetParentView()?.Alpha ?? 1f;
        }

        public static ViewGroup GetParentView(this View view)
        {
            return (ViewGroup)view.Parent;
        }

        public static void EnableAfter(this View view, int millis)
        {
            ActionUtils.RunAfter(() => { view.Enabled = true; }, millis);
        }

        /// <summary>
        /// Convert.ToInt32 rounds TotalMilliseconds to the nearest integer with halves to even (1.5
        /// becomes 2, 2.5 becomes 2) and throws OverflowException for periods beyond the int range
        /// of milliseconds, about 24.8 days.
        /// </summary>
        public static void EnableAfter(this View view, TimeSpan period)
        {
            ActionUtils.RunAfter(() => { view.Enabled = true; }, Convert.ToInt32(period.TotalMilliseconds));
        }

        /// <summary>
        /// Schedules enabling of the parent, not of the view itself.
        /// </summary>
        public static void SetParentEnableAfter(this View view, int millis)
        {
            var parent = view.GetParentView();
            parent.EnableAfter(millis);
        }

        /// <summary>
        /// Clickable is set later through ActionUtils.RunAfter, and any exception thrown by then is
        /// swallowed; Enabled and alpha are not changed.
        /// </summary>
        public static void EnableClickableAfter(this View button, int millis)
        {
            ActionUtils.RunAfter(() =>
            {
                try
                {
                    button.Clickable = true;
                }
                catch
                {
                    // ignored
                }
            }, millis);
        }

        /// <summary>
        /// Climbs ancestors recursively until one is a ScrollView or a subclass of it; reaching a
        /// view with no parent gives null, as does any exception, such as a top parent that is not
        /// a ViewGroup.
        /// </summary>
        public static ScrollView GetScrollView(this View view)
        {
            try
            {
                var parent = view.GetParentView();
                return parent is ScrollView ? (ScrollView)view.GetParentView() : parent?.GetScrollView();
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Keeps only direct children assignable to T, in child order.
        /// </summary>
        public static List<T> ToList<T>(this LinearLayout view)
        {
            var list = new List<T>();
            for (int i = 0; i < view.ChildCount; i++)
            {
                var content = view.GetChildAt(i);
                if (content is T value)
                {
                    list.Add(value);
                }
            }

            return list;
        }

        public static void BuildInBackground(this View view)
        {
            view.BuildInBackground(null);
        }

        /// <summary>
        /// Moves the view out of its current parent, hides it and adds it to the navigation
        /// activity's root background so it can be measured and laid out off screen. Detaching
        /// first matters because AddView throws when the child already has a parent. onPostAction
        /// receives the former parent, or null when there was none, once the view's posted message
        /// runs. When NavigationActivityInstance is null nothing happens and onPostAction is never
        /// called; exceptions are reported through MobileAlertManager.
        /// </summary>
        public static void BuildInBackground(this View view, Action<ViewGroup> onPostAction)
        {
            try
            {
                if (GarmeroAndroid.NavigationActivityInstance != null)
                {
                    ViewGroup parent = null;
                    if (view.Parent != null)
                    {
                        parent = (ViewGroup)view.Parent;
                        view.DetachFromParent();
                    }

                    view.SetInvisible(true);
                    ((ViewGroup)GarmeroAndroid.NavigationActivityInstance.GetRootBackground()).AddView(view);

                    if (onPostAction != null)
                    {
                        view.Post(() => { onPostAction?.Invoke(parent); });
                    }
                }
            }
            catch (Exception exception)
            {
                MobileAlertManager.Alert(exception, "ViewUtils.BuildInBackground()");
            }
        }

        /// <summary>
        /// Counterpart of BuildInBackground: detaches the view from the staging root, makes it
        /// visible again and adds it at the end of this group; the overload below inserts at index
        /// instead.
        /// </summary>
        public static void AddViewFromBackground(this ViewGroup viewGroup, View view)
        {
            view.DetachFromParent();
            view.SetVisible(true);
            viewGroup.AddView(view);
        }

        public static void AddViewFromBackground(this ViewGroup viewGroup, View view, int index)
        {
            view.DetachFromParent();
            view.SetVisible(true);
            viewGroup.AddView(view, index);
        }

        /// <summary>
        /// For a view without a parent GetParentView returns null, so the RemoveView call throws a
        /// NullReferenceException that the catch absorbs, leaving the view as it is.
        /// </summary>
        public static void DetachFromParent(this View view)
        {
            try
            {
                view.GetParentView().RemoveView(view);
            }
            catch
            {
                // ignored
            }
        }

        /// <summary>
        /// Always posts to the main thread's queue, even when already on it, so the action runs
        /// later and never inline.
        /// </summary>
        public static void RunOnUiThread(Action runnable)
        {
            new Handler(Looper.MainLooper).Post(runnable);
        }

        /// <summary>
        /// One-shot: the handler removes itself after the first LayoutChange, so later layouts do
        /// not run the action again; the action runs through ActionUtils.Run.
        /// </summary>
        public static void RunAfterLayoutChanged(this View view, System.Action action)
        {
            view.LayoutChange += OnLayoutChange;

            void OnLayoutChange(object s, View.LayoutChangeEventArgs e)
            {
                 ActionUtils.Run(action);
                 view.LayoutChange -= OnLayoutChange;
            }
        }

        public static void SetDisabledWithAlpha(this View view)
        {
            view.Enabled = false;
            view.SetAlpha(0.54f);
        }

        public static void SetEnabledWithAlpha(this View view) {
            view.Enabled = true;
            view.SetAlpha(1f);
        }

        /// <summary>
        /// Picks between the two methods above, so disabled means Enabled false with alpha 0.54.
        /// </summary>
        public static void SetEnabled(this View view, bool enabled) {
            if (enabled) view.SetEnabledWithAlpha();
            else view.SetDisabledWithAlpha();
        }

        /// <summary>
        /// SetImageState with merge false replaces the image's extra state, so the pressed look
        /// shows without a real touch; SetNormalState passes an empty array to clear it.
        /// </summary>
        public static void SetPressedState(this ImageButton imageButton)
        {
            int[] statePressed = { Android.Resource.Attribute.StatePressed };
            imageButton.SetImageState(statePressed, false);
        }

        public static void SetNormalState(this ImageButton imageButton)
        {
            int[] stateNormal = { };
            imageButton.SetImageState(stateNormal, false);
        }

        /// <summary>
        /// Changes Clickable, not Enabled, with the same 0.24 dim as ToggleEnabled.
        /// </summary>
        public static void SetClickableEnabledWithAlpha(this View view, bool enabled)
        {
            view.Clickable = enabled;
            view.Alpha = enabled ? 1f : 0.24f;
        }

        /// <summary>
        /// Elevation is given in dp, and zero or negative becomes 0; before Lollipop the call does
        /// nothing, and GetElevation likewise reports 0 there.
        /// </summary>
        public static void SetElevation(this View view, int elevation)
        {
            if (!AndroidVersionUtils.IsAtLeast(BuildVersionCodes.Lollipop)) return;
            view.Elevation = (float) (elevation > 0 ? PixelConvert.DpToPx(elevation) : 0);
        }

        public static float GetElevation(this View view)
        {
            if (!AndroidVersionUtils.IsAtLeast(BuildVersionCodes.Lollipop)) return 0;
            return view.Elevation;
        }

        public static void AddLineDivisor(this LinearLayout linearLayout, int heightInDp = 1)
        {
            AddLineDivisor(linearLayout, ColorUtils.BLACK_12, heightInDp);
        }

        /// <summary>
        /// Appends a full-width view heightInDp tall, filled with the colour, at the end of the
        /// layout; the default-colour overload uses ColorUtils.BLACK_12.
        /// </summary>
        public static void AddLineDivisor(this LinearLayout linearLayout, Color color, int heightInDp = 1)
        {
            View view = new View(GarmeroAndroid.Context);
            view.LayoutParameters = new ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent, PixelConvert.DpToPx(heightInDp));
            view.SetBackgroundColor(color);

            linearLayout.AddView(view);
        }

        /// <summary>
        /// Searches direct children only; returns null when none matches and throws
        /// InvalidOperationException when more than one child has that id, because SingleOrDefault
        /// is used.
        /// </summary>
        public static View GetChildById(this ViewGroup viewGroup, int childId)
        {
            return viewGroup.GetChildren().SingleOrDefault(child => child.Id == childId);
        }

        /// <summary>
        /// The scroll view is looked up before focus is cleared. After 200 ms the view asks for
        /// focus and the scroll view moves 24 dp above its ScrollY at that moment, read after
        /// RequestFocus may already have scrolled it.
        /// </summary>
        public static void ForceFocusOnScrollView(this View view)
        {
            var scrollView = view.GetScrollView();
            view.ClearFocus();

            ActionUtils.RunAfter(() =>
            {
                view.RequestFocus();
                scrollView?.ScrollTo(0, scrollView.ScrollY - PixelConvert.DpToPx(24f));
            }, 200);
        }

        /// <summary>
        /// Resolves selectableItemBackground from the current activity's theme; from M on it goes
        /// into Foreground and the background stays, while earlier versions replace the background.
        /// </summary>
        public static void SetClickableEffect(this View view)
        {
            var styledAttributes = GarmeroAndroid.CurrentActivity.ObtainStyledAttributes(new []{ Android.Resource.Attribute.SelectableItemBackground});

            if (AndroidVersionUtils.IsAtLeast(BuildVersionCodes.M))
            {
                view.Foreground = styledAttributes.GetDrawable(0);
            }
            else
            {
                view.Background = styledAttributes.GetDrawable(0);
            }
        }

        /// <summary>
        /// Acts only before Lollipop: turns on corner-overlap prevention and compat padding and
        /// sets margins of -2 px on every side.
        /// </summary>
        public static void FixExtraSpaceIfNecessary(this CardView cardView)
        {
            if (AndroidVersionUtils.IsAtLeast(BuildVersionCodes.Lollipop)) return;

            cardView.PreventCornerOverlap = true;
            cardView.UseCompatPadding = true;

            cardView.SetMarginsInPx(-2, -2, -2, -2);
        }

        public static void SetBitmapBackground(this View view, Bitmap bitmap)
        {
            view.Background = new BitmapDrawable(view.Resources, bitmap);
        }

        /// <summary>
        /// A null action removes any listener; otherwise the action is wrapped in
        /// SafeOnClickListener.
        /// </summary>
        public static void SetOnClickListener(this View view, System.Action action)
        {
            if (Core.ObjectUtils.IsNull(action))
            {
                view.SetOnClickListener(null);
                return;
            }

            view.SetOnClickListener(new SafeOnClickListener(action));
        }

        /// <summary>
        /// From Lollipop on, tint lists colour both the indeterminate and the progress drawable.
        /// Earlier, a SrcIn colour filter goes on the whole indeterminate drawable and SrcAtop only
        /// on the progress layer, a step skipped when the progress drawable or that layer is
        /// missing.
        /// </summary>
        public static void SetLoadingColor(this ProgressBar progressBar, Color color)
        {
            if (AndroidVersionUtils.IsAtLeast(BuildVersionCodes.Lollipop))
            {
                progressBar.IndeterminateTintList = Android.Content.Res.ColorStateList.ValueOf(color);
                progressBar.ProgressTintList = Android.Content.Res.ColorStateList.ValueOf(color);
                return;
            }

            progressBar.IndeterminateDrawable.SetColorFilter(color, PorterDuff.Mode.SrcIn);
            var progressDrawable = progressBar.ProgressDrawable?.Cast<LayerDrawable>();
            progressDrawable?.FindDrawableByLayerId(Android.Resource.Id.Progress)?.SetColorFilter(color, PorterDuff.Mode.SrcAtop);
        }

        /// <summary>
        /// The float is truncated toward zero, so 42.9 becomes 42; animation is requested only from
        /// N on, where the two-argument SetProgress exists.
        /// </summary>
        public static void SetProgress(this ProgressBar progressBar, float progress, bool animated)
        {
            if (AndroidVersionUtils.IsAtLeast(BuildVersionCodes.N))
            {
                progressBar.SetProgress((int) progress, animated);
                return;
            }

            progressBar.Progress = (int) progress;
        }

        public static T GetActivity<T>(this View view)
        {
            return view.Context.Cast<T>();
        }
    }

    /// <summary>
    /// In each OS we just need to use one constant, we can't set by language or country.
    /// </summary>
    public static class SettingsParameters
    {
        /// <summary>
        /// Flag to verify if the customer gave a rate about the app
        /// </summary>
        public static string UserRated => "_UserRated";

        /// <summary>
        /// Count to see when the user should be asked to rate the app
        /// </summary>
        public static string UserStartedReviewCount => "_UserStartedReviewCount";

        /// <summary>
        /// If null, and the user is logged, we'll get from the server
        /// </summary>
        public static string CustomerId => "_CustomerId";

        /// <summary>
        /// If null, and the user is logged, we'll get from the server and if null
        /// redirect to login. So we don't have to save the cookies, on app start we'll try to validade it.
        /// </summary>
        public static string CustomerEmail => "_CustomerEmail";

        /// <summary>
        /// The customerKey, can't save in disk because android can be easily hacked, if we saveit
        /// customer can change again and again. 
        /// </summary>
        public static string CustomerKey => "_CustomerKey";

        /// <summary>
        /// The current config to this user, if null go to the server to get it again
        /// </summary>
        public static string UserConfig => "_UserConfig";

        public static string Modules => "_Modules";

        /// <summary>
        /// Custom abTest control.
        /// </summary>
        public static string AbTests => "_AbTests";

        /// <summary>
        /// If the user is logged in, we need to know if it's the first app use to request to enable it's account
        /// </summary>
        public static string UserFirstUse => "_IsFirstUse";

        /// <summary>
        /// Show the account request enabling when the user is on home page
        /// </summary>
        public static string ShowActivationRequestMessage => "_ShowActivationRequestMessage";

        /// <summary>
        /// Show account auto activation process message when the user is on home page
        /// </summary>
        public static string ShowAccountAutoActivationMessage => "_ShowAccountAutoActivationMessage";

        /// <summary>
        /// The chosen document type of account auto activation process
        /// </summary>
        public static string ChosenAccountAutoActivationType => "_ChosenAccountAutoActivationType";

        /// <summary>
        /// Only should show when the user is on home page
        /// </summary>
        public static string ShowCriticalActionHelper => "_ShowCriticalActionHelper";

        /// <summary>
        /// Used to store Firebase token
        /// </summary>
        public static string FirebaseToken => "_FirebaseToken";

        public static string DistinctId => "_DistinctId";

        /// <summary>
        /// Only should show when the user is on home page
        /// </summary>
        public static string CanShowAccountActivationRequest => "_CanShowAccountActivationRequest";

        /// <summary>
        /// Unlike the other keys this one ends with an underscore; the interpolated string has no
        /// placeholders, so the value is fixed.
        /// </summary>
        public static string CanAskAgainPermission => $"_CanAskAgainPermission_";

        public static string BankList => "_BankList";

        public static string AutoLogin => "_AutoLogin";

        public static string LastLogin => "_LastLogin";

        public static string PendingAlert => "_PendingAlert";

        public static string InterestConfig => "_InterestConfig";

        /// <summary>
        /// Guarantees that we will only save the IMEI once per installation. Note that on Android10 the IMEI might not be the
        /// same each time the user opens the app, so this flag makes sure we don't have the same IMEI logged for the same
        /// user multiple times. 
        /// </summary>
        public static string ImeiSaved => "_ImeiSaved";

        /// <summary>
        /// Used to create customer if the facebook has a new account.
        /// </summary>
        public static string FacebookRegister => "_FacebookRegister";

        /// <summary>
        /// Used to create customer with google a new account.
        /// </summary>
        public static string GoogleRegister => "_GoogleRegister";

        public static string Customer => "_Customer";
    }
}
