// Stands in for Google.Android.Material (Snackbar, Tabs, TextField, FloatingActionButton,
// Navigation, BottomNavigation, Button, Card, BottomSheet, AppBar): plain views that keep their
// state; snackbars show above their own activity's screen.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Host;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace Google.Android.Material.Snackbar
{
    public interface IContentViewCallback : IJavaObject
    {
        void AnimateContentIn(int delay, int duration);

        void AnimateContentOut(int delay, int duration);
    }

    /// <summary>
    /// A bar shown in its activity's window. Timed bars (not LengthIndefinite) are dismissed with the
    /// timeout event when their time is up, on the main loop's clock, from when the user has seen them.
    /// </summary>
    public class BaseTransientBottomBar : Java.Lang.Object, Device.IOverlay
    {
        public const int LengthIndefinite = -2;
        public const int LengthShort = -1;
        public const int LengthLong = 0;

        private readonly List<BaseCallback> callbacks = new List<BaseCallback>();
        private readonly IContentViewCallback contentViewCallback;

        protected BaseTransientBottomBar(ViewGroup parent, View content, IContentViewCallback contentViewCallback)
        {
            Parent = parent;
            this.contentViewCallback = contentViewCallback;
            var frame = new FrameLayout(parent?.Context ?? content.Context);
            if (content.Parent is ViewGroup old)
            {
                old.RemoveView(content);
            }
            frame.AddView(content);
            View = frame;
        }

        protected BaseTransientBottomBar(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }

        public ViewGroup Parent { get; }

        public View View { get; }

        public Context Context => View?.Context;

        public int Duration { get; private set; } = LengthShort;

        public bool IsShown => Device.IsOverlayShown(this);

        /// <summary>
        /// No queue is kept here, so this is the same as IsShown; in Material, snackbars wait in a
        /// shared manager queue, so a bar can be queued without being shown.
        /// </summary>
        public bool IsShownOrQueued => IsShown;

        View Device.IOverlay.OverlayView => View;

        TimeSpan? Device.IOverlay.Length => Duration == LengthIndefinite ? (TimeSpan?)null
            : TimeSpan.FromMilliseconds(Duration == LengthShort ? 1500 : Duration == LengthLong ? 2750 : Duration);

        void Device.IOverlay.Expire()
        {
            DismissWith(BaseCallback.DismissEventTimeout);
        }

        string Device.IOverlay.Describe()
        {
            var text = new System.Text.StringBuilder("snackbar:");
            foreach (var view in View.Descendants().OfType<TextView>().Where(t => t.Visibility == ViewStates.Visible && !string.IsNullOrEmpty(t.Text)))
            {
                var name = view.Id == global::Android.Views.View.NoId ? null : Device.NameOf(view.Id);
                text.Append(' ').Append(name == null ? string.Empty : name + "=").Append('"').Append(view.Text).Append('"');
            }
            return text.ToString();
        }

        public BaseTransientBottomBar SetDuration(int duration)
        {
            Duration = duration;
            return this;
        }

        public BaseTransientBottomBar AddCallback(BaseCallback callback)
        {
            callbacks.Add(callback);
            return this;
        }

        public BaseTransientBottomBar RemoveCallback(BaseCallback callback)
        {
            callbacks.Remove(callback);
            return this;
        }

        public virtual void Show()
        {
            if (IsShown)
            {
                return;
            }
            Device.ShowOverlay(this);
            // The content callback gets zero delay and zero duration, and OnShown runs right after
            // it in the same call; Material passes real animation times and calls OnShown only
            // after the show animation ends.
            contentViewCallback?.AnimateContentIn(0, 0);
            foreach (var callback in callbacks.ToList())
            {
                callback.OnShown(this);
            }
        }

        public virtual void Dismiss()
        {
            DismissWith(BaseCallback.DismissEventManual);
        }

        internal void DismissWith(int @event)
        {
            if (!IsShown)
            {
                return;
            }
            contentViewCallback?.AnimateContentOut(0, 0);
            Device.HideOverlay(this);
            foreach (var callback in callbacks.ToList())
            {
                callback.OnDismissed(this, @event);
            }
        }

        public abstract class BaseCallback : Java.Lang.Object
        {
            public const int DismissEventSwipe = 0;
            public const int DismissEventAction = 1;
            public const int DismissEventTimeout = 2;
            public const int DismissEventManual = 3;
            public const int DismissEventConsecutive = 4;

            protected BaseCallback()
            {
            }

            public virtual void OnDismissed(Java.Lang.Object transientBottomBar, int @event)
            {
            }

            public virtual void OnShown(Java.Lang.Object transientBottomBar)
            {
            }
        }
    }

    /// <summary>A message with an optional action; its action button has the host pseudo-id "snackbar_action".</summary>
    public class Snackbar : BaseTransientBottomBar
    {
        private readonly TextView text;
        private readonly global::Android.Widget.Button action;

        private Snackbar(ViewGroup parent, View content, TextView text, global::Android.Widget.Button action)
            : base(parent, content, null)
        {
            this.text = text;
            this.action = action;
        }

        public static Snackbar Make(View view, string text, int duration)
        {
            var context = view.Context;
            var content = new LinearLayout(context);
            var message = new TextView(context) { Text = text };
            var button = new global::Android.Widget.Button(context) { Id = Device.SnackbarActionId, Visibility = ViewStates.Gone };
            content.AddView(message);
            content.AddView(button);
            // The bar is attached to the root view whatever that is; Material's Make walks up from
            // the view to a CoordinatorLayout or the content frame, and throws if it finds
            // neither.
            var bar = new Snackbar(view.RootView as ViewGroup, content, message, button);
            bar.SetDuration(duration);
            return bar;
        }

        public static Snackbar Make(View view, Java.Lang.ICharSequence text, int duration)
        {
            return Make(view, text?.ToString(), duration);
        }

        public static Snackbar Make(View view, int resId, int duration)
        {
            return Make(view, view.Context.GetString(resId), duration);
        }

        public string Text => text.Text;

        public Snackbar SetText(string value)
        {
            text.Text = value;
            return this;
        }

        public Snackbar SetText(int resId)
        {
            text.Text = Context.GetString(resId);
            return this;
        }

        public Snackbar SetAction(string label, Action<View> listener)
        {
            action.Text = label;
            action.Visibility = string.IsNullOrEmpty(label) || listener == null ? ViewStates.Gone : ViewStates.Visible;
            // Each call adds one more click handler and never removes the old ones, even when the
            // action is hidden; Material's setAction replaces the button's click listener, and
            // clears it when the label is empty or the listener is null.
            action.Click += (s, e) =>
            {
                listener?.Invoke(action);
                DismissWith(BaseCallback.DismissEventAction);
            };
            return this;
        }

        public Snackbar SetAction(int resId, Action<View> listener)
        {
            return SetAction(Context.GetString(resId), listener);
        }

        public Snackbar SetActionTextColor(Color color)
        {
            action.SetTextColor(color);
            return this;
        }

        public Snackbar SetTextColor(Color color)
        {
            text.SetTextColor(color);
            return this;
        }

        public new Snackbar SetDuration(int duration)
        {
            base.SetDuration(duration);
            return this;
        }

        public class Callback : BaseCallback
        {
        }
    }
}

