/*
 * Shows the token app about content as a fragment and runs the action given at construction when
 * the proceed button is clicked. It reuses the about activity's layout resource and removes the
 * manage group's top margin.
 */
using System;
using Android.OS;
using Android.Views;
using Garmero.Droid.Utils.Views;
using Garmero.Droid.Views.LayoutParams;

namespace Garmero.Droid.Views.AccountConfiguration.CriticalAction.TokenApp.Fragments
{
    public class TokenAppAboutFragment : BaseFragment
    {
        readonly Action mOnProceedButtonClick;

        protected override int LayoutResource => Resource.Layout.activity_token_app_about;

        /// <summary>
        /// For the system's recreation, which gives no proceed action.
        /// </summary>
        public TokenAppAboutFragment()
        {
        }

        public TokenAppAboutFragment(Action onProceedButtonClick)
        {
            mOnProceedButtonClick = onProceedButtonClick;
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            // The click action is the one given to the constructor, so an instance built by the
            // parameterless constructor has none.
            view.SetOnClickListener(Resource.Id.tokenAppAboutProceedButton, new SafeOnClickListener(mOnProceedButtonClick));
            view.FindViewById(Resource.Id.tokenAppAboutManageGroup).SetMarginTopInDp(0);
        }
    }
}
