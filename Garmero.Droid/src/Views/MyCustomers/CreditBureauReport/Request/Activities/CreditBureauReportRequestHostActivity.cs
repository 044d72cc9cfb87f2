/*
 * Hosts the credit bureau report request wizard as a ViewPager2 of step fragments with swiping
 * turned off. The steps share this activity's state through ICreditBureauReportRequestStepHost.
 * Start fetches the wizard index, then launches the activity with it and an optional pre-selected
 * customer. OnCreate reads both back and builds the request DTO and the step list from them.
 * NextStep moves forward by initializing the next page before scrolling to it, OnBackPressed moves
 * back by restoring the previous page, and RequestReport submits the request and moves on to the
 * final feedback step.
 */
using Android.App;
using Android.Content;
using Android.OS;
using AndroidX.Fragment.App;
using AndroidX.ViewPager2.Widget;
using Garmero.Core;
using Garmero.Core.API.Actions.CreditBureauReport;
using Garmero.Core.Managers.Segment.Trackers;
using Garmero.Core.Models.CreditBureauReport;
using Garmero.Droid.Components.SnackBar;
using Garmero.Droid.Components.ViewPagers;
using Garmero.Droid.Views.MyCustomers.CreditBureauReport.Request.Fragments;
using Garmero.Droid.Views.MyCustomers.CreditBureauReport.Request.Interfaces;
using Fragment = AndroidX.Fragment.App.Fragment;

namespace Garmero.Droid.Views.MyCustomers.CreditBureauReport.Request.Activities
{
    [Activity]
    public class CreditBureauReportRequestHostActivity : BaseCompatActivity, ICreditBureauReportRequestStepHost
    {
        /// <summary>
        /// Intent key for the optional customer; whether it is present decides which first steps
        /// the wizard gets.
        /// </summary>
        private const string PRE_SELECTED_CUSTOMER_PARAM = "preSelectedCustomerParam";

        public const int REQUEST_CODE = 1231;

        public CustomerModel SelectedCustomer { get; set; }

        public CreditBureauReportRequestDTO RequestDTO { get; private set; }

        public CreditBureauReportRequestWizardIndexDTO WizardIndex { get; private set; }

        /// <summary>
        /// Set only when the request succeeds; it stays null after a failed submission that still
        /// advanced to the feedback step.
        /// </summary>
        public CreditBureauReportDTO CreditBureauReport { get; private set; }

        public CreditBureauReportTrackOrigin TrackOrigin { get; private set; }

        private DefaultFragmentStateAdapter mAdapter;

        private ViewPager2 mViewPager;

        protected override int LayoutResource => Resource.Layout.credit_bureau_report_request_host_activity;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            ActivityUtils.OpenFromTheBottom(this);
            SetToolbarTitle(Resource.String.credit_bureau_report_request_title);

            SelectedCustomer = IntentUtils.GetModel<CustomerModel>(Intent, PRE_SELECTED_CUSTOMER_PARAM);
            // Must be read before BuildFragmentList runs, because the step list depends on whether
            // the index carries terms.
            WizardIndex = IntentUtils.GetModel<CreditBureauReportRequestWizardIndexDTO>(Intent);

            if (SelectedCustomer != null)
            {
                RequestDTO = new CreditBureauReportRequestDTO(SelectedCustomer);
                TrackOrigin = CreditBureauReportTrackOrigin.INFORMATIVE_STATE;
            }
            else
            {
                RequestDTO = new CreditBureauReportRequestDTO();
                TrackOrigin = CreditBureauReportTrackOrigin.EMPTY_STATE;
            }

            mViewPager = FindViewById<ViewPager2>(Resource.Id.view_pager);
            mViewPager.Adapter = mAdapter = new DefaultFragmentStateAdapter(SupportFragmentManager, Lifecycle, BuildFragmentList());

            mViewPager.UserInputEnabled = false;
            // The offscreen page limit equals the step count, so every step fragment stays created
            // alongside the current one instead of being rebuilt as the pager moves.
            mViewPager.OffscreenPageLimit = mViewPager.Adapter.ItemCount;

            // The first page gets Init here because NextStep only initializes the pages it moves
            // onto.
            mAdapter.GetItem<CreditBureauReportRequestBaseStepFragment>(mViewPager.CurrentItem).Init();
        }

        public void NextStep()
        {
            Keyboard.Hide(null);

            // Init runs on the next page before it is scrolled to, so that page renders from the
            // host state collected by the earlier steps.
            mAdapter.GetItem<CreditBureauReportRequestBaseStepFragment>(mViewPager.CurrentItem + 1).Init();
            mViewPager.SetCurrentItem(mViewPager.CurrentItem + 1, true);
        }

