// Stands in for AndroidX.AppCompat (App and Widget): AppCompatActivity with its support action bar
// and toolbar, the AppCompat widgets (plain subclasses of the platform ones), SearchView, and
// the AppCompat AlertDialog.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Graphics.Drawables;
using Android.Host;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace AndroidX.AppCompat.App
{
    public partial class AppCompatActivity : AndroidX.Fragment.App.FragmentActivity
    {
        private ActionBar supportActionBar;

        public AppCompatActivity()
        {
        }

        protected AppCompatActivity(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }

        public ActionBar SupportActionBar => supportActionBar;

        public AppCompatDelegate Delegate { get; } = new AppCompatDelegate();

        public void SetSupportActionBar(AndroidX.AppCompat.Widget.Toolbar toolbar)
        {
            supportActionBar = toolbar == null ? null : new ActionBar(toolbar);
            if (toolbar != null)
            {
                toolbar.HostActivity = this;
            }
        }

        /// <summary>
        /// This always calls OnBackPressed and returns true. AndroidX instead starts the activity's
        /// parent (up) intent, and returns false when there is no parent.
        /// </summary>
        public virtual bool OnSupportNavigateUp()
        {
            OnBackPressed();
            return true;
        }

        public void SupportInvalidateOptionsMenu()
        {
            InvalidateOptionsMenu();
        }

        public override bool OnMenuItemSelected(int featureId, IMenuItem item)
        {
            if (OnOptionsItemSelected(item))
            {
                return true;
            }
            if (item.ItemId == Device.HomeId && supportActionBar != null && supportActionBar.HomeAsUp)
            {
                return OnSupportNavigateUp();
            }
            return false;
        }
    }

    public class ActionBar : Java.Lang.Object
    {
        private readonly AndroidX.AppCompat.Widget.Toolbar toolbar;

        public ActionBar()
        {
        }

        internal ActionBar(AndroidX.AppCompat.Widget.Toolbar toolbar)
        {
            this.toolbar = toolbar;
        }

        public string Title
        {
            get => toolbar?.Title;
            set
            {
                if (toolbar != null)
                {
                    toolbar.Title = value;
                }
            }
        }

        public string Subtitle
        {
            get => toolbar?.Subtitle;
            set
            {
                if (toolbar != null)
                {
                    toolbar.Subtitle = value;
                }
            }
        }

        public float Elevation { get; set; }

        public bool IsShowing => toolbar?.Visibility == ViewStates.Visible;

        internal bool HomeAsUp { get; private set; }

        public void SetTitle(int resId)
        {
            Title = toolbar?.Context.GetString(resId);
        }

        public void Hide()
        {
            if (toolbar != null)
            {
                toolbar.Visibility = ViewStates.Gone;
            }
        }

        public void Show()
        {
            if (toolbar != null)
            {
                toolbar.Visibility = ViewStates.Visible;
            }
        }

        /// <summary>
        /// This only records the flag that OnMenuItemSelected checks before routing the home item
        /// to OnSupportNavigateUp. Unlike AndroidX, no up arrow is put on the toolbar.
        /// </summary>
        public void SetDisplayHomeAsUpEnabled(bool showHomeAsUp)
        {
            HomeAsUp = showHomeAsUp;
        }

        /// <summary>
        /// This setter and the setters below it have empty bodies here, so the home button, title
        /// display, up indicator, its description and the background never change. In AndroidX each
        /// one alters the bar.
        /// </summary>
        public void SetHomeButtonEnabled(bool enabled)
        {
        }

        public void SetDisplayShowTitleEnabled(bool showTitle)
        {
        }

        public void SetDisplayShowHomeEnabled(bool showHome)
        {
        }

        public void SetHomeAsUpIndicator(int resId)
        {
        }

        public void SetHomeAsUpIndicator(Drawable indicator)
        {
        }

        public void SetHomeActionContentDescription(int resId)
        {
        }

        public void SetHomeActionContentDescription(string description)
        {
        }

        public void SetBackgroundDrawable(Drawable d)
        {
        }
    }

    public class AppCompatDelegate : Java.Lang.Object
    {
        public const int ModeNightNo = 1;
        public const int ModeNightYes = 2;
        public const int ModeNightFollowSystem = -1;

        public static bool CompatVectorFromResourcesEnabled { get; set; }

        /// <summary>
        /// This is a plain static value here, so setting it reapplies nothing; AndroidX applies a
        /// new default night mode to running activities. AndroidX also starts at an unspecified
        /// mode, not at FollowSystem.
        /// </summary>
        public static int DefaultNightMode { get; set; } = ModeNightFollowSystem;
    }

    public class AlertDialog : Android.App.AlertDialog
    {
        protected AlertDialog(Context context)
            : base(context)
        {
        }

        public new class Builder : Android.App.AlertDialog.Builder
        {
            public Builder(Context context)
                : base(context)
            {
            }

            public Builder(Context context, int themeResId)
                : base(context, themeResId)
            {
            }
        }
    }
}