namespace Google.Android.Material.Tabs
{
    /// <summary>Tabs that keep their text and selection; selecting raises the tab listeners (host: Device.Item(id, n)).</summary>
    public class TabLayout : HorizontalScrollView, IHostDescribed
    {
        public const int ModeScrollable = 0;
        public const int ModeFixed = 1;
        public const int ModeAuto = 2;
        public const int GravityFill = 0;
        public const int GravityCenter = 1;

        private readonly List<Tab> tabs = new List<Tab>();
        private readonly List<IOnTabSelectedListener> listeners = new List<IOnTabSelectedListener>();
        private AndroidX.ViewPager.Widget.ViewPager pager;

        public TabLayout(Context context)
            : base(context)
        {
            AddStrip(context);
        }

        public TabLayout(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
            AddStrip(context);
        }

        /// <summary>As on a device, the tabs' views sit in one child (the strip).</summary>
        private void AddStrip(Context context)
        {
            AddView(new global::Android.Widget.LinearLayout(context));
        }

        public TabLayout(Context context, IAttributeSet attrs, int defStyleAttr)
            : this(context, attrs)
        {
        }

        protected TabLayout(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }

        public int TabCount => tabs.Count;

        public int TabMode { get; set; } = ModeFixed;

        public int TabGravity { get; set; }

        public int SelectedTabPosition { get; private set; } = -1;

        public string HostDescription => tabs.Count == 0 ? null : "tabs: " + string.Join(" | ", tabs.Select(t => (t.Position == SelectedTabPosition ? "*" : string.Empty) + t.Text));

