/*
 * Shows the account balance on the home screen, with an eye icon that switches between the
 * formatted amount and a fixed mask and stores that choice in
 * UserSharedSettings.HomeBalanceVisible. Init inflates the layout, wires both clicks and draws
 * once. Set later supplies the fragment and amount, then redraws. Both paths end in
 * UpdateBalanceVisibility, which reads the shared flag and the stored balance.
 */
using Android.Content;
using Android.Util;
using Android.Views;
using Android.Widget;
using Garmero.Core;
using Garmero.Droid.Components.ImageViews;
using Garmero.Droid.Utils.Views;

namespace Garmero.Droid.Views.Home.Views
{
    public class AccountBalanceView : FrameLayout
    {
        #region Private Fields

        /// <summary>
        /// Stays zero until Set runs, so the first draw from Init shows a formatted zero whenever
        /// the balance is visible.
        /// </summary>
        private decimal mAccountBalance;

        private CustomImageView mEyeImageView;

        private BaseFragment mFragment;

        #endregion

        public AccountBalanceView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Init();
        }

        #region Private Methods

        private void Init()
        {
            LayoutInflater
                .FromContext(Context)
                .Inflate(Resource.Layout.home_account_balance_view, this);

            // This tap navigates through the fragment stored by Set, so it relies on Set having
            // run first.
            ViewUtils.SetOnClickListener(FindViewById(Resource.Id.plus_image), () =>
            {
                mFragment.HostActivity.ChangeFragment(SideBarTabId.EXTRACT);
            });

            mEyeImageView = this.FindViewById<CustomImageView>(Resource.Id.eyeImageView, new SafeOnClickListener(() =>
            {
                UserSharedSettings.HomeBalanceVisible = !UserSharedSettings.HomeBalanceVisible;
                UpdateBalanceVisibility();
            }));

            // Must run after mEyeImageView is assigned, because the update also changes that
            // icon's image.
            UpdateBalanceVisibility();
        }

        #endregion

        #region Public Methods

        public void Set(BaseFragment fragment, decimal accountBalance)
        {
            mAccountBalance = accountBalance;
            mFragment = fragment;

            ViewVisibilityUtils.SetVisible(this, true);
            UpdateBalanceVisibility();
        }

        #endregion

        #region Helper Methods

        private void UpdateBalanceVisibility()
        {
            if (UserSharedSettings.HomeBalanceVisible)
            {
                this.SetTextViewText(Resource.Id.account_balance, ValueFormat.FormatWithCurrencySymbol(mAccountBalance, false));
                mEyeImageView.SetImageResource(Resource.Drawable.ic_eye_open);
            }
            else
            {
                // The mask has a fixed length, so the hidden state does not reveal how many digits
                // the balance has.
                this.SetTextViewText(Resource.Id.account_balance, "••••••••••");
                mEyeImageView.SetImageResource(Resource.Drawable.ic_eye_close);
            }
        }

        #endregion
    }
}