namespace AndroidX.AppCompat.Graphics.Drawable
{
    /// <summary>The app only imports this namespace.</summary>
    public class DrawerArrowDrawable : Android.Graphics.Drawables.Drawable
    {
        public DrawerArrowDrawable(Context context)
        {
        }
    }
}

namespace AndroidX.AppCompat.Widget
{
    /// <summary>A toolbar: title, navigation click and its own menu (Device.Menu selects its items).</summary>
    public class Toolbar : ViewGroup, IMenuHost, IHostDescribed
    {
        private readonly HostMenu menu = new HostMenu();
        private IOnMenuItemClickListener menuItemClickListener;

        public Toolbar(Context context)
            : base(context)
        {
        }

        public Toolbar(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
            var title = attrs?.GetAttributeValue("title");
            if (title != null)
            {
                Title = AppResources.Text(title);
            }
        }

        public Toolbar(Context context, IAttributeSet attrs, int defStyleAttr)
            : this(context, attrs)
        {
        }

        protected Toolbar(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }

        internal Android.App.Activity HostActivity { get; set; }

        public string Title { get; set; }

        public string Subtitle { get; set; }

        public IMenu Menu => menu;

        public Drawable NavigationIcon { get; set; }

        public string HostDescription
        {
            get
            {
                var parts = new List<string>();
                if (!string.IsNullOrEmpty(Title))
                {
                    parts.Add("title \"" + Title + "\"");
                }
                var items = menu.AllItems().Where(i => i.IsVisible).Select(i => (Device.NameOf(i.ItemId) ?? "?") + " \"" + i.Title + "\"").ToList();
                if (items.Count > 0)
                {
                    parts.Add("menu: " + string.Join(", ", items));
                }
                return string.Join(" ", parts);
            }
        }

        public event EventHandler<NavigationClickEventArgs> NavigationClick;

        public event EventHandler<MenuItemClickEventArgs> MenuItemClick;

        public void SetTitle(int resId)
        {
            Title = Context.GetString(resId);
        }

        /// <summary>
        /// This setter and SetNavigationIcon have empty bodies here, so the title color and
        /// navigation icon never change. AndroidX applies both to the toolbar.
        /// </summary>
        public void SetTitleTextColor(Android.Graphics.Color color)
        {
        }

        public void SetNavigationIcon(int resId)
        {
        }

        public void SetNavigationOnClickListener(IOnClickListener listener)
        {
            // Each call adds one more handler, so earlier listeners still run, and a null listener
            // fails only when navigation is clicked. AndroidX replaces the previous listener, and
            // null clears it.
            NavigationClick += (s, e) => listener.OnClick(this);
        }

        public void SetOnMenuItemClickListener(IOnMenuItemClickListener listener)
        {
            menuItemClickListener = listener;
        }

        public void InflateMenu(int resId)
        {
            new MenuInflater(Context).Inflate(resId, menu);
        }

        public bool SelectMenuItem(int id)
        {
            if (id == Device.HomeId && NavigationClick != null)
            {
                NavigationClick(this, new NavigationClickEventArgs(this));
                return true;
            }
            var item = menu.FindItem(id) as HostMenuItem;
            if (item == null)
            {
                return false;
            }
            if (item.InvokeClickListener())
            {
                return true;
            }
            if (menuItemClickListener != null)
            {
                return menuItemClickListener.OnMenuItemClick(item);
            }
            if (MenuItemClick != null)
            {
                var args = new MenuItemClickEventArgs(true, item);
                MenuItemClick(this, args);
                return true;
            }
            return false;
        }

        public class NavigationClickEventArgs : EventArgs
        {
            public NavigationClickEventArgs(View view)
            {
                View = view;
            }

            public View View { get; }
        }

        public class MenuItemClickEventArgs : EventArgs
        {
            public MenuItemClickEventArgs(bool handled, IMenuItem item)
            {
                Handled = handled;
                Item = item;
            }

            public bool Handled { get; set; }

            public IMenuItem Item { get; }
        }

