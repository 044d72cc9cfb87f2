/*
 * Token app code screen with three states: an introduction until the user proceeds once, the live
 * code with its countdown, or an unlock prompt when the authorization device is locked.
 * OnViewCreated sets the first visibility from the persisted introduction flag. OnCreateMenu then
 * picks the locked or code state, and leaves the screen when the device is not a secure device.
 * The code state is driven by one TokenAppLayoutUpdater, created lazily and restarted on each
 * show.
 */
using System;
using Android.OS;
using Android.Views;
using Android.Widget;
using Garmero.Core;
using Garmero.Droid.Utils.Views;
using Garmero.Droid.Views.AccountConfiguration.CriticalAction.DeviceUpdateRequest.Helpers;
using Garmero.Droid.Views.AccountConfiguration.CriticalAction.TokenApp.Activities;
using Garmero.Droid.Views.AccountConfiguration.CriticalAction.TokenApp.Helper;

namespace Garmero.Droid.Views.AccountConfiguration.CriticalAction.TokenApp.Fragments
{
    public class TokenAppCodeFragment : BaseTabFragment
    {
        CircularProgressBar mCircularProgressBar;
        LinearLayout mIntroductionLayout;
        GarmeroButton mProceedButton;
        TextView mTokenText;
        TokenAppLayoutUpdater mTokenAppLayoutUpdater;

        protected override int LayoutResource => Resource.Layout.fragment_token_app_code;

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            mProceedButton = view.FindViewById<GarmeroButton>(Resource.Id.tokenAppCodeIntroductionProceedButton);
            mCircularProgressBar = view.FindViewById<CircularProgressBar>(Resource.Id.tokeAppCodeCircularProgressBar);
            mIntroductionLayout = view.FindViewById<LinearLayout>(Resource.Id.tokeAppCodeIntroductionLayout);
            mTokenText = view.FindViewById<TextView>(Resource.Id.tokenAppCodeText);

            // The progress area and the introduction are always shown as opposites, both keyed on
            // whether the introduction was already seen.
            mCircularProgressBar.SetParentVisible(SharedAppCustomerConfig.TokenAppIntroductionViewed);
            mIntroductionLayout.SetVisible(!SharedAppCustomerConfig.TokenAppIntroductionViewed);

            // Marks the introduction as seen for later visits too, then switches to the code.
            // ShowLockedLayout later replaces this listener with the unlock action.
            ViewUtils.SetOnClickListener(mProceedButton, () =>
            {
                SharedAppCustomerConfig.TokenAppIntroductionViewed = true;
                ShowCodeLayout();
            });
        }

        public override void OnCreateMenu(IMenu item)
        {
            base.OnCreateMenu(item);

            // The locked prompt wins over the code even when the introduction has been seen.
            if (SharedAuthorizationDevice.Locked)
            {
                ShowLockedLayout();
            }
            else
            {
                ShowCodeLayout();
            }

            // Leaving depends on the host: a TokenAppCodeActivity closes downward, while a
            // NavigationActivity switches to its default fragment.
            if (TokenAppService.IsSecureDevice() != true)
            {
                if (Activity is TokenAppCodeActivity)
                {
                    Activity.CloseActivityToDown();
                }

                if (Activity is NavigationActivity navigationActivity)
                {
                    navigationActivity.OpenDefaultFragment();
                }
            }
        }

        void ShowCodeLayout()
        {
            // Until the introduction is seen, it stays on screen and no code is generated.
            if (SharedAppCustomerConfig.TokenAppIntroductionViewed == false)
            {
                return;
            }

            // Created once and kept, so repeated calls restart the same updater instead of
            // registering new lifecycle callbacks.
            if (mTokenAppLayoutUpdater == null)
            {
                mTokenAppLayoutUpdater = new TokenAppLayoutUpdater(this, mCircularProgressBar, mTokenText);
            }

            mTokenAppLayoutUpdater.Begin();

            mCircularProgressBar.SetParentVisible(true);
            mIntroductionLayout.SetVisible(false);
        }

        void ShowLockedLayout()
        {
            mCircularProgressBar.SetParentVisible(false);
            mIntroductionLayout.SetVisible(true);

            // Reuses the introduction layout for the unlock prompt by swapping its title, subtitle
            // and button text.
            view.SetTextViewText(Resource.Id.tokenAppCodeIntroductionTitle, Resource.String.token_app_unlock_title);
            view.SetTextViewText(Resource.Id.tokenAppCodeIntroductionSubtitle, Resource.String.token_app_unlock_subtitle);
            mProceedButton.SetText(Resource.String.action_unlock_token_app);

            ViewUtils.SetOnClickListener(mProceedButton, () => DeviceUpdateRequestHelper.UnlockTokenApp(Activity));
        }
    }
}
