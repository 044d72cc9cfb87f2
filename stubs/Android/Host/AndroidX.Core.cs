// Stands in for AndroidX.Core (App, Content, Content.Resources, View, Widget) and
// Plugin.CurrentActivity: the compat helpers forward to the platform stand-ins; notifications are
// kept by the notification manager and nothing is shown.
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Host;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace AndroidX.Core.App
{
    public class ActivityCompat : AndroidX.Core.Content.ContextCompat
    {
        public static bool ShouldShowRequestPermissionRationale(Android.App.Activity activity, string permission)
        {
            return activity.ShouldShowRequestPermissionRationale(permission);
        }

        public static void RequestPermissions(Android.App.Activity activity, string[] permissions, int requestCode)
        {
            activity.RequestPermissions(permissions, requestCode);
        }

        public static void FinishAffinity(Android.App.Activity activity)
        {
            activity.FinishAffinity();
        }
    }

    public class NotificationCompat : Java.Lang.Object
    {
        public const int PriorityDefault = 0;
        public const int PriorityHigh = 1;
        public const int PriorityMax = 2;

        public abstract class Style : Java.Lang.Object
        {
        }

        public class BigTextStyle : Style
        {
            public string Text { get; private set; }

            public BigTextStyle BigText(string text)
            {
                Text = text;
                return this;
            }
        }

        /// <summary>Keeps what it is given; Build makes a notification the manager keeps.</summary>
        public class Builder : Java.Lang.Object
        {
            public Builder(Context context)
            {
                Context = context;
            }

            public Builder(Context context, string channelId)
            {
                Context = context;
                ChannelId = channelId;
            }

            public Context Context { get; }

            public string ChannelId { get; private set; }

            public string Title { get; private set; }

            public string Text { get; private set; }

            public string SubText { get; private set; }

            public PendingIntent ContentIntent { get; private set; }

            public Builder SetChannelId(string channelId)
            {
                ChannelId = channelId;
                return this;
            }

            public Builder SetContentTitle(string title)
            {
                Title = title;
                return this;
            }

            public Builder SetContentText(string text)
            {
                Text = text;
                return this;
            }

            public Builder SetSubText(string text)
            {
                SubText = text;
                return this;
            }

            public Builder SetContentIntent(PendingIntent intent)
            {
                ContentIntent = intent;
                return this;
            }

            /// <summary>
            /// These setters ignore their arguments and keep nothing, unlike AndroidX, whose
            /// builder records each one for the notification.
            /// </summary>
            public Builder SetAutoCancel(bool autoCancel) => this;

            public Builder SetColor(int argb) => this;

            public Builder SetSmallIcon(int icon) => this;

            public Builder SetLargeIcon(Bitmap icon) => this;

            public Builder SetLights(int argb, int onMs, int offMs) => this;

            public Builder SetSound(Android.Net.Uri sound) => this;

            public Builder SetVibrate(long[] pattern) => this;

            public Builder SetStyle(Style style) => this;

            public Builder SetPriority(int priority) => this;

            public Notification Build()
            {
                // Only the title, text and content intent reach the notification. The channel and
                // subtext stay on the builder, while AndroidX carries them into the notification.
                return new Notification { Title = Title, Text = Text, ContentIntent = ContentIntent };
            }
        }
    }
}

namespace AndroidX.Core.Content
{
    public class ContextCompat : Java.Lang.Object
    {
        public static Android.Content.PM.Permission CheckSelfPermission(Context context, string permission)
        {
            return context.CheckSelfPermission(permission);
        }

        public static Color GetColor(Context context, int id)
        {
            return context.Resources.GetColor(id, null);
        }

        public static Drawable GetDrawable(Context context, int id)
        {
            return context.Resources.GetDrawable(id, null);
        }

        public static Android.Content.Res.ColorStateList GetColorStateList(Context context, int id)
        {
            return context.Resources.GetColorStateList(id);
        }

        /// <summary>Runs commands on the main loop.</summary>
        public static Java.Util.Concurrent.IExecutor GetMainExecutor(Context context)
        {
            return new MainExecutor();
        }

        public static void StartActivity(Context context, Intent intent, Android.OS.Bundle options)
        {
            context.StartActivity(intent, options);
        }

        private sealed class MainExecutor : Java.Lang.Object, Java.Util.Concurrent.IExecutor
        {
            public void Execute(Java.Lang.IRunnable command)
            {
                MainLoop.Instance.Post(command.Run);
            }
        }
    }

