// Stands in for Mono.Android's Android.Views: views that keep their state (id, visibility, enabled,
// tag, children, layout params, listeners) and raise their events when the code or the host acts;
// inflation of the app's layouts goes through Android.Host.Inflater.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Host;
using Android.OS;
using Android.Runtime;
using Android.Util;

namespace Android.Views
{
    public enum ViewStates
    {
        Visible = 0,
        Invisible = 4,
        Gone = 8,
    }

    [Flags]
    public enum GravityFlags
    {
        NoGravity = 0,
        CenterHorizontal = 1,
        Left = 3,
        Right = 5,
        FillHorizontal = 7,
        CenterVertical = 16,
        Top = 48,
        Bottom = 80,
        FillVertical = 112,
        Center = 17,
        Fill = 119,
        Start = 8388611,
        End = 8388613,
    }

    public enum LayerType
    {
        None = 0,
        Software = 1,
        Hardware = 2,
    }

    [Flags]
    public enum StatusBarVisibility
    {
        Visible = 0,
        Hidden = 1,
    }

    [Flags]
    public enum SystemUiFlags
    {
        Visible = 0,
        LowProfile = 1,
        HideNavigation = 2,
        Fullscreen = 4,
        LayoutStable = 256,
        LayoutHideNavigation = 512,
        LayoutFullscreen = 1024,
        Immersive = 2048,
        ImmersiveSticky = 4096,
        LightStatusBar = 8192,
        LightNavigationBar = 16,
    }

    [Flags]
    public enum SoftInput
    {
        StateUnspecified = 0,
        StateUnchanged = 1,
        StateHidden = 2,
        StateAlwaysHidden = 3,
        StateVisible = 4,
        StateAlwaysVisible = 5,
        MaskState = 15,
        AdjustUnspecified = 0,
        AdjustResize = 16,
        AdjustPan = 32,
        AdjustNothing = 48,
        MaskAdjust = 240,
    }

    [Flags]
    public enum WindowManagerFlags
    {
        None = 0,
        DimBehind = 2,
        NotFocusable = 8,
        NotTouchable = 16,
        KeepScreenOn = 128,
        LayoutNoLimits = 512,
        Fullscreen = 1024,
        Secure = 8192,
        AltFocusableIm = 131072,
        TranslucentStatus = 67108864,
        TranslucentNavigation = 134217728,
        DrawsSystemBarBackgrounds = int.MinValue,
    }

    public enum WindowFeatures
    {
        NoTitle = 1,
        ActionBar = 8,
    }

    [Flags]
    public enum ShowAsAction
    {
        Never = 0,
        IfRoom = 1,
        Always = 2,
        WithText = 4,
        CollapseActionView = 8,
    }

    public enum Keycode
    {
        Unknown = 0,
        Back = 4,
        Del = 67,
        Enter = 66,
        Menu = 82,
        Search = 84,
        Tab = 61,
    }

    public enum KeyEventActions
    {
        Down = 0,
        Up = 1,
        Multiple = 2,
    }

    public enum MotionEventActions
    {
        Down = 0,
        Up = 1,
        Move = 2,
        Cancel = 3,
        Outside = 4,
        PointerDown = 5,
        PointerUp = 6,
        Mask = 255,
    }

    public enum FocusSearchDirection
    {
        Backward = 1,
        Forward = 2,
        Left = 17,
        Up = 33,
        Right = 66,
        Down = 130,
    }

    public enum SurfaceOrientation
    {
        Rotation0 = 0,
        Rotation90 = 1,
        Rotation180 = 2,
        Rotation270 = 3,
    }

    public enum MeasureSpecMode
    {
        Unspecified = 0,
        Exactly = 1073741824,
        AtMost = int.MinValue,
    }

    public static class MeasureSpec
    {
        public static int MakeMeasureSpec(int size, MeasureSpecMode mode) => (size & 0x3FFFFFFF) | (int)mode;

        public static int GetSize(int measureSpec) => measureSpec & 0x3FFFFFFF;

        public static MeasureSpecMode GetMode(int measureSpec) => (MeasureSpecMode)(measureSpec & unchecked((int)0xC0000000));
    }

    public class InflateException : Java.Lang.RuntimeException
    {
        public InflateException()
        {
        }

        public InflateException(string message)
            : base(message)
        {
        }

        public InflateException(string message, System.Exception innerException)
            : base(innerException, message)
        {
        }
    }

    public class KeyEvent : Java.Lang.Object
    {
        public KeyEvent(KeyEventActions action, Keycode code)
        {
            Action = action;
            KeyCode = code;
        }

        public KeyEventActions Action { get; }

        public Keycode KeyCode { get; }

        public int RepeatCount => 0;
    }

    public sealed class MotionEvent : Java.Lang.Object
    {
        private MotionEvent(MotionEventActions action, float x, float y)
        {
            Action = action;
            X = x;
            Y = y;
        }

        public MotionEventActions Action { get; private set; }

        public MotionEventActions ActionMasked => Action;

        private float X { get; set; }

        private float Y { get; set; }

        /// <summary>
        /// Raw coordinates equal GetX and GetY here; on Android GetX is relative to the view and
        /// the raw values are screen positions.
        /// </summary>
        public float RawX => X;

        public float RawY => Y;

        public int PointerCount => 1;

        public long EventTime => 0;

        public long DownTime => 0;

        public float GetX() => X;

        public float GetY() => Y;

        public float GetX(int pointerIndex) => X;

        public float GetY(int pointerIndex) => Y;

        public void SetLocation(float x, float y)
        {
            X = x;
            Y = y;
        }

        /// <summary>
        /// Down time, event time and meta state are dropped, so EventTime and DownTime read 0,
        /// unlike Android.
        /// </summary>
        public static MotionEvent Obtain(long downTime, long eventTime, MotionEventActions action, float x, float y, int metaState)
        {
            return new MotionEvent(action, x, y);
        }

        public void Recycle()
        {
        }
    }

    public interface IViewParent : IJavaObject
    {
        IViewParent Parent { get; }

        void RequestDisallowInterceptTouchEvent(bool disallowIntercept);

        void RequestLayout();
    }

    public interface IViewManager : IJavaObject
    {
        void AddView(View view, ViewGroup.LayoutParams @params);

        void RemoveView(View view);

        void UpdateViewLayout(View view, ViewGroup.LayoutParams @params);
    }

    public partial class View : Java.Lang.Object
    {
        public const int NoId = -1;

