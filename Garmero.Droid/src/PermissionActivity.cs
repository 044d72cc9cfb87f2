/*
 * Asks the user for one or more runtime permissions through a translucent activity whose only
 * content is a dialog with one icon per missing permission. A static Create call stores the
 * action, the callbacks and the permissions not yet held in static fields, then either reports
 * success at once or starts this activity, and OnResume builds the dialog from those fields. The
 * positive button either starts the system permission request or, when any missing permission may
 * no longer be asked for, opens the app settings screen. OnRequestPermissionsResult and
 * OnActivityResult re-check the outcome, record whether each permission can be asked again, and
 * invoke the granted or denied callback.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.App;
using Garmero.Core;
using Garmero.Core.Managers;
using Garmero.Droid.Utils.Views;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Garmero.Droid
{
    [Activity(Name = "garmero.garmero.PermissionActivity", Theme = "@style/Theme.AppCompat.Translucent")]
    public class PermissionActivity : AppCompatActivity, IDialogInterfaceOnKeyListener
    {
        /// <summary>
        /// These static fields carry one request from the static Create into the activity instance,
        /// so each new Create call replaces the callbacks and list of the previous one.
        /// </summary>
        static Action<bool> onPermissionGrantedAction;
        static Action onPermissionDeniedAction;
        static ActionPermission actionPermission;
        static List<AppPermission> permissionsDenied;
        private LinearLayout layoutIcons;
        private View view;
        private MaterialDialog dialog;
        /// <summary>
        /// Cleared before a dismiss that should not end the activity or report denial through the
        /// dismiss listener, namely the system request and the back key, which handle those steps
        /// themselves.
        /// </summary>
        bool canClose = true;
        /// <summary>
        /// Cleared in OnActivityResult once everything is granted, so the dismiss that follows does
        /// not also report denial.
        /// </summary>
        bool callOnPermissionDeniedAction = true;

        public override void OnCreate(Bundle savedInstanceState, PersistableBundle persistentState)
        {
            base.OnCreate(savedInstanceState, persistentState);
        }

        /// <summary>
        /// The single-permission overloads wrap the permission in a one-element array, and every
        /// overload ends in the five-argument Create with null for any callback not given.
        /// </summary>
        public static void Create(ActionPermission action, AppPermission requestedPermission)
        {
            Create(action, new AppPermission[] { requestedPermission }, null);
        }

        public static void Create(ActionPermission action, AppPermission requestedPermission, Action<bool> onPermissionGranted)
        {
            Create(action, new AppPermission[] { requestedPermission }, onPermissionGranted);
        }

        public static void Create(ActionPermission action, AppPermission requestedPermission, Action<bool> onPermissionGranted, Action onPermissionDenied)
        {
            Create(action, new AppPermission[] { requestedPermission }, onPermissionGranted, onPermissionDenied);
        }

        public static void Create(ActionPermission action, AppPermission[] requestedPermission, Action<bool> onPermissionGranted)
        {
            Create(action, requestedPermission, onPermissionGranted, null);
        }

        /// <summary>
        /// Example: requesting Camera and Location while Camera is held leaves permissionsDenied =
        /// [Location] and starts the activity; if both are held, or the array is empty,
        /// onPermissionGranted(true) runs synchronously and no activity starts. True is passed only
        /// here, and the activity paths pass false.
        /// </summary>
        public static void Create(ActionPermission action, AppPermission[] requestedPermission, Action<bool> onPermissionGranted, Action onPermissionDenied)
        {
            actionPermission = action;
            onPermissionGrantedAction = onPermissionGranted;
            onPermissionDeniedAction = onPermissionDenied;
            permissionsDenied = new List<AppPermission>();

            foreach (AppPermission p in requestedPermission)
            {
                if (!Phone.HasPermission(p.GetDir()))
                {
                    permissionsDenied.Add(p);
                }
            }

            if (permissionsDenied.Count > 0)
            {
                Intent intent = new Intent(GarmeroAndroid.Context, typeof(PermissionActivity));
                // The intent is built on GarmeroAndroid.Context rather than on an activity, and a
                // start from a non-activity context needs NewTask.
                intent.AddFlags(ActivityFlags.NewTask);
                ActivityUtils.StartActivity(intent);
            }
            else
            {
                onPermissionGranted?.Invoke(true);
            }
        }

        protected override void OnResume()
        {
            base.OnResume();

            try
            {
                // OnResume runs again after the system prompt or the settings screen, so an
                // existing view means the dialog was already built and must not be built twice.
                if (view != null)
                {
                    return;
                }

                if (!ActivityUtils.IsActive(this))
                {
                    return;
                }

                // Null when Create has not run, for example if the activity is started some other
                // way.
                if (ObjectUtils.IsNull(permissionsDenied))
                {
                    return;
                }

                view = LayoutInflater.Inflate(Resource.Layout.dialog_permission_request, null);
                layoutIcons = view.FindViewById<LinearLayout>(Resource.Id.layout_icons);
                TextView textMessage = view.FindViewById<TextView>(Resource.Id.text_message);

                dialog = MaterialDialogManager.Create(this, false);
                dialog.SetView(view);
                dialog.SetTitleVisible(false);
                dialog.SetOnKeyListener(this);

                foreach (AppPermission p in permissionsDenied)
                {
                    AddIcon(p);
                }

                // True only if every missing permission may still be asked for, so a single
                // permanently refused permission switches the button to the settings screen.
                bool canAskAgain = CanAskAgain(permissionsDenied);

                int btnPositiveText = canAskAgain ? Resource.String.text_continue : Resource.String.text_configuration;
                textMessage.Text = GetPermissionMessage(actionPermission, permissionsDenied.ToArray(), true);

                dialog.SetPositiveButton(btnPositiveText, (sender, e) =>
                {
                    if (canAskAgain)
                    {
                        // Request code 0 is not checked in OnRequestPermissionsResult; canClose is
                        // cleared before the dismiss so the dismiss listener keeps the activity
                        // alive to receive the result.
                        RequestPermissions(permissionsDenied.Select(arg => { return arg.GetDir(); }).ToArray(), 0);
                        canClose = false;
                        DialogUtils.TryDismiss(dialog);
                    }
                    else
                    {
                        ExternalAppUtils.OpenApplicationSettings(this);
                    }
                });

                dialog.SetNegativeButton(Resource.String.text_cancel);

                // A dismiss with canClose still set is treated as the user giving up: the activity
                // finishes and, unless everything was granted in OnActivityResult, the denied
                // callback runs.
                dialog.SetOnDismissListener(new Action(() =>
                {
                    if (canClose)
                    {
                        this.Finish();

                        if (callOnPermissionDeniedAction)
                        {
                            onPermissionDeniedAction?.Invoke();
                        }
                    }
                }));
            }
            catch (Exception e)
            {
                // On any failure while building the dialog, the error is reported and the user is
                // sent to the app settings screen instead.
                MobileAlertManager.Alert(e, "PermissionActivity.OnResume()", MobileAlertManager.ValidateParameters(view, this, permissionsDenied, actionPermission, onPermissionDeniedAction));
                ExternalAppUtils.OpenApplicationSettings(this);
            }
        }

        public bool OnKey(IDialogInterface dialog, [Android.Runtime.GeneratedEnum] Keycode keyCode, KeyEvent e)
        {
            // Only the key-up of Back is handled, so the press is acted on once; canClose is
            // cleared first so the dismiss listener does not finish and report denial a second
            // time.
            if (e.KeyCode == Keycode.Back && e.Action == KeyEventActions.Up)
            {
                canClose = false;
                DialogUtils.TryDismiss(dialog);
                this.Finish();
                onPermissionDeniedAction?.Invoke();
                return true;
            }

            return false;
        }

        public override void OnRequestPermissionsResult(int requestCode, string[] permissions, [Android.Runtime.GeneratedEnum] Permission[] grantResults)
        {
            // The dialog is closed and the activity finished before the outcome is examined, so
            // the callbacks run with the activity already finishing.
            DialogUtils.TryDismiss(dialog);
            this.Finish();

            try
            {
                // An empty result array, as when the request is interrupted, invokes neither
                // callback.
                if (permissions.Length > 0)
                {
                    var list = new List<Tuple<string, Permission>>();

                    for (int i = 0; i < permissions.Length; i++)
                    {
                        // Names and results are paired by index, which relies on grantResults
                        // having at least as many entries as permissions.
                        list.Add(Tuple.Create(permissions[i], EnumUtils.GetEnum<Permission>(grantResults[i])));
                    }

                    // One denial makes the whole request fail; a permission the system will no
                    // longer prompt for, such as one refused with "don't ask again", is stored as
                    // not askable so the next dialog offers settings.
                    if (list.Any(p => p.Item2 == Permission.Denied))
                    {
                        foreach (var p in permissionsDenied)
                        {
                            if (!Phone.CanRequestPermission(this, p.GetDir()))
                            {
                                AppSharedSettings.SetCanAskAgainPermission(p, false);
                            }
                        }

                        onPermissionDeniedAction?.Invoke();
                    }
                    else
                    {
                        // Every returned permission was granted.
                        onPermissionGrantedAction?.Invoke(false);
                    }
                }
            }
            catch (Exception e)
            {
                MobileAlertManager.Alert(e, "PermissionActivity.OnRequestPermissionsResult()", MobileAlertManager.ValidateParameters(requestCode, permissions, grantResults, permissionsDenied));
            }

            base.OnRequestPermissionsResult(requestCode, permissions, grantResults);
        }

        protected override void OnActivityResult(int requestCode, [Android.Runtime.GeneratedEnum] Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);

            try
            {
                // Without a stored request there is nothing to check, so the result counts as a
                // denial.
                if (ObjectUtils.IsNull(permissionsDenied))
                {
                    onPermissionDeniedAction?.Invoke();
                    return;
                }

                // Permissions now held, for example switched on in settings, get their
                // can-ask-again flag restored so later dialogs use the system request again.
                foreach (var p in permissionsDenied)
                {
                    if (Phone.HasPermission(p.GetDir()))
                    {
                        AppSharedSettings.SetCanAskAgainPermission(p, true);
                    }
                }

                // Only when every missing permission is held is success reported; otherwise no
                // callback runs here and the dialog stays open. The flag is cleared before the
                // dismiss so the dismiss listener skips the denied callback.
                if (permissionsDenied.All(appPermission => { return Phone.HasPermission(appPermission.GetDir()); }))
                {
                    onPermissionGrantedAction?.Invoke(false);
                    callOnPermissionDeniedAction = false;
                    DialogUtils.TryDismiss(dialog);
                    this.Finish();
                }

                base.OnActivityResult(requestCode, resultCode, data);
            }
            catch (Exception e)
            {
                MobileAlertManager.Alert(e, "PermissionActivity.OnActivityResult", MobileAlertManager.ValidateParameters(permissionsDenied, this, data));
            }
        }

        /// <summary>
        /// The drawable key is "permission_request_" plus the permission's string form; the arrow
        /// is shown on every icon but the first, since only then does layoutIcons already have
        /// children. layoutIcons must be inflated first, as OnResume does.
        /// </summary>
        public void AddIcon(AppPermission appPermission)
        {
            View viewPermission = LayoutInflater.Inflate(Resource.Layout.dialog_permission_request_icon, null);

            ImageView iconImage = viewPermission.FindViewById<ImageView>(Resource.Id.icon_image);
            ImageView iconArrow = viewPermission.FindViewById<ImageView>(Resource.Id.icon_arrow);

            var drawable = DrawableUtils.GetDrawableFromData("permission_request_" + appPermission, ColorUtils.WHITE);
            iconImage.SetImageDrawable(drawable);

            if (layoutIcons.ChildCount > 0)
            {
                ViewVisibilityUtils.SetVisible(iconArrow, true);
            }

            layoutIcons.AddView(viewPermission);
        }

        public static string GetPermissionMessage(ActionPermission myActionPermission, AppPermission[] requestedPermissions, bool withAskAgainText)
        {
            // Missing permissions are recomputed here rather than taken from the caller, so only
            // those not held appear in the text.
            var missingAppPermissions = new List<AppPermission>();

            foreach (var p in requestedPermissions)
            {
                if (!Phone.HasPermission(p.GetDir()))
                {
                    missingAppPermissions.Add(p);
                }
            }

            // Names are joined into one key, so Camera and Location give "Camera_Location" and
            // select a message written for that exact combination.
            var missingAppPermissionsString = string.Join("_", missingAppPermissions);

            string actionTranslated = Locales.Translate("permission_request_" + myActionPermission);
            string messageTranslated = Locales.Translate("permission_request_message_" + missingAppPermissionsString);
            string permissionTranslated = Locales.Translate("permission_" + missingAppPermissionsString);
            string askAgainMessageTranslated = AndroidString.Format(Resource.String.message_permission_again, permissionTranslated);

            // The message is formatted with the translated action as its first argument; the
            // second is empty when every missing permission can still be asked for or
            // withAskAgainText is false, and is the ask-again text otherwise.
            if (CanAskAgain(missingAppPermissions) || !withAskAgainText)
            {
                return AndroidString.Format(messageTranslated, actionTranslated, "");
            }
            else
            {
                return AndroidString.Format(messageTranslated, actionTranslated, AndroidString.Format(askAgainMessageTranslated, permissionTranslated));
            }
        }

        /// <summary>
        /// Reads the stored flag that OnRequestPermissionsResult clears and OnActivityResult sets
        /// again.
        /// </summary>
        public static bool CanAskAgain(AppPermission myAppPermission)
        {
            return AppSharedSettings.CanAskAgainPermission(myAppPermission);
        }

        /// <summary>
        /// All over an empty list returns true, so no missing permissions means asking again is
        /// allowed.
        /// </summary>
        static bool CanAskAgain(List<AppPermission> myAppPermissions)
        {
            return myAppPermissions.All(appPermission => { return AppSharedSettings.CanAskAgainPermission(appPermission); });
        }
    }
}