        public event EventHandler<TabSelectedEventArgs> TabSelected;

        public event EventHandler<TabUnselectedEventArgs> TabUnselected;

        public event EventHandler<TabReselectedEventArgs> TabReselected;

        public Tab NewTab()
        {
            return new Tab(this);
        }

        public void AddTab(Tab tab)
        {
            AddTab(tab, tabs.Count == 0);
        }

        public void AddTab(Tab tab, bool setSelected)
        {
            // No check is made that the tab was created by this layout; Material throws when a tab
            // from another TabLayout is added. The tab also gets no view in the strip, whereas
            // Material adds a tab view there.
            tab.Position = tabs.Count;
            tabs.Add(tab);
            if (setSelected)
            {
                SelectTab(tab);
            }
        }

        public void RemoveAllTabs()
        {
            tabs.Clear();
            SelectedTabPosition = -1;
        }

        public Tab GetTabAt(int index)
        {
            return index >= 0 && index < tabs.Count ? tabs[index] : null;
        }

        public void AddOnTabSelectedListener(IOnTabSelectedListener listener)
        {
            listeners.Add(listener);
        }

        public void RemoveOnTabSelectedListener(IOnTabSelectedListener listener)
        {
            listeners.Remove(listener);
        }

        public void ClearOnTabSelectedListeners()
        {
            listeners.Clear();
        }

        /// <summary>
        /// The indicator color is ignored here; Material repaints the selected tab indicator with
        /// it.
        /// </summary>
        public void SetSelectedTabIndicatorColor(Color color)
        {
        }

        /// <summary>
        /// The tab text colors are ignored here; Material applies them to the tab views.
        /// </summary>
        public void SetTabTextColors(Color normalColor, Color selectedColor)
        {
        }

        public void SetupWithViewPager(AndroidX.ViewPager.Widget.ViewPager viewPager)
        {
            pager = viewPager;
            RemoveAllTabs();
            var adapter = viewPager?.Adapter;
            if (adapter == null)
            {
                return;
            }
            // Tabs are built once from the adapter's current pages; unlike Material, later changes
            // to the adapter's data are not followed.
            for (var i = 0; i < adapter.Count; i++)
            {
                AddTab(NewTab().SetText(adapter.GetPageTitleFormatted(i)?.ToString()), i == viewPager.CurrentItem);
            }
            viewPager.PageSelected += (s, e) =>
            {
                var tab = GetTabAt(e.Position);
                if (tab != null && SelectedTabPosition != e.Position)
                {
                    SelectTab(tab);
                }
            };
        }

        internal void SelectTab(Tab tab)
        {
            var previous = GetTabAt(SelectedTabPosition);
            if (previous == tab)
            {
                foreach (var listener in listeners.ToList())
                {
                    listener.OnTabReselected(tab);
                }
                TabReselected?.Invoke(this, new TabReselectedEventArgs(tab));
                return;
            }
            SelectedTabPosition = tab.Position;
            if (previous != null)
            {
                foreach (var listener in listeners.ToList())
                {
                    listener.OnTabUnselected(previous);
                }
                TabUnselected?.Invoke(this, new TabUnselectedEventArgs(previous));
            }
            foreach (var listener in listeners.ToList())
            {
                listener.OnTabSelected(tab);
            }
            TabSelected?.Invoke(this, new TabSelectedEventArgs(tab));
            if (pager != null && pager.CurrentItem != tab.Position)
            {
                pager.SetCurrentItem(tab.Position, true);
            }
        }

        public class Tab : Java.Lang.Object
        {
            private readonly TabLayout parent;

            internal Tab(TabLayout parent)
            {
                this.parent = parent;
            }

            public int Position { get; internal set; } = -1;

            public string Text { get; private set; }

            public Drawable Icon { get; private set; }

            public View CustomView { get; private set; }

            public Java.Lang.Object Tag { get; set; }

            public string ContentDescription { get; private set; }

            public bool IsSelected => parent.SelectedTabPosition == Position;

            public Tab SetText(string text)
            {
                Text = text;
                return this;
            }

            public Tab SetText(int resId)
            {
                Text = parent.Context.GetString(resId);
                return this;
            }

            public Tab SetIcon(Drawable icon)
            {
                Icon = icon;
                return this;
            }

            public Tab SetIcon(int resId)
            {
                Icon = resId == 0 ? null : parent.Resources.GetDrawable(resId);
                return this;
            }