        private readonly Dictionary<int, Java.Lang.Object> keyedTags = new Dictionary<int, Java.Lang.Object>();
        private ViewStates visibility = ViewStates.Visible;
        private bool enabled = true;
        private IOnClickListener clickListener;
        private IOnLongClickListener longClickListener;
        private IOnTouchListener touchListener;
        private IOnKeyListener keyListener;
        private ViewTreeObserver viewTreeObserver;
        private ViewGroup.LayoutParams layoutParameters;
        private Context context;

        public View(Context context)
        {
            this.context = context;
        }

        public View(Context context, IAttributeSet attrs)
            : this(context)
        {
            ApplyAttributes(attrs);
        }

        /// <summary>
        /// defStyleAttr and defStyleRes are ignored, so no default style is applied, unlike
        /// Android.
        /// </summary>
        public View(Context context, IAttributeSet attrs, int defStyleAttr)
            : this(context, attrs)
        {
        }

        public View(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes)
            : this(context, attrs)
        {
        }

        protected View(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }

        /// <summary>Applies the layout element's own attributes (id, visibility, enabled, tag…).</summary>
        private void ApplyAttributes(IAttributeSet attrs)
        {
            if (attrs == null)
            {
                return;
            }
            var id = attrs.GetAttributeValue("id");
            if (id != null)
            {
                Id = AppResources.Resolve(id);
            }
            switch (attrs.GetAttributeValue("visibility"))
            {
                case "gone":
                    visibility = ViewStates.Gone;
                    break;
                case "invisible":
                    visibility = ViewStates.Invisible;
                    break;
            }
            if (attrs.GetAttributeValue("enabled") == "false")
            {
                enabled = false;
            }
            var tag = attrs.GetAttributeValue("tag");
            if (tag != null)
            {
                Tag = AppResources.Text(tag);
            }
            var description = attrs.GetAttributeValue("contentDescription");
            if (description != null)
            {
                ContentDescription = AppResources.Text(description);
            }
            if (attrs.GetAttributeValue("clickable") == "true")
            {
                Clickable = true;
            }
            var background = attrs.GetAttributeValue("background");
            if (background != null)
            {
                this.background = AppResources.DrawableValue(background);
            }
            // No layout params here: as on a device, the parent gives them after the constructor
            // (the inflater does), so a view may set its own params of its parent's type first.
        }

        /// <summary>The context the view was made with (the activity, for inflated views).</summary>
        public Context Context => context;

        internal void SetContext(Context value)
        {
            context = value;
        }

        public virtual int Id { get; set; } = NoId;

        public virtual ViewStates Visibility
        {
            get => visibility;
            set
            {
                var shown = visibility != ViewStates.Visible && value == ViewStates.Visible;
                visibility = value;
                if (shown)
                {
                    BecameVisible?.Invoke();
                }
            }
        }

        /// <summary>Raised when any view turns visible: views waiting for their first layout (a spinner's selection) check again.</summary>
        internal static event Action BecameVisible;

        public virtual bool Enabled
        {
            get => enabled;
            set => enabled = value;
        }

        public virtual bool Clickable { get; set; }

        public virtual bool LongClickable { get; set; }

        public virtual bool Focusable { get; set; }

        public virtual bool FocusableInTouchMode { get; set; }

        public virtual bool Selected { get; set; }

        public virtual bool Activated { get; set; }

        public virtual bool Pressed { get; set; }

        public virtual string ContentDescription { get; set; }

        public Java.Lang.Object Tag { get; set; }

        public void SetTag(int key, Java.Lang.Object tag)
        {
            // Any key is kept, where Android throws IllegalArgumentException for a key that is not
            // a resource id.
            keyedTags[key] = tag;
        }

        public Java.Lang.Object GetTag(int key)
        {
            return keyedTags.TryGetValue(key, out var tag) ? tag : null;
        }

        public IViewParent Parent { get; internal set; }

        /// <summary>The nearest parent that accessibility sees: a plain inner frame (a text field's) is passed over.</summary>
        public IViewParent ParentForAccessibility => Parent is View parent && !parent.IncludeForAccessibility ? parent.ParentForAccessibility : Parent;

        internal bool IncludeForAccessibility { get; set; } = true;

        public Android.Content.Res.Resources Resources => Context?.Resources ?? Android.Content.Res.Resources.System;

        /// <summary>
        /// A new Handler on each call, where Android returns the window's handler, or null while
        /// not attached.
        /// </summary>
        public Handler Handler => new Handler();

        public View RootView
        {
            get
            {
                View view = this;
                while (view.Parent is View parent)
                {
                    view = parent;
                }
                return view;
            }
        }

        public bool IsShown
        {
            get
            {
                View view = this;
                while (view != null)
                {
                    if (view.Visibility != ViewStates.Visible)
                    {
                        return false;
                    }
                    view = view.Parent as View;
                }
                return IsAttachedToWindow;
            }
        }

        public bool IsAttachedToWindow { get; private set; }

        /// <summary>
        /// A new token on each call, so two reads never compare equal; Android hands back the
        /// window's one token.
        /// </summary>
        public IBinder WindowToken => IsAttachedToWindow ? new Binder() : null;

        public virtual ViewGroup.LayoutParams LayoutParameters
        {
            get => layoutParameters;
            set => layoutParameters = value;
        }

        private Drawable background;

        public virtual Drawable Background
        {
            get => background;
            set => background = value;
        }

        public virtual Drawable Foreground { get; set; }

        public virtual void SetBackgroundColor(Color color)
        {
            Background = new ColorDrawable(color);
        }

        public virtual void SetBackgroundResource(int resid)
        {
            Background = resid == 0 ? null : Resources.GetDrawable(resid);
        }

        public void SetBackgroundDrawable(Drawable background)
        {
            Background = background;
        }

        public Android.Content.Res.ColorStateList BackgroundTintList { get; set; }

        public float Alpha { get; set; } = 1f;

        public float Elevation { get; set; }

        public float TranslationZ { get; set; }

        public float Rotation { get; set; }

        public float ScaleX { get; set; } = 1f;

        public float ScaleY { get; set; } = 1f;

        public float TranslationX { get; set; }

        public float TranslationY { get; set; }

        public float PivotX { get; set; }

        public float PivotY { get; set; }

        private float x;
        private float y;

        public float GetX() => x;

        public float GetY() => y;

        public void SetX(float value) => x = value;

        public void SetY(float value) => y = value;

        /// <summary>Nothing is measured or laid out: sizes are those the code set, else 0.</summary>
        public int Width => Math.Max(0, LayoutParameters?.Width ?? 0);

