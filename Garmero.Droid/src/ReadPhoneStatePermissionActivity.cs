/*
 * Asks for the READ_PHONE_STATE permission on a translucent screen over a blurred screenshot of
 * the navigation root, and logs an analytics event at each step. A stored can-ask-again flag
 * decides what the OK button does. While it is set, OK shows the system permission dialog, whose
 * answer arrives in OnRequestPermissionsResult. Once the system stops allowing the request, the
 * flag is cleared and OK opens the app's settings page instead, whose return is handled in
 * OnActivityResult. RefreshMessage changes the text to match the flag. Once the permission is
 * granted the screen closes; Cancel and Back minimize the app instead.
 */
using System;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Garmero.Core;
using Garmero.Core.Managers.Segment;
using Garmero.Droid.Utils;
using Permission = Android.Content.PM.Permission;

namespace Garmero.Droid
{
    [Activity(Name = "garmero.garmero.ReadPhoneStatePermissionActivity", Theme = "@style/Theme.AppCompat.Translucent")]
    public class ReadPhoneStatePermissionActivity : BaseCompatActivity, View.IOnClickListener
    {
        Android.Widget.Button okButton;
        Android.Widget.Button cancelButton;
        Android.Widget.TextView messageText;

        /// <summary>
        /// Optional callback run when the permission dialog grants the permission, before the
        /// screen closes. It is not run when the grant comes from the settings page.
        /// </summary>
        public Action OnPermissionGranted;

        protected override int LayoutResource => Resource.Layout.activity_read_phone_permission_request;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            var backgroundImageView = FindViewById<Android.Widget.ImageView>(Resource.Id.blurred_background);
            var rootLayout = FindViewById<Android.Widget.LinearLayout>(Resource.Id.root_layout);

            // Adds a hero icon, tinted white, to the root layout below the layout's own content.
            var view = LayoutInflater.Inflate(Resource.Layout.fragment_account_hero, null);
            var accountHeroCircle = view.FindViewById<Android.Widget.ImageView>(Resource.Id.account_hero_circle);
            var accountHeroOutline = view.FindViewById<Android.Widget.ImageView>(Resource.Id.account_hero_outline);
            var drawable = DrawableUtils.GetDrawable(Resource.Drawable.icon_silenciar, Color.White);
            accountHeroCircle.SetImageDrawable(drawable);
            rootLayout.AddView(view);

            messageText = FindViewById<Android.Widget.TextView>(Resource.Id.message);
            // The extra argument is this activity, which implements View.IOnClickListener, so both
            // buttons are handled in OnClick.
            okButton = FindViewById<Android.Widget.Button>(Resource.Id.ok_button, this);
            cancelButton = FindViewById<Android.Widget.Button>(Resource.Id.cancel_button, this);

            // Needs messageText and okButton assigned above, because RefreshMessage writes to
            // both.
            RefreshMessage();

            try
            {
                backgroundImageView.SetImageBitmap(BitmapUtils.Blur(this, BitmapUtils.GetScreenshot(NavigationActivity.GetRootLayout()), 15));
            }
            catch (Exception)
            {
                // If the screenshot or blur fails, a translucent black colour is used instead.
                backgroundImageView.SetBackgroundColor(ColorUtils.BLACK_54);
            }

            Track.Create(AnalyticsEvents.ReadPhonePermissionRequest);
        }

        public void OnClick(View v)
        {
            if (v == okButton)
            {
                if (PermissionActivity.CanAskAgain(AppPermission.READ_PHONE_STATE))
                {
                    RequestPermissions(new string[] { Android.Manifest.Permission.ReadPhoneState }, 0);
                    Track.Create(AnalyticsEvents.ReadPhonePermissionAllowInApp);
                    return;
                }

                // The system will no longer show the dialog, so the app's details page is opened
                // for the user to grant the permission by hand; OnActivityResult checks the result
                // on return.
                Intent intent = new Intent();
                intent.SetAction(Android.Provider.Settings.ActionApplicationDetailsSettings);
                Android.Net.Uri uri = Android.Net.Uri.FromParts("package", PackageName, null);
                intent.SetData(uri);
                StartActivityForResult(intent, 0);
                Track.Create(AnalyticsEvents.ReadPhonePermissionConfig);
            }
            else if (v == cancelButton)
            {
                Track.Create(AnalyticsEvents.ReadPhonePermissionDenyInApp);
                // Denying minimizes the app instead of closing this screen, so the permission
                // stays required.
                MinimizeApp();
            }
        }

        public override void OnRequestPermissionsResult(int requestCode, string[] permissions, Permission[] grantResults)
        {
            try
            {
                // Only the first permission and grant result are read, and requestCode is ignored;
                // a result for any other permission is skipped.
                if (permissions.Length > 0)
                {
                    Permission permissionResult = EnumUtils.GetEnum<Permission>(grantResults[0]);
                    string permission = permissions[0];

                    if (AppPermission.READ_PHONE_STATE.GetDir() != permission)
                    {
                        return;
                    }

                    if (permissionResult == Permission.Denied)
                    {
                        // A denial the system will not ask about again clears the stored flag, so
                        // RefreshMessage switches the button to open the settings page.
                        if (!Phone.CanRequestPermission(this, permission))
                        {
                            AppSharedSettings.SetCanAskAgainPermission(AppPermission.READ_PHONE_STATE, false);
                            Track.Create(AnalyticsEvents.ReadPhonePermissionDenyCantAskAgain);
                        }
                        else
                        {
                            Track.Create(AnalyticsEvents.ReadPhonePermissionDeny);
                        }
                        
                        RefreshMessage();
                    }
                    else
                    {
                        if (OnPermissionGranted != null)
                        {
                            OnPermissionGranted.Invoke();
                        }

                        Track.Create(AnalyticsEvents.ReadPhonePermissionAllow);

                        ActivityUtils.CloseActivityToDown(this);
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors are reported and swallowed so that base.OnRequestPermissionsResult below
                // still runs.
                Core.Managers.MobileAlertManager.Alert(ex, "PermissionActivity.OnRequestPermissionsResult()");
            }

            base.OnRequestPermissionsResult(requestCode, permissions, grantResults);
        }

        protected override void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data)
        {
            // resultCode is ignored; the permission itself is checked, because the settings page
            // is left with the Back button.
            AppPermission currentPermission = AppPermission.READ_PHONE_STATE;

            if (Phone.HasPermission(currentPermission.GetDir()))
            {
                // Granting the permission in settings sets the can-ask-again flag again.
                AppSharedSettings.SetCanAskAgainPermission(currentPermission, true);
                ActivityUtils.CloseActivityToDown(this);
                Track.Create(AnalyticsEvents.ReadPhonePermissionConfigAllow);
            }
            else
            {
                Track.Create(AnalyticsEvents.ReadPhonePermissionConfigDeny);
                RefreshMessage();
            }
            base.OnActivityResult(requestCode, resultCode, data);
        }

        private void RefreshMessage()
        {
            if (PermissionActivity.CanAskAgain(AppPermission.READ_PHONE_STATE))
            {
                messageText.SetText(Resource.String.note2_manual);
                okButton.SetText(Resource.String.yes_alert);
            }
            else
            {
                messageText.SetText(Resource.String.note1_manual);
                okButton.SetText(Resource.String.authorize_permission);
            }
        }

        public override void OnBackPressed()
        {
            MinimizeApp();
        }
    }
}
