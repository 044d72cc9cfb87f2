/*
 * Forwards Intercom operations to the platform implementation in ServiceLocator. Initialize uses
 * the release key and project id only when App.IsReleaseAndProduction is true and the debug ones
 * otherwise. RegisterCustomer falls back to an unidentified user when SharedUserConfig does not
 * allow registering the customer.
 */
using System;
using Garmero.Core.Managers;

namespace Garmero.Core
{
    public static class IntercomUtils
    {
        public static int UnreadConversationCount => ServiceLocator.IntercomUtils.UnreadConversationCount;

        public static void Initialize()
        {
            if (App.IsReleaseAndProduction)
            {
                ServiceLocator.IntercomUtils.Initialize(IntercomKeys.ReleaseKey, IntercomKeys.RELEASE_PROJECT_ID);
            }
            else
            {
                ServiceLocator.IntercomUtils.Initialize(IntercomKeys.DebugKey, IntercomKeys.DEBUG_PROJECT_ID);
            }
        }

        public static void RegisterCustomer()
        {
            try
            {
                // Identified registration uses the customer id and the customer's email.
                if (SharedUserConfig.CanBeRegisteredOnIntercom)
                {
                    ServiceLocator.IntercomUtils.RegisterCustomer(SharedCurrentUser.CustomerId, SharedCustomerInfo.Email);
                }
                else
                {
                    ServiceLocator.IntercomUtils.RegisterUnidentifiedUser();
                }
            }
            catch (Exception e)
            {
                // On failure the error is alerted and Initialize runs again; the registration
                // itself is not retried.
                MobileAlertManager.Alert(e, "IntercomUtils.RegisterCustomer");
                Initialize();
            }
        }

        public static void Show()
        {
            ServiceLocator.IntercomUtils.Show();
        }

        public static void Logout()
        {
            ServiceLocator.IntercomUtils.Logout();
        }

        public static bool IsIntercomPushNotification(object nativeDictionary)
        {
            return ServiceLocator.IntercomUtils.IsIntercomPushNotification(nativeDictionary);
        }

        public static void HandlePushNotification(object nativeDictionary)
        {
            ServiceLocator.IntercomUtils.HandlePushNotification(nativeDictionary);
        }

        public static void SetNotificationToken(object token)
        {
            ServiceLocator.IntercomUtils.SetNotificationToken(token);
        }
    }
}