        public int Height => Math.Max(0, LayoutParameters?.Height ?? 0);

        public int MeasuredWidth => measuredWidth;

        public int MeasuredHeight => measuredHeight;

        private int measuredWidth;
        private int measuredHeight;

        public int Left { get; set; }

        public int Top { get; set; }

        public int Right { get; set; }

        public int Bottom { get; set; }

        public int MinimumHeight { get; private set; }

        public int MinimumWidth { get; private set; }

        public void SetMinimumHeight(int minHeight) => MinimumHeight = minHeight;

        public void SetMinimumWidth(int minWidth) => MinimumWidth = minWidth;

        public int PaddingLeft { get; private set; }

        public int PaddingTop { get; private set; }

        public int PaddingRight { get; private set; }

        public int PaddingBottom { get; private set; }

        public int PaddingStart => PaddingLeft;

        public int PaddingEnd => PaddingRight;

        public virtual void SetPadding(int left, int top, int right, int bottom)
        {
            PaddingLeft = left;
            PaddingTop = top;
            PaddingRight = right;
            PaddingBottom = bottom;
        }

        public virtual void SetPaddingRelative(int start, int top, int end, int bottom)
        {
            SetPadding(start, top, end, bottom);
        }

        private int scrollX;
        private int scrollY;

        public int ScrollX
        {
            get => scrollX;
            set => ScrollTo(value, scrollY);
        }

        public int ScrollY
        {
            get => scrollY;
            set => ScrollTo(scrollX, value);
        }

        public virtual void ScrollTo(int x, int y)
        {
            var oldX = scrollX;
            var oldY = scrollY;
            scrollX = x;
            scrollY = y;
            if (oldX != x || oldY != y)
            {
                ScrollChange?.Invoke(this, new ScrollChangeEventArgs(this, x, y, oldX, oldY));
            }
        }

        public virtual void ScrollBy(int x, int y)
        {
            ScrollTo(ScrollX + x, ScrollY + y);
        }

        public StatusBarVisibility SystemUiVisibility { get; set; }

        public Android.Animation.StateListAnimator StateListAnimator { get; set; }

        public Display Display => IsAttachedToWindow ? Display.Default : null;

        public LayerType LayerType { get; private set; }

        public void SetLayerType(LayerType layerType, Paint paint)
        {
            LayerType = layerType;
        }

        /// <summary>The window's observer while attached (shared by the whole tree), else the view's own.</summary>
        public ViewTreeObserver ViewTreeObserver
        {
            get
            {
                if (IsAttachedToWindow)
                {
                    var root = RootView;
                    if (root != this)
                    {
                        return root.ViewTreeObserver;
                    }
                }
                return viewTreeObserver ?? (viewTreeObserver = new ViewTreeObserver());
            }
        }

        /// <summary>A layout pass of the plain screen: the window observer's global layout listeners run (posted, once per pass).</summary>
        internal void ScheduleLayout()
        {
            var root = RootView;
            MainLoop.Instance.Remove(root, "layout");
            MainLoop.Instance.Post(() =>
            {
                if (root.IsAttachedToWindow)
                {
                    root.ViewTreeObserver.DispatchGlobalLayout();
                }
            }, 0, root, "layout");
        }

        public bool IsFocused { get; private set; }

        public virtual bool HasFocus => IsFocused || (this is ViewGroup group && group.Children.Any(c => c.HasFocus));

        public bool RequestFocus()
        {
            return RequestFocus(FocusSearchDirection.Down);
        }

        /// <summary>
        /// Focusable and Enabled are not checked, so any visible view takes focus, where Android
        /// refuses a view that is not focusable.
        /// </summary>
        public bool RequestFocus(FocusSearchDirection direction)
        {
            if (Visibility != ViewStates.Visible)
            {
                return false;
            }
            if (!IsFocused)
            {
                var root = RootView;
                foreach (var other in root.Descendants().Where(v => v.IsFocused && v != this).ToList())
                {
                    other.SetFocused(false);
                }
                SetFocused(true);
            }
            return true;
        }

        public void ClearFocus()
        {
            if (IsFocused)
            {
                SetFocused(false);
            }
        }

        private void SetFocused(bool value)
        {
            IsFocused = value;
            OnFocusChanged(value, FocusSearchDirection.Down, null);
            FocusChange?.Invoke(this, new FocusChangeEventArgs(value));
        }

        protected virtual void OnFocusChanged(bool gainFocus, FocusSearchDirection direction, Rect previouslyFocusedRect)
        {
        }

        public View FindFocus()
        {
            return Descendants().FirstOrDefault(v => v.IsFocused);
        }

        /// <summary>This view and every view under it, in layout order.</summary>
        public IEnumerable<View> Descendants()
        {
            yield return this;
            if (this is ViewGroup group)
            {
                foreach (var child in group.Children.ToList())
                {
                    foreach (var view in child.Descendants())
                    {
                        yield return view;
                    }
                }
            }
        }

        public View FindViewById(int id)
        {
            return FindViewTraversal(id);
        }

        public T FindViewById<T>(int id) where T : View
        {
            return FindViewTraversal(id) as T;
        }

        protected internal virtual View FindViewTraversal(int id)
        {
            if (id == NoId)
            {
                return null;
            }
            return Descendants().FirstOrDefault(v => v.Id == id);
        }

        public View FindViewWithTag(Java.Lang.Object tag)
        {
            return Descendants().FirstOrDefault(v => Equals(v.Tag, tag));
        }

        public static View Inflate(Context context, int resource, ViewGroup root)
        {
            return LayoutInflater.From(context).Inflate(resource, root);
        }

        public event EventHandler Click;

        public event EventHandler<LongClickEventArgs> LongClick;

        public event EventHandler<TouchEventArgs> Touch;

        public event EventHandler<FocusChangeEventArgs> FocusChange;

        public event EventHandler<LayoutChangeEventArgs> LayoutChange;

        public event EventHandler<ScrollChangeEventArgs> ScrollChange;

        public event EventHandler<ViewAttachedToWindowEventArgs> ViewAttachedToWindow;

        public event EventHandler<ViewDetachedFromWindowEventArgs> ViewDetachedFromWindow;

        public virtual void SetOnClickListener(IOnClickListener l)
        {
            clickListener = l;
            Clickable = true;
        }

        public void SetOnLongClickListener(IOnLongClickListener l)
        {
            longClickListener = l;
            LongClickable = true;
        }

        public virtual void SetOnTouchListener(IOnTouchListener l)
        {
            touchListener = l;
        }

