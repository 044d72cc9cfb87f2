/*
 * Loads the user's address keys and external claims in parallel, then shows either an empty-state
 * fragment or a list fragment in one container, with a skeleton view during loading. Fetch is the
 * only loading path. It runs on create, on the skeleton's retry, when a child fragment calls
 * OnRefreshRequired, and after OnNecessaryUpdate. The two fragment fields hold the screen state:
 * each branch of Fetch sets one and nulls the other, and they tell Fetch whether the current
 * fragment can be kept. Fetch also decides whether to open the carousel, using two user settings
 * that the carousel changes when it opens.
 */
using System;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Garmero.Core;
using Garmero.Core.Api.Actions.Pix;
using Garmero.Core.Models.Pix.AddressKey;
using Garmero.Core.Models.Pix.AddressKey.Claims;
using Garmero.Core.Services;
using Garmero.Droid.Components;
using Garmero.Droid.Components.CustomViews;
using Garmero.Droid.Utils;
using Garmero.Droid.Views.AccountConfiguration.CriticalAction.Authorization.Helpers;
using Garmero.Droid.Views.Pix.AddressKey.Fragments;
using Garmero.Droid.Views.Pix.AddressKey.Interfaces;
using Garmero.Droid.Views.Pix.Common;
using Garmero.Droid.Views.Pix.Common.Authorization.Activities;

namespace Garmero.Droid.Views.Pix.AddressKey.Activities
{
    [Activity]
    public class PixAddressKeyIndexActivity : BaseCompatActivity, IPixAddressKeyHomeActivity
    {
        public const int REQUEST_CODE = 0x11E8;

        /// <summary>
        /// Id of the help item added in OnCreateOptionsMenu; it is only compared against in
        /// OnOptionsItemSelected.
        /// </summary>
        private const int HELP_MENU_ITEM_ID = 444;
        /// <summary>
        /// Extra name shared by Start and Fetch; its boolean is passed to the list fragment's
        /// CreateInstance.
        /// </summary>
        private const string IS_SERVICE_AVAILABLE_PARAM = "isServiceAvilableParam";

        protected override int LayoutResource => Resource.Layout.activity_pix_address_key_index;

        private GarmeroSkeletonView mSkeletonView;
        private PixAddressKeyPixAddressKeyListFragment mPixAddressKeyPixAddressKeyListFragment;
        private PixAddressKeyEmptyStateFragment mPixAddressKeyEmptyStateFragment;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            ActivityUtils.OpenFromTheLeft(this);
            SetToolbarTitle(Resource.String.pix_title);

            mSkeletonView = FindViewById<GarmeroSkeletonView>(Resource.Id.skeleton_view);
            // Retry on the skeleton reruns the whole fetch.
            mSkeletonView.OnTryAgainAction = Fetch;
            Fetch();
        }

        public void OnRefreshRequired()
        {
            Fetch();
        }

