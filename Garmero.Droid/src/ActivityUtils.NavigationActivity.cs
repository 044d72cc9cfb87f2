/*
 * Static helpers that drive the app's shared navigation activity,
 * GarmeroAndroid.NavigationActivityInstance. They swap fragments, recreate activities, show or
 * hide the soft keyboard and style the system bars. Several entry points check that shared
 * instance for null and silently do nothing when it is absent. The generic ChangeFragment overload
 * builds a fragment from a list of bundles, and keys in the first bundle decide whether it goes
 * through a show/hide call or a normal fragment change. Failures in result handling, recreation
 * and activity lookup are reported through MobileAlertManager instead of being rethrown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using Garmero.Core;
using Garmero.Core.Managers;

namespace Garmero.Droid
{
    public static partial class ActivityUtils
    {
        public static Intent Previous;

        public static void OnActivityResult(Activity activity, int requestCode, Result resultCode, Intent data, Action SuccessAction)
        {
            try
            {
                // Delegates to ActivityResult with a fresh handler for each call; any exception
                // there is reported rather than escaping into the activity's result callback.
                ActivityResult.OnActivityResult(new OnActivityResultHandler(), activity, requestCode, resultCode, data, SuccessAction);
            }
            catch (Exception e)
            {
                MobileAlertManager.Alert(e, "ActivityUtils.OnActivityResult");
            }
        }

        public static void Recreate()
        {
            if (GarmeroAndroid.NavigationActivityInstance != null)
            {
                GarmeroAndroid.NavigationActivityInstance.Recreate();
            }
        }

        public static void HideKeyboard(Activity activity)
        {
            // Hiding needs the focused view's window token; with nothing focused there is no
            // token, so the call is skipped.
            if (activity.CurrentFocus != null)
            {
                var imm = (InputMethodManager)activity.GetSystemService(Context.InputMethodService);
                imm.HideSoftInputFromWindow(activity.CurrentFocus.WindowToken, HideSoftInputFlags.None);
            }
        }

        public static void ShowKeyboard(Activity activity)
        {
            if (activity.CurrentFocus != null)
            {
                var imm = (InputMethodManager)activity.GetSystemService(Context.InputMethodService);
                // ToggleSoftInput flips the current state, so calling this while the keyboard is
                // already showing hides it.
                imm.ToggleSoftInput(ShowFlags.Implicit, HideSoftInputFlags.None);
            }
        }

        public static void ShowKeyboard(Activity activity, View view)
        {
            // Unlike the one-argument overload, this targets the given view and does not depend on
            // the activity having focus.
            var imm = (InputMethodManager)activity.GetSystemService(Context.InputMethodService);
            imm.ShowSoftInput(view, ShowFlags.Implicit);
        }

        public static void HideKeyboard(Activity activity, View view)
        {
            var imm = (InputMethodManager)activity.GetSystemService(Context.InputMethodService);
            imm.HideSoftInputFromWindow(view.WindowToken, HideSoftInputFlags.None);
        }

        public static void ChangeFragment(BaseFragment fragment)
        {
            if (ObjectUtils.IsNull(GarmeroAndroid.NavigationActivityInstance))
            {
                return;
            }

            GarmeroAndroid.NavigationActivityInstance.ChangeFragment(fragment, shouldRemoveAllPreviousFragments: false);
        }

        /**
         *  Method and Parameter MUST have the same type
         */
        public static void ChangeFragment<FragmentType>(List<Bundle> listBundle) where FragmentType : BaseFragment
        {
            // Only the first bundle steers navigation through its tab, parentFragment and
            // loadWithParent keys, while every bundle is merged into the arguments below. An empty
            // list yields null here, which skips those branches.
            Bundle firstBundle = listBundle.FirstOrDefault();
            // Activator.CreateInstance needs FragmentType to have a public parameterless
            // constructor and throws otherwise.
            var fragment = Activator.CreateInstance(typeof(FragmentType)) as BaseFragment;

            if (firstBundle != null && firstBundle.GetString("tab", null) != null)
            {
                // The tab string must match a SideBarTabId member name; for example "SUBSCRIPTION"
                // parses to SideBarTabId.SUBSCRIPTION. Enum.Parse throws on any other value, and
                // the shared instance is not null-checked on this path.
                SideBarTabId tabId = (SideBarTabId)Enum.Parse(typeof(SideBarTabId), firstBundle.GetString("tab"));
                // Pops back-stack entries for that tab through PopBackStackWhileMatching before
                // the new fragment is shown.
                GarmeroAndroid.NavigationActivityInstance.mFragmentManager.PopBackStackWhileMatching(tabId);
            }

            if (fragment != null)
            {
                // PutAll replaces existing keys, so a later bundle overwrites an earlier one that
                // uses the same key.
                foreach (Bundle bundleItem in listBundle)
                {
                    fragment.mTempBundle.PutAll(bundleItem);
                }
                // Set after the merge, so fromWizard ends up true even if one of the bundles
                // carried false.
                fragment.mTempBundle.PutBoolean("fromWizard", true);
                fragment.Arguments = new Bundle(fragment.mTempBundle);

                if (firstBundle != null)
                {
                    if (firstBundle.ContainsKey("parentFragment"))
                    {
                        // Receives the fragment type rather than the instance built above,
                        // together with the parent name and the merged bundle; that bundle is
                        // cleared only after this call returns.
                        GarmeroAndroid.NavigationActivityInstance.mFragmentManager.ShowHideFragment(typeof(FragmentType), firstBundle.GetString("parentFragment"), fragment.mTempBundle);
                        fragment.mTempBundle.Clear();

                        return;
                    }
                    if (firstBundle.ContainsKey("loadWithParent"))
                    {
                        // The current fragment is marked as wizard-launched too, and its temp
                        // bundle itself, not a copy, becomes its arguments.
                        BaseFragment.CurrentFragment.mTempBundle.PutBoolean("fromWizard", true);
                        BaseFragment.CurrentFragment.Arguments = BaseFragment.CurrentFragment.mTempBundle;

                        // Shows the current fragment as parent next to the new child, passing the
                        // loadWithParent string through.
                        GarmeroAndroid.NavigationActivityInstance.mFragmentManager.ShowHideParentAndChild(BaseFragment.CurrentFragment, fragment, firstBundle.GetString("loadWithParent"));
                        fragment.mTempBundle.Clear();
                        return;
                    }
                }
                // Arguments holds a copy, so clearing mTempBundle leaves it intact.
                fragment.mTempBundle.Clear();
                // This is the default path when the first bundle has neither parentFragment nor
                // loadWithParent, or when the list is empty.
                GarmeroAndroid.NavigationActivityInstance.ChangeFragment(fragment);
            }
        }

        public static void ChangeFragment(BaseFragment fragment, bool shouldRemoveAllPreviousFragments)
        {
            if (ObjectUtils.IsNull(GarmeroAndroid.NavigationActivityInstance))
            {
                return;
            }

            GarmeroAndroid.NavigationActivityInstance.ChangeFragment(fragment, -1, -1, shouldRemoveAllPreviousFragments);
        }

        public static void RecreateAfterPosted<T>() where T : Activity
        {
            if (GarmeroAndroid.NavigationActivityInstance != null)
            {
                // The activity is found through a fragment registered under T's type name; it is
                // null when that lookup fails.
                var activity = GetActivity<T>();
                // Bound to the main looper, so the recreate runs on the UI thread whichever thread
                // calls this.
                var handler = ActionUtils.CreateHandlerBound();
                if (activity != null)
                {
                    try
                    {
                        handler.Post(() =>
                        {
                            // Checked when the callback runs rather than when it is posted,
                            // because the activity can be destroyed in between.
                            if (!activity.IsDestroyed)
                            {
                                activity.Recreate();
                            }
                        });
                    }
                    catch (Exception e)
                    {
                        // Only errors raised while posting land here; an exception thrown later
                        // inside the posted callback is not caught by this block.
                        MobileAlertManager.Alert(e, "ActivityUtils.RecreateAfterPosted");
                    }
                }
            }
        }
        
        public static void SetNavigationBarColor(Activity activity)
        {
            if (activity.Window != null && activity.Window.DecorView != null)
            {
                // SdkInt above 26 means API 27 or later; on older versions the bars are left
                // untouched.
                if ((int)Android.OS.Build.VERSION.SdkInt > 26)
                {
                    var decorView = (ViewGroup)activity.Window.DecorView;
                    // GetChildAt returns null when the decor view has no children.
                    var decorChildView = decorView.GetChildAt(0);

                    if (decorView != null && decorView.ChildCount > 0)
                    {
                        activity.Window.SetNavigationBarColor(ColorUtils.WHITE);
                        // The light status bar and light navigation bar flags switch system icons
                        // to dark so they stay visible on the white bar.
                        activity.Window.DecorView.SystemUiVisibility = (StatusBarVisibility)(SystemUiFlags.LightStatusBar | SystemUiFlags.LightNavigationBar);
                    }
                    else if (decorChildView != null && decorChildView is LinearLayout)
                    {
                        activity.Window.SetNavigationBarColor(ColorUtils.WHITE);
                        activity.Window.DecorView.SystemUiVisibility = (StatusBarVisibility)(SystemUiFlags.LightStatusBar | SystemUiFlags.LightNavigationBar);
                    }
                }
            }
        }

        #region PRIVATE
        private static T GetActivity<T>() where T : Activity
        {
            try
            {
                // The fragment is looked up by T's simple class name, and its host Activity is
                // cast with as, giving null when it is some other type. Any exception, including
                // one from a null NavigationActivityInstance, is reported and null is returned.
                return GarmeroAndroid.NavigationActivityInstance.mFragmentManager.GetFragment(typeof(T).Name, true).Activity as T;
            }
            catch (Exception e)
            {
                MobileAlertManager.Alert(e, "ActivityUtils.GetActivity");
            }
            
            return null;
        }
        #endregion
    }
}