        public void SetOnKeyListener(IOnKeyListener l)
        {
            keyListener = l;
        }

        /// <summary>True when the view or its code listens for clicks.</summary>
        public bool HasOnClickListeners => Click != null || clickListener != null;

        /// <summary>A tap: raises Click and the click listener, as a tap on the device would.</summary>
        public virtual bool PerformClick()
        {
            var handled = false;
            if (clickListener != null)
            {
                clickListener.OnClick(this);
                handled = true;
            }
            if (Click != null)
            {
                Click(this, EventArgs.Empty);
                handled = true;
            }
            return handled;
        }

        public virtual bool PerformLongClick()
        {
            var handled = false;
            if (longClickListener != null)
            {
                handled = longClickListener.OnLongClick(this);
            }
            if (LongClick != null)
            {
                var args = new LongClickEventArgs(true);
                LongClick(this, args);
                handled |= args.Handled;
            }
            return handled;
        }

        public virtual bool DispatchTouchEvent(MotionEvent e)
        {
            if (touchListener != null && touchListener.OnTouch(this, e))
            {
                return true;
            }
            if (Touch != null)
            {
                var args = new TouchEventArgs(true, e);
                Touch(this, args);
                if (args.Handled)
                {
                    return true;
                }
            }
            return OnTouchEvent(e);
        }

        public virtual bool OnTouchEvent(MotionEvent e)
        {
            return false;
        }

        public virtual bool DispatchKeyEvent(KeyEvent e)
        {
            if (keyListener != null && keyListener.OnKey(this, e.KeyCode, e))
            {
                return true;
            }
            return false;
        }

        public bool Post(Action action)
        {
            MainLoop.Instance.Post(action, 0, this, action);
            return true;
        }

        public bool Post(Java.Lang.IRunnable action)
        {
            MainLoop.Instance.Post(action.Run, 0, this, action);
            return true;
        }

        public bool PostDelayed(Action action, long delayMillis)
        {
            MainLoop.Instance.Post(action, delayMillis, this, action);
            return true;
        }

        public bool PostDelayed(Java.Lang.IRunnable action, long delayMillis)
        {
            MainLoop.Instance.Post(action.Run, delayMillis, this, action);
            return true;
        }

        public bool RemoveCallbacks(Action action)
        {
            MainLoop.Instance.Remove(this, action);
            return true;
        }

        public bool RemoveCallbacks(Java.Lang.IRunnable action)
        {
            MainLoop.Instance.Remove(this, action);
            return true;
        }

        public Android.Views.Animations.Animation Animation { get; private set; }

        public void StartAnimation(Android.Views.Animations.Animation animation)
        {
            Animation = animation;
            animation?.Initialize(Width, Height, 0, 0);
        }

        public void ClearAnimation()
        {
            Animation?.Reset();
            Animation = null;
        }

        public ViewPropertyAnimator Animate()
        {
            return new ViewPropertyAnimator(this);
        }

        /// <summary>Attaches this subtree to the window: OnAttachedToWindow for each view, observers merged into the window's, then a layout pass.</summary>
        internal void DispatchAttached()
        {
            if (IsAttachedToWindow)
            {
                return;
            }
            AttachCore();
            var root = RootView;
            var shared = root.ViewTreeObserver;
            foreach (var view in Descendants())
            {
                if (view != root && view.viewTreeObserver != null)
                {
                    shared.MergeFrom(view.viewTreeObserver);
                    view.viewTreeObserver = null;
                }
            }
            ScheduleLayout();
        }

        private void AttachCore()
        {
            if (IsAttachedToWindow)
            {
                return;
            }
            IsAttachedToWindow = true;
            OnAttachedToWindow();
            ViewAttachedToWindow?.Invoke(this, new ViewAttachedToWindowEventArgs(this));
            if (this is ViewGroup group)
            {
                foreach (var child in group.Children.ToList())
                {
                    child.AttachCore();
                }
            }
            LayoutChange?.Invoke(this, new LayoutChangeEventArgs(Left, Top, Right, Bottom, Left, Top, Right, Bottom));
        }

        internal void DispatchDetached()
        {
            if (!IsAttachedToWindow)
            {
                return;
            }
            if (this is ViewGroup group)
            {
                foreach (var child in group.Children.ToList())
                {
                    child.DispatchDetached();
                }
            }
            IsAttachedToWindow = false;
            OnDetachedFromWindow();
            ViewDetachedFromWindow?.Invoke(this, new ViewDetachedFromWindowEventArgs(this));
        }

        protected virtual void OnAttachedToWindow()
        {
        }

        protected virtual void OnDetachedFromWindow()
        {
        }

        protected virtual void OnFinishInflate()
        {
        }

        internal void DispatchFinishInflate()
        {
            OnFinishInflate();
        }

        protected virtual void OnMeasure(int widthMeasureSpec, int heightMeasureSpec)
        {
            SetMeasuredDimension(MeasureSpec.GetSize(widthMeasureSpec), MeasureSpec.GetSize(heightMeasureSpec));
        }

        protected void SetMeasuredDimension(int measuredWidth, int measuredHeight)
        {
            this.measuredWidth = measuredWidth;
            this.measuredHeight = measuredHeight;
        }

        public void Measure(int widthMeasureSpec, int heightMeasureSpec)
        {
            OnMeasure(widthMeasureSpec, heightMeasureSpec);
        }

        protected virtual void OnLayout(bool changed, int left, int top, int right, int bottom)
        {
        }

        /// <summary>
        /// The changed flag is always true, and OnSizeChanged and LayoutChange never run from here;
        /// Android raises them when the bounds change.
        /// </summary>
        public void Layout(int l, int t, int r, int b)
        {
            Left = l;
            Top = t;
            Right = r;
            Bottom = b;
            OnLayout(true, l, t, r, b);
        }

        protected virtual void OnSizeChanged(int w, int h, int oldw, int oldh)
        {
        }

        protected virtual void OnDraw(Canvas canvas)
        {
        }

        /// <summary>
        /// Only OnDraw runs: no background and no DispatchDraw for children, unlike Android.
        /// </summary>
        public virtual void Draw(Canvas canvas)
        {
            OnDraw(canvas);
        }

        protected virtual void DispatchDraw(Canvas canvas)
        {
        }

        public virtual void Invalidate()
        {
        }

        /// <summary>
        /// Empty, so no layout pass follows; here only attaching a view schedules one, where
        /// Android schedules a traversal.
        /// </summary>
        public virtual void RequestLayout()
        {
        }

        public void ForceLayout()
        {
        }