    /// <summary>Shares a file as a content URI of the app's provider.</summary>
    public class FileProvider : Java.Lang.Object
    {
        public static Android.Net.Uri GetUriForFile(Context context, string authority, Java.IO.File file)
        {
            // The URI is built from the authority and the file's name alone, dropping its
            // directory and checking no configured path. AndroidX maps the file through the
            // provider's path configuration and throws IllegalArgumentException for a file outside
            // it.
            return Android.Net.Uri.Parse("content://" + authority + "/files/" + Uri.EscapeDataString(file.Name));
        }
    }
}

namespace AndroidX.Core.Content.Resources
{
    public class ResourcesCompat : Java.Lang.Object
    {
        public static Drawable GetDrawable(Android.Content.Res.Resources res, int id, Android.Content.Res.Resources.Theme theme)
        {
            return res.GetDrawable(id, theme);
        }

        public static Color GetColor(Android.Content.Res.Resources res, int id, Android.Content.Res.Resources.Theme theme)
        {
            return res.GetColor(id, theme);
        }

        /// <summary>Fonts are not loaded: the default typeface stands in for every font resource.</summary>
        public static Typeface GetFont(Context context, int id)
        {
            return Typeface.Default;
        }
    }
}

namespace AndroidX.Core.OS
{
    /// <summary>The app only imports this namespace.</summary>
    public static class BuildCompat
    {
        /// <summary>
        /// This is fixed at true here whatever the device; AndroidX answers from the running
        /// platform's version.
        /// </summary>
        public static bool IsAtLeastR => true;
    }
}

namespace AndroidX.Core.View.Accessibility
{
    /// <summary>The app only imports this namespace.</summary>
    public class AccessibilityNodeInfoCompat : Java.Lang.Object
    {
    }
}

namespace AndroidX.Core.View
{
    public static class GravityCompat
    {
        public const int Start = 8388611;
        public const int End = 8388613;
    }

    public static class ViewCompat
    {
        public static ViewPropertyAnimator Animate(Android.Views.View view)
        {
            return view.Animate();
        }

        public static void SetElevation(Android.Views.View view, float elevation)
        {
            view.Elevation = elevation;
        }

        public static void SetBackgroundTintList(Android.Views.View view, Android.Content.Res.ColorStateList tintList)
        {
            view.BackgroundTintList = tintList;
        }

        public static bool IsAttachedToWindow(Android.Views.View view) => view.IsAttachedToWindow;

        /// <summary>
        /// This body is empty here; AndroidX turns the view's nested scrolling on or off.
        /// </summary>
        public static void SetNestedScrollingEnabled(Android.Views.View view, bool enabled)
        {
        }
    }
}

namespace AndroidX.Core.Widget
{
    public class NestedScrollView : FrameLayout
    {
        public NestedScrollView(Context context)
            : base(context)
        {
        }

        public NestedScrollView(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
        }

        public NestedScrollView(Context context, IAttributeSet attrs, int defStyleAttr)
            : base(context, attrs, defStyleAttr)
        {
        }

        protected NestedScrollView(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }

        public bool FillViewport { get; set; }

        public bool SmoothScrollingEnabled { get; set; } = true;

        public bool FullScroll(FocusSearchDirection direction)
        {
            ScrollTo(0, direction == FocusSearchDirection.Up ? 0 : Math.Max(0, GetChildAt(0)?.Height ?? 0));
            return true;
        }

        public void SmoothScrollTo(int x, int y)
        {
            // This jumps at once, where AndroidX animates the scroll.
            ScrollTo(x, y);
        }

        public override void ScrollTo(int x, int y)
        {
            base.ScrollTo(x, y);
            ViewTreeObserver.DispatchOnScrollChanged();
        }
    }

    public static class TextViewCompat
    {
        public static void SetTextAppearance(TextView textView, int resId)
        {
            textView.SetTextAppearance(resId);
        }
    }

    public static class CompoundButtonCompat
    {
        public static void SetButtonTintList(CompoundButton button, Android.Content.Res.ColorStateList tint)
        {
            button.ButtonTintList = tint;
        }
    }
}

namespace Plugin.CurrentActivity
{
    public interface ICurrentActivity
    {
        Activity Activity { get; set; }

        Context AppContext { get; }

        void Init(Application application);

        void Init(Activity activity, Android.OS.Bundle bundle);
    }

    /// <summary>The current activity, as the host's activity stack knows it.</summary>
    public static class CrossCurrentActivity
    {
        public static ICurrentActivity Current { get; } = new CurrentActivityImpl();

        private sealed class CurrentActivityImpl : ICurrentActivity
        {
            private Activity activity;

            public Activity Activity
            {
                get => Device.CurrentActivity ?? activity;
                set => activity = value;
            }

            public Context AppContext => Android.App.Application.Context;

            public void Init(Application application)
            {
            }

            public void Init(Activity value, Android.OS.Bundle bundle)
            {
                activity = value;
            }
        }
    }
}
