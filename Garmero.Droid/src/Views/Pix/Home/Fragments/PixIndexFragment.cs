/*
 * Fetches the address key list to decide which Pix screen fills flPixContainer. When Pix is usable
 * or keys exist, it shows the home fragment; otherwise it shows the not-approved fragment. It then
 * decides whether to start the introduction pager. FetchAddressKey runs when the view is created,
 * on retry from the loading layout, on refresh from PixHomeFragment and on OnUpdateNecessary. The
 * home fragment is created once and later only receives OnUpdate calls.
 */
using Android.OS;
using Android.Views;
using Android.Widget;
using Garmero.Core;
using Garmero.Core.Api.Actions.Pix;
using Garmero.Core.Models.Pix;
using Garmero.Core.Models.Pix.AddressKey;
using Garmero.Core.Models.Pix.AddressKey.Enums;
using Garmero.Droid.Components.SnackBar;
using Garmero.Droid.Views.Pix.Home.Activities;
using Garmero.Droid.Views.Pix.Home.Interfaces;
using Java.Interop;
using System;
using System.Linq;

namespace Garmero.Droid.Views.Pix.Home.Fragments
{
    public class PixIndexFragment : BaseFragment, IPixIndexFragment
    {
        private GarmeroLoadingLayout mGarmeroLoadingLayout;
        private PixHomeFragment mPixHomeFragment;

        protected override int LayoutResource => Resource.Layout.fragment_recurse_view;

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            mGarmeroLoadingLayout = FindViewById<GarmeroLoadingLayout>(Resource.Id.garmeroLoadingLayout);
            // Retry from the loading layout reruns the whole fetch.
            mGarmeroLoadingLayout.OnTryAgainAction += FetchAddressKey;

            FetchAddressKey();
        }

        private void FetchAddressKey()
        {
            GarmeroMainThread.InvokeOnMainThreadAsync(async () =>
            {
                mGarmeroLoadingLayout.StartLoading();

                var apiRequest = await ApiAddressKeyActions.List(0, 1);
                // The fragment may have been detached while awaiting; stopping here keeps a
                // missing Activity from being used. The same check follows the balance call below.
                if (Activity == null)
                {
                    return;
                }
                if (apiRequest.GetResponse(out ObjectListModel<PixAddressKeyDTO> listModel))
                {
                    var pixExtraDataConfig = listModel.GetExtraObject<PixExtraDataConfigDTO>("pixExtraDataInfo");
                    // The home screen is used when CanUsePix is true or at least one address key
                    // came back; otherwise the not-approved screen replaces the container.
                    if (pixExtraDataConfig.CanUsePix || listModel.Data.Any())
                    {
                        var accountBalance = await ApiFinanceActions.GetBalance();
                        if (Activity == null)
                        {
                            return;
                        }
                        // Created on the first successful fetch only; later fetches reuse it, so
                        // its Arguments keep the config from that first fetch.
                        if (mPixHomeFragment == null)
                        {
                            mPixHomeFragment = PixHomeFragment.CreateInstance(pixExtraDataConfig);
                            SetFragment(mPixHomeFragment);
                        }
                        ObjectUtils.Cast<IPixHomeFragment>(mPixHomeFragment).OnUpdate(listModel.Data, accountBalance, pixExtraDataConfig);
                    }
                    else
                    {
                        SetFragment(new PixAccountNotFullyApprovedFragment());
                    }

                    // If keys exist and the introduction is not forced, both introductions are
                    // marked seen and nothing starts. Otherwise the introduction starts when it
                    // was never seen or is forced. For example, no keys and Saw false starts it,
                    // and its OnPosted then sets Saw to true.
                    var shouldShowPixAddressKeyRegistrationCarrousel = listModel.Data.Any() && !UserSharedSettings.ShouldForcePixIntroductionCarrousel;
                    if (shouldShowPixAddressKeyRegistrationCarrousel)
                    {
                        UserSharedSettings.SawPixAddressKeysCarrousel = true;
                        UserSharedSettings.SawPixIntroductionCarrousel = true;
                    }
                    else if (!UserSharedSettings.SawPixIntroductionCarrousel || UserSharedSettings.ShouldForcePixIntroductionCarrousel)
                    {
                        PixIntroductionCarrouselActivity.Start(Activity);
                    }

                    mGarmeroLoadingLayout.FinishLoading();
                }
                else
                {
                    // On a failed request, the loading layout shows its network problem state and
                    // a snackbar reports the request; the container is left unchanged.
                    mGarmeroLoadingLayout.NetworkProblem();
                    GarmeroSnackbar.Show(Activity, apiRequest);
                }
            });
        }

        private void SetFragment(BaseFragment fragment)
        {
            // CommitNowAllowingStateLoss runs the transaction synchronously, so the new fragment's
            // view exists before the OnUpdate call that follows. It also does not throw when the
            // activity state has already been saved.
            Activity
                .SupportFragmentManager
                .BeginTransaction()
                .Replace(Resource.Id.flPixContainer, fragment)
                .CommitNowAllowingStateLoss();
        }

        /// <summary>
        /// Called by PixHomeFragment when the user pulls to refresh.
        /// </summary>
        public void OnRefreshRequired()
        {
            FetchAddressKey();
        }

        /// <summary>
        /// Refetches after the base handling when an update is signaled.
        /// </summary>
        public override void OnUpdateNecessary()
        {
            base.OnUpdateNecessary();
            FetchAddressKey();
        }
    }
}