        /// <summary>
        /// Child order is left as it is, where Android moves the view to the end of its parent's
        /// children.
        /// </summary>
        public void BringToFront()
        {
        }

        /// <summary>
        /// Only the view's own X and Y with no parent offsets, where Android adds up the positions
        /// of every parent on screen.
        /// </summary>
        public void GetLocationOnScreen(int[] location)
        {
            location[0] = (int)GetX();
            location[1] = (int)GetY();
        }

        public void GetLocationInWindow(int[] location)
        {
            GetLocationOnScreen(location);
        }

        public void GetHitRect(Rect outRect)
        {
            outRect.Set(Left, Top, Right, Bottom);
        }

        public void GetDrawingRect(Rect outRect)
        {
            outRect.Set(ScrollX, ScrollY, ScrollX + Width, ScrollY + Height);
        }

        public bool GetGlobalVisibleRect(Rect r)
        {
            r.Set(Left, Top, Right, Bottom);
            return IsShown;
        }

        public void GetWindowVisibleDisplayFrame(Rect outRect)
        {
            var metrics = Resources.DisplayMetrics;
            outRect.Set(0, 0, metrics.WidthPixels, metrics.HeightPixels);
        }

        public override string ToString()
        {
            var name = AppResources.NameOf("Id", Id);
            return GetType().Name + (name == null ? string.Empty : "{" + name + "}");
        }

        public interface IOnClickListener : IJavaObject
        {
            void OnClick(View v);
        }

        public interface IOnLongClickListener : IJavaObject
        {
            bool OnLongClick(View v);
        }

        public interface IOnTouchListener : IJavaObject
        {
            bool OnTouch(View v, MotionEvent e);
        }

        public interface IOnKeyListener : IJavaObject
        {
            bool OnKey(View v, Keycode keyCode, KeyEvent e);
        }

        public class LongClickEventArgs : EventArgs
        {
            public LongClickEventArgs(bool handled)
            {
                Handled = handled;
            }

            public bool Handled { get; set; }
        }

        public class TouchEventArgs : EventArgs
        {
            public TouchEventArgs(bool handled, MotionEvent e)
            {
                Handled = handled;
                Event = e;
            }

            public bool Handled { get; set; }

            public MotionEvent Event { get; }
        }

        public class FocusChangeEventArgs : EventArgs
        {
            public FocusChangeEventArgs(bool hasFocus)
            {
                HasFocus = hasFocus;
            }

            public bool HasFocus { get; }
        }

        public class LayoutChangeEventArgs : EventArgs
        {
            public LayoutChangeEventArgs(int left, int top, int right, int bottom, int oldLeft, int oldTop, int oldRight, int oldBottom)
            {
                Left = left;
                Top = top;
                Right = right;
                Bottom = bottom;
                OldLeft = oldLeft;
                OldTop = oldTop;
                OldRight = oldRight;
                OldBottom = oldBottom;
            }

            public int Left { get; }

            public int Top { get; }

            public int Right { get; }

            public int Bottom { get; }

            public int OldLeft { get; }

            public int OldTop { get; }

            public int OldRight { get; }

            public int OldBottom { get; }
        }

        public class ScrollChangeEventArgs : EventArgs
        {
            public ScrollChangeEventArgs(View v, int scrollX, int scrollY, int oldScrollX, int oldScrollY)
            {
                V = v;
                ScrollX = scrollX;
                ScrollY = scrollY;
                OldScrollX = oldScrollX;
                OldScrollY = oldScrollY;
            }

            public View V { get; }

            public int ScrollX { get; }

            public int ScrollY { get; }

            public int OldScrollX { get; }

            public int OldScrollY { get; }
        }

        public class ViewAttachedToWindowEventArgs : EventArgs
        {
            public ViewAttachedToWindowEventArgs(View attachedView)
            {
                AttachedView = attachedView;
            }

            public View AttachedView { get; }
        }

        public class ViewDetachedFromWindowEventArgs : EventArgs
        {
            public ViewDetachedFromWindowEventArgs(View detachedView)
            {
                DetachedView = detachedView;
            }

            public View DetachedView { get; }
        }
    }

    /// <summary>Lets a class name the nested View.IOnClickListener in its base list.</summary>
    public interface IOnClickListener : View.IOnClickListener
    {
    }

    public partial class ViewGroup : View, IViewParent, IViewManager
    {
        private readonly List<View> children = new List<View>();

        public ViewGroup(Context context)
            : base(context)
        {
        }

        public ViewGroup(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
        }

        public ViewGroup(Context context, IAttributeSet attrs, int defStyleAttr)
            : base(context, attrs, defStyleAttr)
        {
        }

        public ViewGroup(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes)
            : base(context, attrs, defStyleAttr, defStyleRes)
        {
        }

        protected ViewGroup(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }

        /// <summary>The children, in order (the host's view of the tree).</summary>
        public IReadOnlyList<View> Children => children;

        public int ChildCount => children.Count;

        public bool ClipChildren { get; private set; } = true;

        public void SetClipChildren(bool clipChildren) => ClipChildren = clipChildren;

        public void SetClipToPadding(bool clipToPadding)
        {
        }

        public View FocusedChild => children.FirstOrDefault(c => c.HasFocus);

        public event EventHandler<ChildViewAddedEventArgs> ChildViewAdded;

        public View GetChildAt(int index)
        {
            return index >= 0 && index < children.Count ? children[index] : null;
        }

        public int IndexOfChild(View child)
        {
            return children.IndexOf(child);
        }

        public virtual void AddView(View child)
        {
            AddView(child, -1);
        }

        public virtual void AddView(View child, int index)
        {
            AddView(child, index, child?.LayoutParameters ?? GenerateDefaultLayoutParams());
        }

        public virtual void AddView(View child, int width, int height)
        {
            AddView(child, -1, new LayoutParams(width, height));
        }

        public virtual void AddView(View child, LayoutParams @params)
        {
            AddView(child, -1, @params);
        }

        public virtual void AddView(View child, int index, LayoutParams @params)
        {
            if (child == null)
            {
                throw new Java.Lang.IllegalArgumentException("Cannot add a null child view to a ViewGroup");
            }
            if (child.Parent != null)
            {
                throw new Java.Lang.IllegalStateException("The specified child already has a parent. You must call removeView() on the child's parent first.");
            }
            if (@params != null)
            {
                child.LayoutParameters = CheckLayoutParams(@params) ? @params : GenerateLayoutParams(@params);
            }
            if (index < 0 || index > children.Count)
            {
                children.Add(child);
            }
            else
            {
                children.Insert(index, child);
            }
            child.Parent = this;
            OnViewAdded(child);
            ChildViewAdded?.Invoke(this, new ChildViewAddedEventArgs(this, child));
            if (IsAttachedToWindow)
            {
                child.DispatchAttached();
            }
        }