            public Tab SetCustomView(View view)
            {
                CustomView = view;
                return this;
            }

            public Tab SetCustomView(int layoutResId)
            {
                CustomView = LayoutInflater.From(parent.Context).Inflate(layoutResId, null);
                return this;
            }

            public Tab SetContentDescription(string description)
            {
                ContentDescription = description;
                return this;
            }

            public void Select()
            {
                parent.SelectTab(this);
            }
        }

        public interface IOnTabSelectedListener : IJavaObject
        {
            void OnTabReselected(Tab tab);

            void OnTabSelected(Tab tab);

            void OnTabUnselected(Tab tab);
        }

        public class TabSelectedEventArgs : EventArgs
        {
            public TabSelectedEventArgs(Tab tab)
            {
                Tab = tab;
            }

            public Tab Tab { get; }
        }

        public class TabUnselectedEventArgs : EventArgs
        {
            public TabUnselectedEventArgs(Tab tab)
            {
                Tab = tab;
            }

            public Tab Tab { get; }
        }

        public class TabReselectedEventArgs : EventArgs
        {
            public TabReselectedEventArgs(Tab tab)
            {
                Tab = tab;
            }

            public Tab Tab { get; }
        }
    }
}

namespace Google.Android.Material.TextField
{
    /// <summary>A labelled field around an edit text: hint, error and helper text are kept and printed.</summary>
    public class TextInputLayout : LinearLayout, IHostDescribed
    {
        public const int EndIconNone = 0;
        public const int EndIconPasswordToggle = 1;
        public const int EndIconClearText = 2;

        private string error;

        public TextInputLayout(Context context)
            : base(context)
        {
        }

        public TextInputLayout(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
            var hint = attrs?.GetAttributeValue("hint");
            if (hint != null)
            {
                Hint = AppResources.Text(hint);
            }
        }

        public TextInputLayout(Context context, IAttributeSet attrs, int defStyleAttr)
            : this(context, attrs)
        {
        }

        protected TextInputLayout(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }

        public string Hint { get; set; }

        public bool HintEnabled { get; set; } = true;

        public bool HintAnimationEnabled { get; set; } = true;

        public string Error
        {
            // The text is returned even when ErrorEnabled is false; Material's getError gives null
            // while error display is off.
            get => error;
            set
            {
                error = value;
                if (!string.IsNullOrEmpty(value))
                {
                    ErrorEnabled = true;
                }
            }
        }

        public bool ErrorEnabled { get; set; }

        /// <summary>
        /// Setting this does not switch HelperTextEnabled on, so HostDescription leaves it out
        /// until that flag is set; Material's setHelperText turns helper text on for non-empty text
        /// and off for empty text.
        /// </summary>
        public string HelperText { get; set; }

        public bool HelperTextEnabled { get; set; }

        public string PlaceholderText { get; set; }

        public string PrefixText { get; set; }

        public string SuffixText { get; set; }

        public bool CounterEnabled { get; set; }

        public int CounterMaxLength { get; set; }

        public int EndIconMode { get; set; }

        public Typeface Typeface { get; set; }

        public Drawable ErrorIconDrawable { get; set; }

        public Drawable EndIconDrawable { get; private set; }

        public EditText EditText => Descendants().OfType<EditText>().FirstOrDefault();

        public string HostDescription
        {
            get
            {
                var parts = new List<string>();
                if (!string.IsNullOrEmpty(Hint))
                {
                    parts.Add("hint \"" + Hint + "\"");
                }
                if (ErrorEnabled && !string.IsNullOrEmpty(Error))
                {
                    parts.Add("error \"" + Error + "\"");
                }
                if (HelperTextEnabled && !string.IsNullOrEmpty(HelperText))
                {
                    parts.Add("helper \"" + HelperText + "\"");
                }
                return string.Join(" ", parts);
            }
        }

        /// <summary>
        /// This setter and the other appearance, color and tint setters below that have empty
        /// bodies change nothing here; in Material they restyle the hint, error, helper, icon and
        /// box.
        /// </summary>
        public void SetErrorTextAppearance(int resId)
        {
        }

        public void SetHintTextAppearance(int resId)
        {
        }

        public void SetHelperTextTextAppearance(int resId)
        {
        }

        public void SetErrorTextColor(global::Android.Content.Res.ColorStateList colors)
        {
        }

        public void SetHelperTextColor(global::Android.Content.Res.ColorStateList colors)
        {
        }

