/*
 * Hosts one fragment, chosen by a SideBarTabId passed in the intent, with an optional initial tab
 * index. OnCreate reads the extras and gets the fragment and title from GetViewData. It connects
 * tab callbacks, requests the tab, commits the fragment and sets the toolbar. An unknown id closes
 * the activity at once. Later activity results, necessary updates and back presses are forwarded
 * to the stored fragment. Start packs the extras and launches for a result with REQUEST_CODE.
 */
using Android.App;
using Android.Content;
using Android.OS;
using AndroidX.Fragment.App;
using Garmero.Core;
using Garmero.Droid.Views.AccountConfiguration.CriticalAction.Index;
using Garmero.Droid.Views.Pix.Home.Fragments;

namespace Garmero.Droid
{
    [Activity(Theme = "@style/MyTheme.NoWindowTranslucentStatus")]
    public class FragmentViewActivity : BaseCompatActivity, ITabbedHostFragmentCallback
    {
        protected override int LayoutResource => Resource.Layout.fragment_container;

        /// <summary>
        /// Extra keys written by Start and read in OnCreate; both sides must use the same
        /// constants.
        /// </summary>
        private const string FRAGMENT_PARAM = "fragment";
        private const string TAB_INDEX_PARAM = "tabIndex";
        public const int REQUEST_CODE = 4416;

        private BaseFragment mFragment;
        /// <summary>
        /// -1 means no tab was requested. It is both the GetIntExtra default and Start's default
        /// argument.
        /// </summary>
        private int mTabIndex;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            OverridePendingTransition(Resource.Animation.hold, Resource.Animation.hold);

            mTabIndex = Intent.GetIntExtra(TAB_INDEX_PARAM, -1);

            // This tuple declares a local that hides the field of the same name. The field is
            // assigned only after setup succeeds, so it stays null when the id is unknown.
            var (mFragment, title) = GetViewData(IntentUtils.GetEnum<SideBarTabId>(Intent, FRAGMENT_PARAM));

            if (mFragment is BaseTabbedHostFragment tabbedHostFragment)
            {
                tabbedHostFragment.TabbedFragmentCallback = this;
            }

            // The tab is requested before the transaction below attaches the fragment.
            if (mFragment is ITabbedHostFragment tabbedHost && mTabIndex != -1)
            {
                tabbedHost.OnTabChangedRequested(mTabIndex);
            }

            if (ObjectUtils.IsNotNull(mFragment)) 
            {
                // CommitAllowingStateLoss lets the commit proceed even if the activity state was
                // already saved; the transaction may then be lost on restore.
                SupportFragmentManager
                    .BeginTransaction()
                    .Replace(Resource.Id.fragment_content, mFragment)
                    .CommitAllowingStateLoss();

                if (ObjectUtils.IsNotNull(Toolbar)) 
                {
                    GarmeroToolbar.SetGarmeroLogoVisible(mFragment.ShouldShowGarmeroLogoOnToolbar);

                    // A fragment that shows the logo gets an empty title, so the two don't
                    // overlap.
                    if (mFragment.ShouldShowGarmeroLogoOnToolbar) {
                        SupportActionBar.Title = string.Empty;
                    } else {
                        SupportActionBar.Title = title;
                    }
                }

                this.mFragment = mFragment;
            }
            else 
            {
                // mFragment is null here, so OnBackPressed closes the activity directly.
                OnBackPressed();
            }
        }

        (BaseFragment, string) GetViewData(SideBarTabId sideBarTabId)
        {
            // Maps each supported id to a new fragment and its title. Any other id yields (null,
            // null), which OnCreate treats as nothing to show.
            if (sideBarTabId == SideBarTabId.HELP_CENTER) 
            {
                return (new HelpCenterFragment(), GetString(Resource.String.help_center));
            }
            else if (sideBarTabId == SideBarTabId.CRITICAL_ACTION) 
            {
                // The critical-action title depends on whether the token app is already enabled.
                var stringId = TokenAppService.HasTokenAppEnabled()
                    ? Resource.String.change_token_user_ra
                    : Resource.String.create_token_user_ra;

                return (new CriticalActionHostFragment(), GetString(stringId));
            }
            else if (sideBarTabId == SideBarTabId.INFORMATIONS)
            {
                return (new Views.AccountConfiguration.Information.InformationFragment(), GetString(Resource.String.activate_mobile));
            }
            else if (sideBarTabId == SideBarTabId.DOCUMENT)
            {
                return (new DocumentFragment(), GetString(Resource.String.documents));
            }
            else if (sideBarTabId == SideBarTabId.PIX)
            {
                return (new PixIndexFragment(), GetString(Resource.String.pix));
            }
            else 
            {
                return (null, null);
            }
        }

        public override void OnNecessaryUpdate()
        {
            base.OnNecessaryUpdate();
            mFragment.OnUpdateNecessary();
        }

        protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);

            mFragment.OnActivityResult(requestCode, resultCode, data);
        }

        public override void OnNecessaryUpdate(Intent data)
        {
            base.OnNecessaryUpdate(data);
            mFragment.OnUpdateNecessary(data);
        }

        public override void OnHomeButtonClick()
        {
            base.OnHomeButtonClick();
            ActivityUtils.CloseActivityToRight(this);
        }

        public override void OnBackPressed()
        {
            // A fragment returning true from OnBackPressed lets the activity close. Returning
            // false means the fragment handled the press itself.
            if (mFragment == null || mFragment.OnBackPressed())
            {
                ActivityUtils.CloseActivityToRight(this);
            }
        }

        /// <summary>
        /// Calls OnCreate's decoding with the same keys; tabIndex -1 means no tab is selected on
        /// open.
        /// </summary>
        public static void Start(Activity activity, SideBarTabId sideBarTabId, int tabIndex = -1)
        {
            Intent intent = new Intent(activity, typeof(FragmentViewActivity));

            IntentUtils.PutEnum(intent, FRAGMENT_PARAM, sideBarTabId);
            intent.PutExtra(TAB_INDEX_PARAM, tabIndex);

            activity.StartActivityForResult(intent, REQUEST_CODE);
        }

        /// <summary>
        /// Required by ITabbedHostFragmentCallback; tab changes need no action in this host.
        /// </summary>
        public void OnPageChanged(int index)
        {
        }
    }
}