        public void RequestReport()
        {
            GarmeroMainThread.InvokeOnMainThreadAsync(async () =>
            {
                FullScreenCrossLoading fullScreenCrossLoading = FullScreenCrossLoading.Create(this, "Realizando consulta");

                ApiGenericRequest apiGenericRequest = await ApiCreditBureauReportActions.Save(RequestDTO);
                fullScreenCrossLoading.Dismiss();

                if (apiGenericRequest.GetResponse(out CreditBureauReportDTO creditBureauReport))
                {
                    CreditBureauReport = creditBureauReport;

                    NextStep();
                }
                else if (apiGenericRequest.ResponseStatusCode != System.Net.HttpStatusCode.RequestTimeout)
                {
                    NextStep();
                }
                else
                {
                    GarmeroSnackbar.Show(this, apiGenericRequest);
                }
            });
        }

        /// <summary>
        /// A pre-selected customer replaces the person type and customer steps with one report
        /// information step, and non-empty terms insert the overview and agreement steps before
        /// feedback. For example, a pre-selected customer with terms gives five pages: information,
        /// summary, terms overview, terms agreement, feedback. No customer and no terms gives four:
        /// person type, customer, summary, feedback.
        /// </summary>
        private System.Collections.Generic.List<Fragment> BuildFragmentList()
        {
            var fragments = new System.Collections.Generic.List<Fragment>();

            if (IntentUtils.HasModel(Intent, PRE_SELECTED_CUSTOMER_PARAM))
            {
                fragments.Add(new CreditBureauReportRequestReportInformationStepFragment());
            }
            else
            {
                fragments.Add(new CreditBureauReportRequestPersonTypeStepFragment());
                fragments.Add(new CreditBureauReportRequestCustomerStepFragment());
            }

            fragments.Add(new CreditBureauReportRequestSummaryStepFragment());

            if (!string.IsNullOrEmpty(WizardIndex.Terms))
            {
                fragments.Add(new CreditBureauReportRequestTermsOverviewStepFragment());
                fragments.Add(new CreditBureauReportRequestTermsAgreementStepFragment());
            }

            fragments.Add(new CreditBureauReportRequestFeedbackStepFragment());

            return fragments;
        }

        public override void OnHomeButtonClick()
        {
            base.OnHomeButtonClick();

            OnBackPressed();
        }

        public override void OnBackPressed()
        {
            Keyboard.Hide(null);

            // The current step can claim the back press by returning false, and then nothing else
            // happens.
            if (!mAdapter.GetItem<BaseFragment>(mViewPager.CurrentItem).OnBackPressed())
            {
                return;
            }

            // Stepping back is allowed only from pages strictly between the first and the last; on
            // the first page or the feedback page the wizard closes instead. With five pages, back
            // from index 3 restores index 2, while back from index 4 closes the activity.
            if ((mViewPager.CurrentItem > 0) && (mViewPager.CurrentItem < mViewPager.Adapter.ItemCount - 1))
            {
                mAdapter.GetItem<CreditBureauReportRequestBaseStepFragment>(mViewPager.CurrentItem - 1).OnRestored();
                mViewPager.SetCurrentItem(mViewPager.CurrentItem - 1, true);
            }
            else
            {
                base.OnBackPressed();
                ActivityUtils.CloseActivityToDown(this);
            }
        }

        public static void Start(Activity activity, CustomerModel customerModel = null)
        {
            // A loading overlay stays up while the wizard index is fetched; the activity opens
            // only once the index arrives, otherwise the error is shown on the calling activity.
            GarmeroMainThread.InvokeOnMainThreadAsync(async () =>
            {
                FullScreenCrossLoading fullScreenCrossLoading = FullScreenCrossLoading.Create(activity, Resource.String.loading);

                ApiGenericRequest apiGenericRequest = await ApiCreditBureauReportActions.RequestWizardIndex();
                fullScreenCrossLoading.Dismiss();

                if (apiGenericRequest.GetResponse(out CreditBureauReportRequestWizardIndexDTO creditBureauReportWizardIndex))
                {
                    var intent = new Intent(activity, typeof(CreditBureauReportRequestHostActivity));

                    IntentUtils.PutModel(intent, creditBureauReportWizardIndex);

                    if (customerModel != null)
                    {
                        IntentUtils.PutModel(intent, PRE_SELECTED_CUSTOMER_PARAM, customerModel);
                    }

                    activity.StartActivityForResult(intent, REQUEST_CODE);
                }
                else
                {
                    GarmeroSnackbar.Show(activity, apiGenericRequest);
                }
            });
        }
    }
}
