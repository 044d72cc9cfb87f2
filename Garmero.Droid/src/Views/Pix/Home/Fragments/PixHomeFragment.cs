/*
 * The Pix home screen shown inside PixIndexFragment's container. It shows the trading name, the
 * balance, a debit-fee banner and action tiles for transfer, static QR creation, payload paste, QR
 * reading and address keys. The config comes from Arguments through CreateInstance and is read
 * once in OnViewCreated, where it sets which tiles are enabled and what they do. On
 * swipe-to-refresh, the parent IPixIndexFragment found in OnAttach fetches again and calls back
 * OnUpdate. OnUpdate's config only drives the banner visibility; the tiles keep the config from
 * Arguments.
 */
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.Fragment.App;
using AndroidX.SwipeRefreshLayout.Widget;
using Garmero.Core;
using Garmero.Core.Models;
using Garmero.Core.Models.Pix;
using Garmero.Core.Models.Pix.AddressKey;
using Garmero.Droid.Implementations;
using Garmero.Droid.Utils.Views;
using Garmero.Droid.Utils.Views.LayoutParams;
using Garmero.Droid.Views.Pix.Home.Interfaces;
using Garmero.Droid.Views.Pix.Home.Views;
using Java.Interop;

using Activities_PixAddressKeyIndexActivity = Garmero.Droid.Views.Pix.AddressKey.Activities.PixAddressKeyIndexActivity;
using Activities_PixCreateStaticQrCodeActivity = Garmero.Droid.Views.Pix.QrCode.Activities.Create.PixCreateStaticQrCodeActivity;
using Activities_PixPastePayloadActivity = Garmero.Droid.Views.Pix.QrCode.Activities.Pay.PixPastePayloadActivity;
using Activities_PixQrCodeReaderActivity = Garmero.Droid.Views.Pix.QrCode.Activities.PixQrCodeReaderActivity;
using Activities_PixTransferRequestActivity = Garmero.Droid.Views.Pix.Transfers.Activities.PixTransferRequestActivity;
using System.Collections.Generic;
using System.Linq;

namespace Garmero.Droid.Views.Pix.Home.Fragments
{
    public class PixHomeFragment : BaseFragment, IPixHomeFragment
    {
        /// <summary>
        /// These views are found in OnViewCreated and used by OnUpdate. PixIndexFragment commits
        /// this fragment synchronously before its first OnUpdate call, so they are set by then.
        /// </summary>
        private SwipeRefreshLayout mSwipeRefreshLayout;
        private TextView mAccountBalanceText;
        private BannerInformationWhiteView mFeeDebitInformationBanner;

        /// <summary>
        /// Set in OnAttach; used to request a refetch when the user pulls to refresh.
        /// </summary>
        private IPixIndexFragment mPixIndexFragment;

        protected override int LayoutResource => Resource.Layout.fragment_pix_home;

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            // The model stored in Arguments by CreateInstance.
            var pixExtraDataConfig = BundleUtils.GetModel<PixExtraDataConfigDTO>(Arguments);

            mSwipeRefreshLayout = FindViewById<SwipeRefreshLayout>(Resource.Id.refreshLayout);
            mSwipeRefreshLayout.SetColorSchemeColors((int)ColorUtils.PRIMARY);
            // The spinner started by the pull is cleared in OnUpdate once the parent delivers new
            // data.
            mSwipeRefreshLayout.Refresh += (sender, args) => { mPixIndexFragment.OnRefreshRequired(); };

            var commercialTradingNameText = FindViewById<TextView>(Resource.Id.accountCommercialTradingNameText);
            // Shows an empty string when there is no commercial info or trading name.
            commercialTradingNameText.Text = UserSharedSettings.CommercialInfo?.TradingName ?? string.Empty;

            mAccountBalanceText = FindViewById<TextView>(Resource.Id.accountBalanceText);

            // The banner text is built once from the account config; whether the banner is visible
            // is decided in OnUpdate.
            var debitFee = ValueFormat.FormatWithCurrencySymbol(UserSharedSettings.AccountConfig.PixConfig.DebitFeeValue);
            var feeDebitInformationText = AndroidString.Get(Resource.String.banner_pix_fee_debit_information_body, debitFee);
            mFeeDebitInformationBanner = FindViewById<BannerInformationWhiteView>(Resource.Id.feeInformationBanner);
            mFeeDebitInformationBanner.SetBody(feeDebitInformationText);

