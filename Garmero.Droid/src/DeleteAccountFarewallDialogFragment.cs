/*
 * Full-screen farewell shown after an account is deleted. As soon as its view is created, it
 * tracks the event and clears the user's data. Closing it, by button or by back, closes every
 * activity and starts login in a new task.
 */
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using Garmero.Core;
using Garmero.Core.Managers;
using Garmero.Droid.Utils.Views;
using Garmero.Droid.Views.Authentication.Login.Activities;
using System;
using AndroidApp = Android.App.Application;

namespace Garmero.Droid
{
    public class DeleteAccountFarewallDialogFragment : BaseDialogFragment
    {
        protected override string TAG => "DeleteAccountFarewallDialogFragment";

        protected override bool FullScreenDialog => true;

        protected override int ContentResource => Resource.Layout.fragment_delete_account_farewall;

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);
            
            MobileAlertManager.TrackAction("DeleteAccountFarewallDialogFragment", "Conta deletada");
            // Data is cleared when the view is shown, not on close, so it is gone even if the
            // dialog is never dismissed.
            GarmeroAndroid.ClearUserData();

            view
                .FindViewById<FrameLayout>(Resource.Id.fragment_delete_account_farewall_close_button)
                .SetOnClickListener(new SafeOnClickListener(OnBackPressed));
        }

        public override void OnBackPressed()
        {
            // Closes the host activity with a downward animation before closing the rest.
            ActivityUtils.CloseActivityToDown(Activity);
            
            BaseCompatActivity.CloseAllActivitis();

            var intent = new Intent(AndroidApp.Context, typeof(LoginActivity));
            
            // NewTask is required because the intent is started from the application context
            // rather than from an activity.
            intent.AddFlags(ActivityFlags.NewTask);
            AndroidApp.Context.StartActivity(intent);
        }
        
        public static void Start(BaseCompatActivity activity)
        {
            // If showing the fragment fails, user data is still cleared and login is started.
            try
            {
                DeleteAccountFarewallDialogFragment fragment = new DeleteAccountFarewallDialogFragment();
                
                // The arguments carry the animation style used to show the dialog.
                fragment.Arguments = BundleUtils.Create(ANIM_STYLE_PARAM, Resource.Style.FragmentDialogFromBottomAnimation);
                fragment.Show(activity.SupportFragmentManager, fragment.TAG);
            }
            catch (Exception)
            {
                // The fallback repeats the clearing from OnViewCreated, since OnViewCreated may
                // never run.
                GarmeroAndroid.ClearUserData();
                BaseCompatActivity.CloseAllActivitis();

                var intent = new Intent(AndroidApp.Context, typeof(LoginActivity));

                intent.AddFlags(ActivityFlags.NewTask);
                AndroidApp.Context.StartActivity(intent);
            }
        }
    }
}