        protected virtual LayoutParams GenerateDefaultLayoutParams()
        {
            // A MarginLayoutParams, where Android's plain ViewGroup makes a
            // ViewGroup.LayoutParams; a cast to MarginLayoutParams that fails on a device works
            // here.
            return new MarginLayoutParams(LayoutParams.WrapContent, LayoutParams.WrapContent);
        }

        /// <summary>The layout params a child written in a layout gets (its layout_* attributes).</summary>
        public virtual LayoutParams GenerateLayoutParams(IAttributeSet attrs)
        {
            // Likewise a MarginLayoutParams; Android's plain ViewGroup reads only width and height
            // into a ViewGroup.LayoutParams.
            return new MarginLayoutParams(Context, attrs);
        }

        protected virtual LayoutParams GenerateLayoutParams(LayoutParams p)
        {
            return p;
        }

        protected virtual bool CheckLayoutParams(LayoutParams p)
        {
            return p != null;
        }

        public virtual void OnViewAdded(View child)
        {
        }

        public virtual void OnViewRemoved(View child)
        {
        }

        public virtual void RemoveView(View view)
        {
            var index = children.IndexOf(view);
            if (index >= 0)
            {
                RemoveViewAt(index);
            }
        }

        public virtual void RemoveViewAt(int index)
        {
            var child = children[index];
            children.RemoveAt(index);
            child.Parent = null;
            child.DispatchDetached();
            OnViewRemoved(child);
        }

        public virtual void RemoveAllViews()
        {
            while (children.Count > 0)
            {
                RemoveViewAt(children.Count - 1);
            }
        }

        public void RemoveAllViewsInLayout()
        {
            RemoveAllViews();
        }

        public void RemoveViews(int start, int count)
        {
            for (var i = 0; i < count && start < children.Count; i++)
            {
                RemoveViewAt(start);
            }
        }

        public virtual void UpdateViewLayout(View view, LayoutParams @params)
        {
            view.LayoutParameters = @params;
        }

        public virtual void RequestDisallowInterceptTouchEvent(bool disallowIntercept)
        {
        }

        public virtual bool OnInterceptTouchEvent(MotionEvent ev)
        {
            return false;
        }

        public virtual bool OnInterceptHoverEvent(MotionEvent e)
        {
            return false;
        }

        /// <summary>
        /// Children never see the event and OnInterceptTouchEvent is never asked; Android passes
        /// the event to the child under it.
        /// </summary>
        public override bool DispatchTouchEvent(MotionEvent e)
        {
            return base.DispatchTouchEvent(e);
        }

        public class ChildViewAddedEventArgs : EventArgs
        {
            public ChildViewAddedEventArgs(View parent, View child)
            {
                Parent = parent;
                Child = child;
            }

            public View Parent { get; }

            public View Child { get; }
        }

        public class LayoutParams : Java.Lang.Object
        {
            public const int MatchParent = -1;
            public const int FillParent = -1;
            public const int WrapContent = -2;

            public LayoutParams(int width, int height)
            {
                Width = width;
                Height = height;
            }

            public LayoutParams(LayoutParams source)
                : this(source?.Width ?? WrapContent, source?.Height ?? WrapContent)
            {
            }

            public LayoutParams(Context context, IAttributeSet attrs)
                : this(Inflater.LayoutSize(attrs?.GetAttributeValue("layout_width")), Inflater.LayoutSize(attrs?.GetAttributeValue("layout_height")))
            {
            }

            public int Width { get; set; }

            public int Height { get; set; }
        }

        public class MarginLayoutParams : LayoutParams
        {
            public MarginLayoutParams(int width, int height)
                : base(width, height)
            {
            }

            public MarginLayoutParams(LayoutParams source)
                : base(source)
            {
                if (source is MarginLayoutParams margins)
                {
                    SetMargins(margins.LeftMargin, margins.TopMargin, margins.RightMargin, margins.BottomMargin);
                }
            }

            public MarginLayoutParams(Context context, IAttributeSet attrs)
                : base(context, attrs)
            {
                if (attrs == null)
                {
                    return;
                }
                int Margin(string name, int fallback)
                {
                    var value = attrs.GetAttributeValue(name);
                    return value == null ? fallback : (int)AppResources.ParseDimension(value);
                }
                var all = Margin("layout_margin", 0);
                LeftMargin = Margin("layout_marginLeft", Margin("layout_marginStart", Margin("layout_marginHorizontal", all)));
                RightMargin = Margin("layout_marginRight", Margin("layout_marginEnd", Margin("layout_marginHorizontal", all)));
                TopMargin = Margin("layout_marginTop", Margin("layout_marginVertical", all));
                BottomMargin = Margin("layout_marginBottom", Margin("layout_marginVertical", all));
            }

            public int LeftMargin { get; set; }

            public int TopMargin { get; set; }

            public int RightMargin { get; set; }

            public int BottomMargin { get; set; }

            public int MarginStart
            {
                get => LeftMargin;
                set => LeftMargin = value;
            }

            public int MarginEnd
            {
                get => RightMargin;
                set => RightMargin = value;
            }

            public void SetMargins(int left, int top, int right, int bottom)
            {
                LeftMargin = left;
                TopMargin = top;
                RightMargin = right;
                BottomMargin = bottom;
            }
        }
    }

    public class ViewTreeObserver : Java.Lang.Object
    {
        private readonly List<IOnGlobalLayoutListener> globalLayoutListeners = new List<IOnGlobalLayoutListener>();
        private readonly List<IOnScrollChangedListener> scrollChangedListeners = new List<IOnScrollChangedListener>();

        /// <summary>
        /// Always true, even for an observer merged into the window's by DispatchAttached; Android
        /// reports false once an observer is merged away.
        /// </summary>
        public bool IsAlive => true;

        public event EventHandler GlobalLayout;

        public event EventHandler ScrollChanged;

        public void AddOnGlobalLayoutListener(IOnGlobalLayoutListener listener) => globalLayoutListeners.Add(listener);

        public void RemoveOnGlobalLayoutListener(IOnGlobalLayoutListener victim) => globalLayoutListeners.Remove(victim);

        public void RemoveGlobalOnLayoutListener(IOnGlobalLayoutListener victim) => globalLayoutListeners.Remove(victim);