            var serviceUnavailableAlertImage = View.FindViewById(Resource.Id.pixServiceUnavailableAlertImage);
            // The alert image is visible only when the service is unavailable.
            ViewVisibilityUtils.SetVisible(serviceUnavailableAlertImage, !pixExtraDataConfig.IsServiceAvailable);

            var transferOptionView = (View)FindViewById<PixHomeActionOptionView>(Resource.Id.transferOptionView);
            // The four payment tiles are disabled when the service is unavailable. The address key
            // tile below stays enabled and passes the availability flag on instead.
            transferOptionView.Enabled = pixExtraDataConfig.IsServiceAvailable;
            transferOptionView.SetOnClickListener(() =>
            {
                // When today's transaction limit is reached, a dialog shows the maximum daily
                // count and the transfer screen is not opened.
                if (pixExtraDataConfig.IsReachedTodayMaxNumberOfTransactions)
                {
                    MaterialDialogManager.Create(
                        Activity,
                        Resource.String.high_risk_account_dialog_title,
                        AndroidString.Get(Resource.String.high_risk_account_dialog_body, pixExtraDataConfig.MaxNumberOfDailyTransactions));
                    return;
                }

                Activities_PixTransferRequestActivity.Start(Activity, pixExtraDataConfig);
            });

            var createStaticQrCodeOptionView = (View)FindViewById<PixHomeActionOptionView>(Resource.Id.createStaticQrCodeOptionView);
            createStaticQrCodeOptionView.Enabled = pixExtraDataConfig.IsServiceAvailable;
            createStaticQrCodeOptionView.SetOnClickListener(() => Activities_PixCreateStaticQrCodeActivity.Start(Activity));

            var pastePayloadOptionView = (View)FindViewById<PixHomeActionOptionView>(Resource.Id.pastePayloadOptionView);
            pastePayloadOptionView.Enabled = pixExtraDataConfig.IsServiceAvailable;
            pastePayloadOptionView.SetOnClickListener(() => Activities_PixPastePayloadActivity.Start(Activity));

            var zxingQrCodeOptionView = (View)FindViewById<PixHomeActionOptionView>(Resource.Id.zxingQrCodeOptionView);
            zxingQrCodeOptionView.Enabled = pixExtraDataConfig.IsServiceAvailable;
            zxingQrCodeOptionView.SetOnClickListener(() => Activities_PixQrCodeReaderActivity.Start(Activity));

            var addressKeyOptionView = FindViewById<PixHomeActionOptionView>(Resource.Id.addressKeyOptionView);
            addressKeyOptionView.SetOnClickListener(() => Activities_PixAddressKeyIndexActivity.Start(Activity, pixExtraDataConfig.IsServiceAvailable));
        }

        public override void OnAttach(Context context)
        {
            base.OnAttach(context);
            // PixIndexFragment adds this fragment through the activity's fragment manager, so the
            // search runs over the fragments in that same manager. The result is the first
            // fragment that implements IPixIndexFragment.
            mPixIndexFragment = ParentFragmentManager.Fragments.ToList().Find(x => x is IPixIndexFragment) as IPixIndexFragment;
        }

        public void OnUpdate(List<PixAddressKeyDTO> addressKeys, decimal? accountBalance, PixExtraDataConfigDTO pixExtraDataConfig)
        {
            // Stops any pull-to-refresh spinner, whether or not a balance came back.
            mSwipeRefreshLayout.Refreshing = false;

            // A null balance hides the balance text's parent container. A value such as 150.5 is
            // shown formatted with the currency symbol and the container is made visible.
            if (accountBalance != null)
            {
                mAccountBalanceText.Text = ValueFormat.FormatWithCurrencySymbol(accountBalance.Value);
                ViewVisibilityUtils.SetParentVisible(mAccountBalanceText, true);
            }
            else
            {
                ViewVisibilityUtils.SetParentVisible(mAccountBalanceText, false);
            }

            // The banner is shown only when the debit fee applies to transfers and the service is
            // available.
            ViewVisibilityUtils.SetVisible(mFeeDebitInformationBanner, pixExtraDataConfig.ShouldChargeDebitFeeForTransfers && pixExtraDataConfig.IsServiceAvailable);
        }

        public static PixHomeFragment CreateInstance(PixExtraDataConfigDTO pixExtraDataConfig)
        {
            // Keeping the config in Arguments lets Android restore it when the fragment is
            // recreated.
            var bundle = BundleUtils.CreateModel(pixExtraDataConfig);
            return new PixHomeFragment()
            {
                Arguments = bundle
            };
        }
    }
}
