/*
 * Hosts the critical action configuration screen, with a help icon in the toolbar's save item. The
 * help icon opens the token app about screen when a token app is enabled, and the critical action
 * helper otherwise. Leaving the screen closes any open helper, flags that an update is needed, and
 * slides this screen out to the right. A Canceled result from the activation screen closes this
 * screen too.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using static Garmero.Core.TokenAppService;
using Garmero.Core;
using Garmero.Droid.Utils;
using Garmero.Droid.Views.AccountConfiguration.CriticalAction.TokenApp.Activities;

namespace Garmero.Droid.Views.AccountConfiguration.CriticalAction.Authorization.Activities
{
    [Activity]
    public class CriticalActionActivity : BaseCompatActivity
    {
        /// <summary>
        /// Used by Start so callers can recognise this screen's result.
        /// </summary>
        public const int REQUEST_CODE = 634;

        protected override int LayoutResource => Resource.Layout.activity_navigation_screens;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            ActivityUtils.OpenFromTheLeft(this);

            SetToolbarTitle(Resource.String.options_tab_critical_action_configuration_label);
            SetSaveItemTitle(Resource.String.menu_participate_label);
        }


        public override bool OnMenuItemSelected(IMenuItem item)
        {
            if (item == SaveItem)
            {
                if (HasTokenAppEnabled())
                {
                    TokenAppAboutActivity.Start(this);
                    return true;
                }

                CriticalActionHelperActivity.Start(this);
                return true;
            }

            return base.OnMenuItemSelected(item);
        }

        public override void OnCreateMenu(IMenu item)
        {
            // The icon and visibility are set before the base call, which is expected to build the
            // menu from SaveItem.
            SaveItem.SetIcon(DrawableUtils.GetDrawable(Resource.Drawable.ic_help_circle, ColorString.WHITE));
            SaveItem.SetVisible(true);
            base.OnCreateMenu(item);
        }

        public override void OnHomeButtonClick()
        {
            OnBackPressed();
            base.OnHomeButtonClick();
        }

        public override void OnBackPressed()
        {
            // Closing the helper first keeps it from staying on the stack after this screen is
            // gone; SetNecessaryUpdate then marks the calling screens for refresh.
            CloseActivity<CriticalActionHelperActivity>();
            SetNecessaryUpdate();
            ActivityUtils.CloseActivityToRight(this);
            base.OnBackPressed();
        }

        protected override void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);
            // Cancelling token app activation means the user left the flow, so this screen closes
            // as well instead of staying open behind it.
            if (requestCode == ActivationActivity.REQUEST_CODE
                && resultCode == Result.Canceled)
            {
                OnBackPressed();
            }
        }

        public static void Start(Activity activity)
        {
            activity.StartActivityForResult(typeof(CriticalActionActivity), REQUEST_CODE);
        }
    }
}
