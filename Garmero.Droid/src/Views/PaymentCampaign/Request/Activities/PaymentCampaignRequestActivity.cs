/*
 * Runs the four-step wizard that creates a payment campaign. The steps are fragments in a
 * ViewPager2 that the user cannot swipe, and they share this activity's RequestModel through
 * IPaymentCampaignRequestStepHost. OnProceedRequested moves to the next step, refreshing and
 * initializing it first, or submits the model with ApiCampaignActions.Save on the last step.
 * OnBackPressed steps back, calling the previous step's OnRestored, or closes the activity from
 * the first step. After a successful save it opens the new campaign's detail screen and updates
 * the campaign list or switches to its tab. It then records the outcome and finishes.
 */
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.OS;
using AndroidX.Fragment.App;
using AndroidX.ViewPager2.Widget;
using Garmero.Core;
using Garmero.Core.Managers.Segment.Trackers;
using Garmero.Core.Models.PaymentCampaign.Request;
using Garmero.Droid.Components.SnackBar;
using Garmero.Droid.Components.ViewPagers;
using Garmero.Droid.Utils;
using Garmero.Droid.Views.PaymentCampaign.Detail.Activities;
using Garmero.Droid.Views.PaymentCampaign.Request.Fragments;
using Garmero.Droid.Views.PaymentCampaign.Request.Interfaces;

namespace Garmero.Droid.Views.PaymentCampaign.Request.Activities
{
    [Activity]
    public class PaymentCampaignRequestActivity : BaseCompatActivity, IPaymentCampaignRequestStepHost
    {
        /// <summary>
        /// Request code that Start passes to StartActivityForResult.
        /// </summary>
        public const int REQUEST_CODE = 1231;

        protected override int LayoutResource => Resource.Layout.paymentCampaignRequestActivity;

        private ViewPager2 mViewPager2;
        private DefaultFragmentStateAdapter mAdapter;

        public PaymentCampaignRequestDTO RequestModel { get; private set; }
        public List<string> ImagesPath { get; set; }

        private const string OPEN_FROM_BOTTOM_PARAM = "openFromBottom";

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            // The extra that picks the entry animation also picks the exit animation in
            // OnBackPressed, so the screen leaves the way it came in.
            if (IntentUtils.GetBooleanExtra(Intent, OPEN_FROM_BOTTOM_PARAM))
            {
                ActivityUtils.OpenFromTheBottom(this);
            }
            else
            {
                ActivityUtils.OpenFromTheLeft(this);
            }

            SetToolbarTitle(Resource.String.request_payment_link);

            // Created once per activity instance. The step fragments fill it in and
            // RequestCampaign sends it as is.
            RequestModel = new PaymentCampaignRequestDTO();

            var fragments = new List<Fragment>
                { new PaymentCampaignRequestInitialStepFragment(),
                    new PaymentCampaignRequestConfigurationStepFragment(),
                    new PaymentCampaignRequestImagesStepFragment(),
                    new PaymentCampaignRequestSummaryStepFragment()};

            mViewPager2 = FindViewById<ViewPager2>(Resource.Id.payment_campaign_request_view_pager);
            mViewPager2.Adapter = mAdapter = new DefaultFragmentStateAdapter(SupportFragmentManager, Lifecycle, fragments);
            // With swiping disabled, the page changes only through OnProceedRequested and
            // OnBackPressed.
            mViewPager2.UserInputEnabled = false;
            // The limit equals the page count, so all four step fragments stay alive and keep
            // their input while the user moves between them.
            mViewPager2.OffscreenPageLimit = mViewPager2.Adapter.ItemCount;

            // Only the first step is initialized here. OnProceedRequested initializes each later
            // step as it is reached.
            mAdapter.GetItem<PaymentCampaignRequestBaseStepFragment>(mViewPager2.CurrentItem).Init();
        }

        public void OnProceedRequested()
        {
            Keyboard.Hide();

            // On the last index, which is 3 for four steps, proceeding submits instead of moving
            // on.
            if (mViewPager2.CurrentItem == mViewPager2.Adapter.ItemCount - 1)
            {
                RequestCampaign();
            }
            else
            {
                // The next step is refreshed and initialized before the pager scrolls to it, so it
                // appears with up-to-date content.
                var fragment = mAdapter.GetItem(mViewPager2.CurrentItem + 1).Cast<PaymentCampaignRequestBaseStepFragment>();
                fragment.Refresh();
                fragment.Init();

                mViewPager2.SetCurrentItem(mViewPager2.CurrentItem + 1, true);
            }
        }

        private void RequestCampaign()
        {
            GarmeroMainThread.InvokeOnMainThreadAsync(async () =>
            {
                var crossLoading = FullScreenCrossLoading.Create(this, "Criando seu link de pagamento");

                var request = await ApiCampaignActions.Save(RequestModel);
                
                // The loading overlay is dismissed before the result is checked, so both outcomes
                // remove it.
                crossLoading.Dismiss();
                
                if (request.GetResponse(out Garmero.Core.Models.PaymentCampaign.PaymentCampaignDTO campaignDto))
                {
                    // Starts the detail screen from the activity opened before this one, as found
                    // in OpenedActivities.
                    PaymentCampaignDetailActivity.Start(OpenedActivities.Find(this).Previous.Value, campaignDto);

                    ActivityUtils.RunAfterPosted<PaymentCampaignDetailActivity>(activity =>
                    {
                        // If the navigation activity is already on the campaign list, it is
                        // flagged for an update. Otherwise it switches to the payment campaign
                        // tab.
                        if (GarmeroAndroid.NavigationActivityInstance.CurrentFragment is Detail.Fragments.PaymentCampaignListFragment)
                        {
                            SetNecessaryUpdate();
                        }
                        else
                        {
                            GarmeroAndroid.NavigationActivityInstance.ChangeFragment(SideBarTabId.PAYMENT_CAMPAIGN);
                        }

                        PaymentCampaignRequestTracker.OnSubmitSuccess();
                        
                        // Finishing only after the detail screen is posted takes the wizard out of
                        // the back stack behind the new screen.
                        Finish();
                    });
                }
                else
                {
                    GarmeroSnackbar.Show(this, request);
                    PaymentCampaignRequestTracker.OnSubmitError();
                }
            });
        }

        public override void OnHomeButtonClick()
        {
            base.OnHomeButtonClick();
            OnBackPressed();
        }

        public override void OnBackPressed()
        {
            Keyboard.Hide();

            // Going back from step n restores step n-1 before showing it.
            if (mViewPager2.CurrentItem > 0)
            {
                mAdapter.GetItem<PaymentCampaignRequestBaseStepFragment>(mViewPager2.CurrentItem - 1).OnRestored();
                mViewPager2.SetCurrentItem(mViewPager2.CurrentItem - 1, true);
            }
            else
            {
                base.OnBackPressed();

                if (IntentUtils.GetBooleanExtra(Intent, OPEN_FROM_BOTTOM_PARAM))
                {
                    ActivityUtils.CloseActivityToDown(this);
                }
                else
                {
                    ActivityUtils.CloseActivityToRight(this);
                }
            }
        }

        public static void Start(Activity activity, bool openFromBottom)
        {
            var intent = new Intent(activity, typeof(PaymentCampaignRequestActivity));
            intent.PutExtra(OPEN_FROM_BOTTOM_PARAM, openFromBottom);

            activity.StartActivityForResult(intent, REQUEST_CODE);
        }
    }
}