        public interface IOnMenuItemClickListener : IJavaObject
        {
            bool OnMenuItemClick(IMenuItem item);
        }
    }

    public class AppCompatTextView : TextView
    {
        public AppCompatTextView(Context context)
            : base(context)
        {
        }

        public AppCompatTextView(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
        }

        public AppCompatTextView(Context context, IAttributeSet attrs, int defStyleAttr)
            : base(context, attrs, defStyleAttr)
        {
        }

        protected AppCompatTextView(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }
    }

    public class AppCompatEditText : EditText
    {
        public AppCompatEditText(Context context)
            : base(context)
        {
        }

        public AppCompatEditText(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
        }

        public AppCompatEditText(Context context, IAttributeSet attrs, int defStyleAttr)
            : base(context, attrs, defStyleAttr)
        {
        }

        protected AppCompatEditText(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }

        /// <summary>
        /// This is only stored here; AndroidX tints the field's background with it.
        /// </summary>
        public Android.Content.Res.ColorStateList SupportBackgroundTintList { get; set; }
    }

    public class AppCompatButton : Button
    {
        public AppCompatButton(Context context)
            : base(context)
        {
        }

        public AppCompatButton(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
        }

        public AppCompatButton(Context context, IAttributeSet attrs, int defStyleAttr)
            : base(context, attrs, defStyleAttr)
        {
        }

        protected AppCompatButton(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }
    }

    public class AppCompatImageView : ImageView
    {
        public AppCompatImageView(Context context)
            : base(context)
        {
        }

        public AppCompatImageView(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
        }

        public AppCompatImageView(Context context, IAttributeSet attrs, int defStyleAttr)
            : base(context, attrs, defStyleAttr)
        {
        }

        protected AppCompatImageView(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }
    }

    public class AppCompatCheckBox : CheckBox
    {
        public AppCompatCheckBox(Context context)
            : base(context)
        {
        }

        public AppCompatCheckBox(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
        }

        public AppCompatCheckBox(Context context, IAttributeSet attrs, int defStyleAttr)
            : base(context, attrs, defStyleAttr)
        {
        }

        protected AppCompatCheckBox(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }
    }

    public class SwitchCompat : CompoundButton
    {
        public SwitchCompat(Context context)
            : base(context)
        {
        }

        public SwitchCompat(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
        }

        public SwitchCompat(Context context, IAttributeSet attrs, int defStyleAttr)
            : base(context, attrs, defStyleAttr)
        {
        }

        protected SwitchCompat(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }

        public Android.Content.Res.ColorStateList ThumbTintList { get; set; }

        public Android.Content.Res.ColorStateList TrackTintList { get; set; }

        public bool ShowText { get; set; }
    }

    /// <summary>A search field: the query is the text of its inner field; typing raises QueryTextChange, Enter raises QueryTextSubmit.</summary>
    public class SearchView : LinearLayout
    {
        private IOnQueryTextListener queryTextListener;
        private EditText searchText;

        public SearchView(Context context)
            : base(context)
        {
            AddSearchText(context);
        }

        public SearchView(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
            AddSearchText(context);
        }

        /// <summary>
        /// As on the device, the query is typed in an inner field with the id search_src_text (the
        /// app's Resource.Id of that name); each change of its text reaches the listener.
        /// </summary>
        private void AddSearchText(Context context)
        {
            searchText = new EditText(context) { Id = AppResources.IdOf("Id", "search_src_text") };
            searchText.TextChanged += (sender, e) => queryTextListener?.OnQueryTextChange(Query);
            AddView(searchText);
        }

        protected SearchView(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }

        public string Query => searchText?.Text ?? string.Empty;

        public string QueryHint { get; set; }

        public bool Iconified { get; set; } = true;

        public int MaxWidth { get; set; }

        public bool SubmitButtonEnabled { get; set; }

        public void SetIconifiedByDefault(bool iconified)
        {
            Iconified = iconified;
        }

        public void SetOnQueryTextListener(IOnQueryTextListener listener)
        {
            queryTextListener = listener;
        }

        /// <summary>
        /// This submits whenever submit is true, even for an empty value; AndroidX submits only a
        /// non-empty query.
        /// </summary>
        public void SetQuery(string value, bool submit)
        {
            searchText.Text = value ?? string.Empty;
            if (submit)
            {
                queryTextListener?.OnQueryTextSubmit(Query);
            }
        }

        public interface IOnQueryTextListener : IJavaObject
        {
            bool OnQueryTextChange(string newText);

            bool OnQueryTextSubmit(string newText);
        }
    }
}