        private void Fetch()
        {
            // Both calls start at once on the thread pool. Fetch returns without waiting on the
            // calling thread.
            var listAddressKeysTask = System.Threading.Tasks.Task.Run(PixService.ListAddressKeys);
            var listExternalClaimsTask = System.Threading.Tasks.Task.Run(PixService.ListExternalClaims);

            // A further task blocks until both calls finish. Its continuation then moves to the
            // main thread, where fragments can be changed.
            System.Threading.Tasks.Task.Factory.StartNew(() =>
            {
                System.Threading.Tasks.Task.WaitAll(listAddressKeysTask, listExternalClaimsTask);
            }).ContinueWith((System.Threading.Tasks.Task task) =>
            {
                GarmeroMainThread.InvokeOnMainThreadAsync(() =>
                {
                    // The screen counts as empty only when both lists are empty; claims with no
                    // keys still show the list.
                    var isListEmpty = CollectionUtils.IsEmpty(listAddressKeysTask.Result) && CollectionUtils.IsEmpty(listExternalClaimsTask.Result);
                    if (isListEmpty)
                    {
                        // The first-time carousel opens only while the seen flag is false. The
                        // carousel sets that flag to true when it opens.
                        if (!UserSharedSettings.SawPixAddressKeysCarrousel)
                        {
                            PixAddressKeyCarrouselActivity.Start(this);
                        }

                        // If the empty state is already shown, it is kept and loading just stops,
                        // so refreshes do not replace the fragment.
                        if (mPixAddressKeyEmptyStateFragment != null)
                        {
                            mSkeletonView.FinishLoading();
                            return;
                        }

                        mPixAddressKeyEmptyStateFragment = new PixAddressKeyEmptyStateFragment();
                        SetFragment(mPixAddressKeyEmptyStateFragment);

                        // Clearing the list field makes a later non-empty fetch build a new list
                        // fragment instead of updating one that was replaced.
                        mPixAddressKeyPixAddressKeyListFragment = null;
                    }
                    else
                    {
                        // When keys exist, the forced flag reopens the carousel. Otherwise the
                        // carousel is marked as seen, so a user who already has keys is never
                        // shown the first-time carousel automatically.
                        if (UserSharedSettings.ShouldForcePixAddressKeysCarrousel) 
                        {
                            PixAddressKeyCarrouselActivity.Start(this);
                        }
                        else
                        {
                            UserSharedSettings.SawPixAddressKeysCarrousel = true;
                        }

                        // The list fragment is created once and reused; later fetches only push
                        // new data to it through OnUpdate.
                        if (mPixAddressKeyPixAddressKeyListFragment == null)
                        {
                            mPixAddressKeyPixAddressKeyListFragment = PixAddressKeyPixAddressKeyListFragment.CreateInstance(IntentUtils.GetBooleanExtra(Intent, IS_SERVICE_AVAILABLE_PARAM));
                            SetFragment(mPixAddressKeyPixAddressKeyListFragment);
                        }

                        // Both results reach the list fragment through the
                        // IPixAddressKeyListFragment interface.
                        ObjectUtils.Cast<IPixAddressKeyListFragment>(mPixAddressKeyPixAddressKeyListFragment).OnUpdate(listAddressKeysTask.Result, listExternalClaimsTask.Result);

                        mPixAddressKeyEmptyStateFragment = null;
                    }

                    mSkeletonView.FinishLoading();
                });
            });
        }

        private void SetFragment(BaseFragment fragment)
        {
            // CommitNowAllowingStateLoss applies the replacement at once, even if the activity's
            // state was saved while the fetch ran.
            SupportFragmentManager
                .BeginTransaction()
                .Replace(Resource.Id.fragment_pix_address_key_list_content, fragment)
                .CommitNowAllowingStateLoss();
        }

        public override bool OnCreateOptionsMenu(IMenu menu)
        {
            var helpMenuItem = menu.Add(Menu.None, HELP_MENU_ITEM_ID, 0, Resource.String.how_to_work);
            helpMenuItem.SetIcon(Resource.Drawable.ic_info);
            // ShowAsAction.Always keeps the help icon on the toolbar. Selecting it reopens the
            // carousel.
            helpMenuItem.SetShowAsAction(ShowAsAction.Always);

            return base.OnCreateOptionsMenu(menu);
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            var id = item.ItemId;
            
            if (id == HELP_MENU_ITEM_ID)
            {
                PixAddressKeyCarrouselActivity.Start(this);
            }

            // The base handler still runs for every item, the help item included.
            return base.OnOptionsItemSelected(item);
        }

        public override void OnHomeButtonClick()
        {
            base.OnHomeButtonClick();

            OnBackPressed();
        }

        public override void OnBackPressed()
        {
            base.OnBackPressed();
            ActivityUtils.CloseActivityToRight(this);
        }

        public override void OnNecessaryUpdate()
        {
            base.OnNecessaryUpdate();
            SetNecessaryUpdate();

            // The skeleton is restarted before refetching, so the old content stays covered while
            // loading.
            mSkeletonView.StartLoading();
            Fetch();
        }

        public static void Start(Activity activity, bool isServiceAvailable = true)
        {
            var intent = new Intent(activity, typeof(PixAddressKeyIndexActivity));
            // isServiceAvailable defaults to true when the caller leaves it out.
            intent.PutExtra(IS_SERVICE_AVAILABLE_PARAM, isServiceAvailable);
            activity.StartActivityForResult(intent, REQUEST_CODE);
        }
    }
}
