/*
 * Hosts the three-step fingerprint activation wizard in a ViewPager2: intro request, then password
 * and fingerprint check, then success. Step fragments drive it through
 * IFingerprintActivationStepHost. OnProceedRequested moves one page forward, and
 * OnAuthenticationSucceeded calls SetNecessaryUpdate and closes. AuthenticationActivity starts it
 * through Start with REQUEST_CODE and reacts to an Ok result. The screen closes whenever
 * fingerprints become unusable.
 */
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.OS;
using AndroidX.Fragment.App;
using AndroidX.ViewPager2.Widget;
using Garmero.Core;
using Garmero.Droid.Components.ImageViews;
using Garmero.Droid.Components.ViewPagers;
using Garmero.Droid.Utils.Fingerprint;
using Garmero.Droid.Utils.Views;
using Garmero.Droid.Views.Authentication.Reauthentication.FingerprintActivation.Fragments;
using Garmero.Droid.Views.Authentication.Reauthentication.FingerprintActivation.Interfaces;
using Fragment = AndroidX.Fragment.App.Fragment;

namespace Garmero.Droid.Views.Authentication.Reauthentication.FingerprintActivation.Activities
{
    [Activity(Theme = "@style/Theme.MaterialComponents.Translucent")]
    public class FingerprintActivationHostActivity : BaseCompatActivity, IFingerprintActivationStepHost
    {
        /// <summary>
        /// AuthenticationActivity compares incoming results to this code.
        /// </summary>
        public const int REQUEST_CODE = 123;
        
        private ViewPager2 mViewPager2;

        private CustomImageView mCloseImageView;

        private DefaultFragmentStateAdapter mAdapter;

        protected override int LayoutResource => Resource.Layout.activity_fingerprint_activation_host;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            mCloseImageView = FindViewById<CustomImageView>(Resource.Id.close_image_view, new SafeOnClickListener(() => ActivityUtils.CloseActivityToDown(this)));

            mViewPager2 = FindViewById<ViewPager2>(Resource.Id.view_pager);
            // The list order is the page index; OnBackPressed and OnProceedRequested look up
            // fragments by this index.
            mViewPager2.Adapter = mAdapter = new DefaultFragmentStateAdapter(SupportFragmentManager, Lifecycle, BuildFragments());
            // Pages change only through the steps' buttons and back, so the password step can't be
            // swiped past.
            mViewPager2.UserInputEnabled = false;
        }

        List<Fragment> BuildFragments()
        {
            return new List<Fragment>()
            {
                new FingerprintActivationRequestFragment(),
                new FingerprintActivateFragment(),
                new FingerprintActivationSucceededFragment()
            };
        }

        public override void OnBackPressed()
        {
            // On the first page back closes the wizard. On later pages it goes one page back only
            // if the current step allows it, so back does nothing on the success page.
            if (mViewPager2.CurrentItem > 0)
            {
                var currentFragment = ((BaseFingerprintActivationStepFragment)mAdapter.GetItem(mViewPager2.CurrentItem));
                if (currentFragment.CanBackToPreviousStep)
                {
                    mViewPager2.SetCurrentItem(mViewPager2.CurrentItem - 1, true);
                }
            }
            else
            {
                ActivityUtils.CloseActivityToDown(this);
            }
        }

        public void OnProceedRequested()
        {
            // Looks at the next page's fragment so the close icon is hidden before reaching a step
            // that can't go back. It must not be called from the last page, since that index would
            // be past the list.
            var fragment = ((BaseFingerprintActivationStepFragment)mAdapter.GetItem(mViewPager2.CurrentItem + 1));
            ViewVisibilityUtils.SetInvisible(mCloseImageView, !fragment.CanBackToPreviousStep);
            
            mViewPager2.SetCurrentItem(mViewPager2.CurrentItem + 1, true);
        }
        
        public void OnAuthenticationSucceeded()
        {
            SetNecessaryUpdate();
            ActivityUtils.CloseActivityToDown(this);
        }

        protected override void OnResume()
        {
            base.OnResume();
            // Closes if fingerprints became unusable, for example after returning from settings.
            if (!FingerprintUtils.CanUseFingerprint())
                ActivityUtils.CloseActivityToDown(this);
        }


        public static void Start(BaseCompatActivity activity)
        {
            activity.StartActivityForResult(typeof(FingerprintActivationHostActivity), REQUEST_CODE);
        }
    }
}
