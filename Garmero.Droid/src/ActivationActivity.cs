/*
 * Shows the activation screen as a host for a single fragment, started for a result. A back press
 * or the toolbar home button is offered to the hosted fragment first, and the screen closes only
 * when the fragment does not take it.
 */
using Android.App;
using Android.Content;
using Android.OS;

namespace Garmero.Droid
{
    /// <summary>
    /// Account activation: hosts ActivationFragment, which confirms the mobile phone by SMS code.
    /// Back goes to the fragment, which decides whether to step back or close.
    /// </summary>
    [Activity(Theme = "@style/MyTheme.NoWindowTranslucentStatus")]
    public class ActivationActivity : BaseCompatActivity
    {
        /// <summary>
        /// Start passes this code to StartActivityForResult, so the calling screen can recognise
        /// this screen's result.
        /// </summary>
        public const int REQUEST_CODE = 0x0AC7;

        protected override int LayoutResource => Resource.Layout.activation_activity;

        private ActivationFragment mActivationFragment;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            ActivityUtils.OpenFromTheBottom(this);

            mActivationFragment = new ActivationFragment();

            // Committed at once, so the fragment is attached before OnCreate returns; allowing
            // state loss keeps a late commit from throwing.
            SupportFragmentManager
                .BeginTransaction()
                .Replace(Resource.Id.fragment_container, mActivationFragment)
                .CommitNowAllowingStateLoss();
        }

        public override void OnHomeButtonClick()
        {
            base.OnHomeButtonClick();
            // Home goes through the same path as back, so the fragment can step back instead of
            // the screen closing.
            OnBackPressed();
        }

        public override void OnBackPressed()
        {
            // True means the fragment consumed the press.
            if (mActivationFragment != null && mActivationFragment.OnBackPressed())
            {
                return;
            }

            this.CloseActivityToDown();
        }

        public static void Start(Activity activity)
        {
            var intent = new Intent(activity, typeof(ActivationActivity));
            activity.StartActivityForResult(intent, REQUEST_CODE);
        }
    }
}