        public void AddOnScrollChangedListener(IOnScrollChangedListener listener) => scrollChangedListeners.Add(listener);

        public void RemoveOnScrollChangedListener(IOnScrollChangedListener listener) => scrollChangedListeners.Remove(listener);

        /// <summary>Runs once the view is attached (the one "layout pass" of the plain screen).</summary>
        internal void DispatchGlobalLayout()
        {
            foreach (var listener in globalLayoutListeners.ToList())
            {
                listener.OnGlobalLayout();
            }
            GlobalLayout?.Invoke(this, EventArgs.Empty);
        }

        internal void MergeFrom(ViewTreeObserver other)
        {
            globalLayoutListeners.AddRange(other.globalLayoutListeners);
            scrollChangedListeners.AddRange(other.scrollChangedListeners);
            GlobalLayout += other.GlobalLayout;
            ScrollChanged += other.ScrollChanged;
        }

        public void DispatchOnScrollChanged()
        {
            foreach (var listener in scrollChangedListeners.ToList())
            {
                listener.OnScrollChanged();
            }
            ScrollChanged?.Invoke(this, EventArgs.Empty);
        }

        public interface IOnGlobalLayoutListener : IJavaObject
        {
            void OnGlobalLayout();
        }

        public interface IOnScrollChangedListener : IJavaObject
        {
            void OnScrollChanged();
        }
    }

    /// <summary>Animations end at once: the end values are set and the end action runs on the main loop.</summary>
    public class ViewPropertyAnimator : Java.Lang.Object
    {
        private readonly View view;
        private readonly List<Action> changes = new List<Action>();
        private Action endAction;
        private Action startAction;

        internal ViewPropertyAnimator(View view)
        {
            this.view = view;
            MainLoop.Instance.Post(Start, 0, view, this);
        }

        public long Duration { get; private set; }

        private ViewPropertyAnimator Change(Action change)
        {
            changes.Add(change);
            return this;
        }

        public ViewPropertyAnimator Alpha(float value) => Change(() => view.Alpha = value);

        public ViewPropertyAnimator AlphaBy(float value) => Change(() => view.Alpha += value);

        public ViewPropertyAnimator ScaleX(float value) => Change(() => view.ScaleX = value);

        public ViewPropertyAnimator ScaleY(float value) => Change(() => view.ScaleY = value);

        public ViewPropertyAnimator ScaleXBy(float value) => Change(() => view.ScaleX += value);

        public ViewPropertyAnimator ScaleYBy(float value) => Change(() => view.ScaleY += value);

        public ViewPropertyAnimator Rotation(float value) => Change(() => view.Rotation = value);

        public ViewPropertyAnimator RotationBy(float value) => Change(() => view.Rotation += value);

        public ViewPropertyAnimator TranslationX(float value) => Change(() => view.TranslationX = value);

        public ViewPropertyAnimator TranslationY(float value) => Change(() => view.TranslationY = value);

        public ViewPropertyAnimator TranslationYBy(float value) => Change(() => view.TranslationY += value);

        public ViewPropertyAnimator X(float value) => Change(() => view.SetX(value));

        public ViewPropertyAnimator Y(float value) => Change(() => view.SetY(value));

        public ViewPropertyAnimator SetDuration(long duration)
        {
            Duration = duration;
            return this;
        }

        /// <summary>
        /// Delay, interpolator and listener are ignored: changes apply at once and a listener is
        /// never called, unlike Android.
        /// </summary>
        public ViewPropertyAnimator SetStartDelay(long delay) => this;

        public ViewPropertyAnimator SetInterpolator(Android.Animation.ITimeInterpolator interpolator) => this;

        public ViewPropertyAnimator SetListener(Android.Animation.Animator.IAnimatorListener listener) => this;

        public ViewPropertyAnimator WithEndAction(Action action)
        {
            endAction = action;
            return this;
        }

        public ViewPropertyAnimator WithEndAction(Java.Lang.IRunnable runnable)
        {
            endAction = runnable.Run;
            return this;
        }

        public ViewPropertyAnimator WithStartAction(Action action)
        {
            startAction = action;
            return this;
        }

        public void Start()
        {
            MainLoop.Instance.Remove(view, this);
            var start = startAction;
            var end = endAction;
            var pending = changes.ToList();
            startAction = null;
            endAction = null;
            changes.Clear();
            start?.Invoke();
            foreach (var change in pending)
            {
                change();
            }
            end?.Invoke();
        }

        public void Cancel()
        {
            MainLoop.Instance.Remove(view, this);
            changes.Clear();
            endAction = null;
        }
    }

    public interface IWindowManager : IViewManager
    {
        Display DefaultDisplay { get; }
    }

    internal sealed class WindowManagerImpl : Java.Lang.Object, IWindowManager
    {
        public Display DefaultDisplay => Display.Default;

        /// <summary>
        /// Does nothing, so no window is added, where Android shows the view in a new window.
        /// </summary>
        public void AddView(View view, ViewGroup.LayoutParams @params)
        {
        }

        public void RemoveView(View view)
        {
        }

        public void UpdateViewLayout(View view, ViewGroup.LayoutParams @params)
        {
        }
    }

    public class WindowManagerLayoutParams : ViewGroup.LayoutParams
    {
        public WindowManagerLayoutParams()
            : base(MatchParent, MatchParent)
        {
        }

        public WindowManagerFlags Flags { get; set; }

        public GravityFlags Gravity { get; set; }

        public float DimAmount { get; set; }

        public int WindowAnimations { get; set; }

        public SoftInput SoftInputMode { get; set; }

        public int X { get; set; }

        public int Y { get; set; }

        public float ScreenBrightness { get; set; } = -1f;
    }

    /// <summary>The plain screen: 1080x1920, portrait.</summary>
    public class Display : Java.Lang.Object
    {
        internal static readonly Display Default = new Display();

        public int DisplayId => 0;

        public SurfaceOrientation Rotation => SurfaceOrientation.Rotation0;

        public void GetSize(Point outSize)
        {
            outSize.X = 1080;
            outSize.Y = 1920;
        }

        public void GetRealSize(Point outSize)
        {
            outSize.X = 1080;
            outSize.Y = 1920;
        }

        public void GetMetrics(DisplayMetrics outMetrics)
        {
            outMetrics.SetTo(new DisplayMetrics());
        }

        public void GetRealMetrics(DisplayMetrics outMetrics)
        {
            outMetrics.SetTo(new DisplayMetrics());
        }
    }