        public void SetErrorIconTintList(global::Android.Content.Res.ColorStateList colors)
        {
        }

        public void SetEndIconTintList(global::Android.Content.Res.ColorStateList colors)
        {
        }

        public void SetEndIconDrawable(Drawable drawable)
        {
            EndIconDrawable = drawable;
        }

        public void SetEndIconDrawable(int resId)
        {
            EndIconDrawable = resId == 0 ? null : Resources.GetDrawable(resId);
        }

        public void SetBoxStrokeColor(Color color)
        {
        }

        /// <summary>As Material does, an edit text goes into an inner frame of the layout (its parent's parent is the layout).</summary>
        public override void AddView(View child, int index, ViewGroup.LayoutParams @params)
        {
            if (child is EditText)
            {
                var inputFrame = new FrameLayout(Context) { IncludeForAccessibility = false };
                base.AddView(inputFrame, index, new LinearLayout.LayoutParams(LayoutParams.MatchParent, LayoutParams.WrapContent));
                inputFrame.AddView(child, @params);
                return;
            }
            base.AddView(child, index, @params);
        }
    }

    public class TextInputEditText : AndroidX.AppCompat.Widget.AppCompatEditText
    {
        public TextInputEditText(Context context)
            : base(context)
        {
        }

        public TextInputEditText(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
        }

        public TextInputEditText(Context context, IAttributeSet attrs, int defStyleAttr)
            : base(context, attrs, defStyleAttr)
        {
        }

        protected TextInputEditText(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }
    }
}

namespace Google.Android.Material.FloatingActionButton
{
    public class FloatingActionButton : ImageButton
    {
        public FloatingActionButton(Context context)
            : base(context)
        {
        }

        public FloatingActionButton(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
        }

        public FloatingActionButton(Context context, IAttributeSet attrs, int defStyleAttr)
            : base(context, attrs, defStyleAttr)
        {
        }

        protected FloatingActionButton(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }

        public bool IsOrWillBeShown => Visibility == ViewStates.Visible;

        public bool IsOrWillBeHidden => Visibility != ViewStates.Visible;

        public void Show()
        {
            Visibility = ViewStates.Visible;
        }

        public void Hide()
        {
            Visibility = ViewStates.Gone;
        }

        /// <summary>
        /// The size is ignored here; Material switches the button between its normal, mini and auto
        /// sizes.
        /// </summary>
        public void SetSize(int size)
        {
        }
    }
}

namespace Google.Android.Material.Navigation
{
    /// <summary>A drawer's menu: items come from app:menu; Device.Menu(id) selects one (listener, then event).</summary>
    public class NavigationView : FrameLayout, IMenuHost, IHostDescribed
    {
        private readonly HostMenu menu = new HostMenu();
        private IOnNavigationItemSelectedListener listener;
        private readonly List<View> headers = new List<View>();

        public NavigationView(Context context)
            : base(context)
        {
        }

        public NavigationView(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
            var menuRef = attrs?.GetAttributeValue("menu");
            if (menuRef != null)
            {
                InflateMenu(AppResources.Resolve(menuRef));
            }
            var header = attrs?.GetAttributeValue("headerLayout");
            if (header != null)
            {
                InflateHeaderView(AppResources.Resolve(header));
            }
        }

        public NavigationView(Context context, IAttributeSet attrs, int defStyleAttr)
            : this(context, attrs)
        {
        }

        protected NavigationView(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }

        public IMenu Menu => menu;

        public int HeaderCount => headers.Count;

        public string HostDescription
        {
            get
            {
                var items = menu.AllItems().Where(i => i.IsVisible).Select(i => (Device.NameOf(i.ItemId) ?? "?") + " \"" + i.Title + "\"").ToList();
                return items.Count == 0 ? null : "menu: " + string.Join(", ", items);
            }
        }

        public IMenuItem CheckedItem { get; private set; }

        public event EventHandler<NavigationItemSelectedEventArgs> NavigationItemSelected;

        public void InflateMenu(int resId)
        {
            new MenuInflater(Context).Inflate(resId, menu);
        }

        public View InflateHeaderView(int res)
        {
            var view = LayoutInflater.From(Context).Inflate(res, this, false);
            AddHeaderView(view);
            return view;
        }

        public void AddHeaderView(View view)
        {
            headers.Add(view);
            AddView(view);
        }

