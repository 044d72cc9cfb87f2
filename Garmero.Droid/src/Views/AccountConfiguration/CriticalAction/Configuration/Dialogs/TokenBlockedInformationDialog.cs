/*
 * Builds a material dialog explaining that the token is blocked, naming the authorization type and
 * a phone number. Both clickable sentences open the help center, and the optional onClose callback
 * is registered as the dismiss listener.
 */
using System;
using Android.App;
using Garmero.Core;

namespace Garmero.Droid.Views.AccountConfiguration.CriticalAction.Configuration.Dialogs
{
    public class TokenBlockedInformationDialog
    {
        public static void Show(Activity activity, Action onClose = null)
        {
            var builder = MaterialDialogManager.Create(activity, Resource.Style.AppComumAlertThemeWhiteButton);

            builder.SetGarmeroMessage(AndroidString.Get(Resource.String.token_app_blocked_information, SharedAuthorizationDevice.AuthorizationTypeName, GarmeroInfo.PhoneSaoPaulo));

            builder.AddClickableSentence("fale com a gente", () =>
            {
                FragmentViewActivity.Start(activity, SideBarTabId.HELP_CENTER);
            });

            // The phone number itself is clickable, but it opens the help center rather than
            // dialing.
            builder.AddClickableSentence(GarmeroInfo.PhoneSaoPaulo, () =>
            {
                FragmentViewActivity.Start(activity, SideBarTabId.HELP_CENTER);
            });

            builder.SetPositiveButton(Resource.String.ok);

            builder.SetOnDismissListener(onClose);
        }
    }
}