    /// <summary>An activity's or dialog's window: holds its decor view, flags and attributes.</summary>
    public class Window : Java.Lang.Object
    {
        private readonly Context context;
        private readonly Android.Widget.FrameLayout decor;

        public Window(Context context)
        {
            this.context = context;
            decor = new Android.Widget.FrameLayout(context) { Id = Android.Host.Inflater.ContentId };
        }

        public Context Context => context;

        public View DecorView => decor;

        internal Android.Widget.FrameLayout Content => decor;

        public WindowManagerLayoutParams Attributes { get; set; } = new WindowManagerLayoutParams();

        public SoftInput SoftInputMode { get; private set; }

        public View CurrentFocus => decor.FindFocus();

        public Drawable BackgroundDrawable { get; private set; }

        public Color StatusBarColor { get; private set; }

        public Color NavigationBarColor { get; private set; }

        public IWindowManager WindowManager => new WindowManagerImpl();

        public long StartTime { get; set; }

        public long EndTime { get; set; }

        public View FindViewById(int id)
        {
            return decor.FindViewById(id);
        }

        public T FindViewById<T>(int id) where T : View
        {
            return decor.FindViewById<T>(id);
        }

        public void SetContentView(int layoutResID)
        {
            decor.RemoveAllViews();
            LayoutInflater.From(context).Inflate(layoutResID, decor, true);
        }

        public void SetContentView(View view)
        {
            decor.RemoveAllViews();
            if (view.Parent is ViewGroup parent)
            {
                parent.RemoveView(view);
            }
            decor.AddView(view);
        }

        public void AddFlags(WindowManagerFlags flags)
        {
            Attributes.Flags |= flags;
        }

        public void ClearFlags(WindowManagerFlags flags)
        {
            Attributes.Flags &= ~flags;
        }

        public void SetFlags(WindowManagerFlags flags, WindowManagerFlags mask)
        {
            Attributes.Flags = (Attributes.Flags & ~mask) | (flags & mask);
        }

        public void SetSoftInputMode(SoftInput mode)
        {
            SoftInputMode = mode;
        }

        public void SetLayout(int width, int height)
        {
            Attributes.Width = width;
            Attributes.Height = height;
        }

        public void SetGravity(GravityFlags gravity)
        {
            Attributes.Gravity = gravity;
        }

        public void SetBackgroundDrawable(Drawable drawable)
        {
            BackgroundDrawable = drawable;
        }

        public void SetBackgroundDrawableResource(int resId)
        {
            BackgroundDrawable = context.Resources.GetDrawable(resId);
        }

        public void SetStatusBarColor(Color color)
        {
            StatusBarColor = color;
        }

        public void SetNavigationBarColor(Color color)
        {
            NavigationBarColor = color;
        }

        public void SetWindowAnimations(int resId)
        {
            Attributes.WindowAnimations = resId;
        }

        public void SetDimAmount(float amount)
        {
            Attributes.DimAmount = amount;
        }

        public bool RequestFeature(WindowFeatures featureId)
        {
            // Always true, even after content is set, where Android throws AndroidRuntimeException
            // for a feature requested once content is added.
            return true;
        }

        public void SetTitle(string title)
        {
        }
    }

    public abstract class ActionMode : Java.Lang.Object
    {
        public abstract IMenu Menu { get; }

        public abstract string Title { get; set; }

        public abstract void Finish();

        public abstract void Invalidate();

        public interface ICallback : IJavaObject
        {
            bool OnActionItemClicked(ActionMode mode, IMenuItem item);

            bool OnCreateActionMode(ActionMode mode, IMenu menu);

            void OnDestroyActionMode(ActionMode mode);

            bool OnPrepareActionMode(ActionMode mode, IMenu menu);
        }
    }

    public interface ISurfaceHolder : IJavaObject
    {
        bool IsCreating { get; }

        Surface Surface { get; }

        void AddCallback(ISurfaceHolderCallback callback);

        void RemoveCallback(ISurfaceHolderCallback callback);

        void SetFixedSize(int width, int height);
    }

    public interface ISurfaceHolderCallback : IJavaObject
    {
        void SurfaceChanged(ISurfaceHolder holder, Format format, int width, int height);

        void SurfaceCreated(ISurfaceHolder holder);

        void SurfaceDestroyed(ISurfaceHolder holder);
    }

    public class Surface : Java.Lang.Object
    {
        public Surface(SurfaceTexture surfaceTexture)
        {
            SurfaceTexture = surfaceTexture;
        }

        public SurfaceTexture SurfaceTexture { get; }

        public bool IsValid => false;

        public void Release()
        {
        }
    }

    /// <summary>A drawing surface that never gets created on the plain screen.</summary>
    public class SurfaceView : View
    {
        private readonly SurfaceHolder holder = new SurfaceHolder();

        public SurfaceView(Context context)
            : base(context)
        {
        }

        public SurfaceView(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
        }

        public SurfaceView(Context context, IAttributeSet attrs, int defStyleAttr)
            : base(context, attrs, defStyleAttr)
        {
        }

        public ISurfaceHolder Holder => holder;

        private sealed class SurfaceHolder : Java.Lang.Object, ISurfaceHolder
        {
            private readonly List<ISurfaceHolderCallback> callbacks = new List<ISurfaceHolderCallback>();

            public bool IsCreating => false;

            public Surface Surface => null;

            public void AddCallback(ISurfaceHolderCallback callback) => callbacks.Add(callback);

            public void RemoveCallback(ISurfaceHolderCallback callback) => callbacks.Remove(callback);

            public void SetFixedSize(int width, int height)
            {
            }
        }
    }

    /// <summary>A texture surface that never becomes available on the plain screen.</summary>
    public class TextureView : View
    {
        public TextureView(Context context)
            : base(context)
        {
        }

        public TextureView(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
        }

        public TextureView(Context context, IAttributeSet attrs, int defStyleAttr)
            : base(context, attrs, defStyleAttr)
        {
        }

        public bool IsAvailable => false;

        public SurfaceTexture SurfaceTexture => null;

        public ISurfaceTextureListener SurfaceTextureListener { get; set; }

        public void SetTransform(Matrix transform)
        {
        }

        public interface ISurfaceTextureListener : IJavaObject
        {
            void OnSurfaceTextureAvailable(SurfaceTexture surface, int width, int height);

            bool OnSurfaceTextureDestroyed(SurfaceTexture surface);

            void OnSurfaceTextureSizeChanged(SurfaceTexture surface, int width, int height);

            void OnSurfaceTextureUpdated(SurfaceTexture surface);
        }
    }
}