        /// <summary>
        /// An index outside the header list throws ArgumentOutOfRangeException here; Material
        /// returns null for such an index.
        /// </summary>
        public View GetHeaderView(int index) => headers[index];

        public void SetCheckedItem(int id)
        {
            CheckedItem = menu.FindItem(id);
        }

        public void SetCheckedItem(IMenuItem item)
        {
            CheckedItem = item;
        }

        public void SetNavigationItemSelectedListener(IOnNavigationItemSelectedListener value)
        {
            listener = value;
        }

        public bool SelectMenuItem(int id)
        {
            var item = menu.FindItem(id) as HostMenuItem;
            if (item == null)
            {
                return false;
            }
            if (item.InvokeClickListener())
            {
                return true;
            }
            if (listener != null)
            {
                if (listener.OnNavigationItemSelected(item))
                {
                    CheckedItem = item;
                }
                return true;
            }
            if (NavigationItemSelected != null)
            {
                var args = new NavigationItemSelectedEventArgs(true, item);
                NavigationItemSelected(this, args);
                if (args.Handled)
                {
                    CheckedItem = item;
                }
                return true;
            }
            return false;
        }

        public interface IOnNavigationItemSelectedListener : IJavaObject
        {
            bool OnNavigationItemSelected(IMenuItem menuItem);
        }

        public class NavigationItemSelectedEventArgs : EventArgs
        {
            public NavigationItemSelectedEventArgs(bool handled, IMenuItem menuItem)
            {
                Handled = handled;
                MenuItem = menuItem;
            }

            public bool Handled { get; set; }

            public IMenuItem MenuItem { get; }
        }
    }
}

namespace Google.Android.Material.BottomNavigation
{
    public class BottomNavigationView : FrameLayout, IMenuHost
    {
        private readonly HostMenu menu = new HostMenu();

        public BottomNavigationView(Context context)
            : base(context)
        {
        }

        public BottomNavigationView(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
            var menuRef = attrs?.GetAttributeValue("menu");
            if (menuRef != null)
            {
                new MenuInflater(context).Inflate(AppResources.Resolve(menuRef), menu);
            }
        }

        public IMenu Menu => menu;

        /// <summary>
        /// This is a plain property here, so setting it raises no selection event; Material's
        /// setSelectedItemId performs the item's action and notifies the selection listener.
        /// </summary>
        public int SelectedItemId { get; set; }

        public event EventHandler<NavigationItemSelectedEventArgs> NavigationItemSelected;

        public bool SelectMenuItem(int id)
        {
            var item = menu.FindItem(id);
            if (item == null)
            {
                return false;
            }
            SelectedItemId = id;
            NavigationItemSelected?.Invoke(this, new NavigationItemSelectedEventArgs(true, item));
            return true;
        }

        public class NavigationItemSelectedEventArgs : EventArgs
        {
            public NavigationItemSelectedEventArgs(bool handled, IMenuItem item)
            {
                Handled = handled;
                Item = item;
            }

            public bool Handled { get; set; }

            public IMenuItem Item { get; }
        }
    }
}

namespace Google.Android.Material.Button
{
    public class MaterialButton : AndroidX.AppCompat.Widget.AppCompatButton
    {
        public MaterialButton(Context context)
            : base(context)
        {
        }

        public MaterialButton(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
        }

        public MaterialButton(Context context, IAttributeSet attrs, int defStyleAttr)
            : base(context, attrs, defStyleAttr)
        {
        }

        public global::Android.Content.Res.ColorStateList IconTint { get; set; }

        public Drawable Icon { get; set; }

        public int CornerRadius { get; set; }

        public global::Android.Content.Res.ColorStateList StrokeColor { get; set; }

        public int StrokeWidth { get; set; }

        public void SetIconResource(int resId)
        {
            Icon = resId == 0 ? null : Resources.GetDrawable(resId);
        }
    }
}

namespace Google.Android.Material.Card
{
    public class MaterialCardView : AndroidX.CardView.Widget.CardView
    {
        public MaterialCardView(Context context)
            : base(context)
        {
        }

        public MaterialCardView(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
        }

        public MaterialCardView(Context context, IAttributeSet attrs, int defStyleAttr)
            : base(context, attrs, defStyleAttr)
        {
        }

        public int StrokeColor { get; set; }

        public int StrokeWidth { get; set; }
    }
}

namespace Google.Android.Material.AppBar
{
}

namespace Google.Android.Material.BottomSheet
{
}
