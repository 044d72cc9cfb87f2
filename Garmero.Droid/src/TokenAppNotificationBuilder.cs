/*
 * Adds a toolbar action that opens the token-app code screen. BuildMenuItem finds the notification
 * menu item, replaces its action view with a custom icon layout and wires its click. It also shows
 * a bubble badge until the token-app introduction has been viewed. A click starts the code
 * activity and hides the bubble once that activity is running. BuildMenuItem must run before any
 * click, because the click handler reads mNotificationItem.
 */
using System;
using Android.App;
using Android.Views;
using Android.Widget;
using Garmero.Core;
using Garmero.Core.Managers;
using Garmero.Droid.Utils;
using Garmero.Droid.Utils.Views;
using Garmero.Droid.Views.AccountConfiguration.CriticalAction.TokenApp.Activities;

namespace Garmero.Droid
{
    public class TokenAppNotificationBuilder
    {
        IMenuItem mNotificationItem;
        Activity mActivity;

        public TokenAppNotificationBuilder(Activity activity)
        {
            mActivity = activity;
        }

        public void BuildMenuItem(IMenu menu)
        {
            mNotificationItem = ToolbarMenuUtils.FindItem(
                menu,
                Resource.Id.action_notification,
                AndroidString.Get(Resource.String.token_app_button_configure),
                null
            );

            // Action view setup failures are reported with the menu item's state instead of being
            // thrown, which leaves the toolbar without the custom icon.
            try
            {
                mNotificationItem.SetActionView(Resource.Layout.token_app_notification_icon);
                ViewUtils.SetOnClickListener(mNotificationItem.ActionView, OpenTokenAppCodeActivity);
                ViewVisibilityUtils.SetVisible(mNotificationItem.ActionView, Resource.Id.toolbar_notification_bubble, !SharedAppCustomerConfig.TokenAppIntroductionViewed);
            }
            catch (Exception exception)
            {
                MobileAlertManager.Alert(exception, nameof(TokenAppNotificationBuilder) + " - " + nameof(BuildMenuItem), MobileAlertManager.ValidateParameters(mNotificationItem));
            }
        }

        void OpenTokenAppCodeActivity()
        {
            TokenAppCodeActivity.Start(mActivity);
            // The bubble is hidden directly on this toolbar once the code activity is posted,
            // rather than waiting for the menu to be rebuilt from the stored flag.
            ActivityUtils.RunAfterPosted<TokenAppCodeActivity>(tokenAppCodeActivity =>
            {
                ViewVisibilityUtils.SetVisible(mNotificationItem.ActionView, Resource.Id.toolbar_notification_bubble, false);
            });
        }
    }
}
