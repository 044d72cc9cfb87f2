/*
 * Shows the user's bank accounts in a tab and opens the detail screen for a new or tapped account.
 * When the menu is created, it shows a dialog if the commercial CPF/CNPJ is empty; otherwise it
 * loads the list the first time. Loading calls the list endpoint, wraps the result in a
 * BankListAdapter and toggles the empty state. The add buttons do nothing until that adapter
 * exists, and its main account decides whether adding is allowed. OnUpdateNecessary reloads the
 * list and can also open the documentation screen.
 */
using Android.OS;
using Android.Views;
using Android.Widget;
using Android.Content;
using Google.Android.Material.FloatingActionButton;
using Google.Android.Material.Tabs;
using Garmero.Core;
using Garmero.Core.Models.AccountConfiguration.Information.BankAccount;
using Garmero.Core.Managers;
using Garmero.Core.Managers.Segment.Trackers;
using Garmero.Droid.Utils.Views;
using Exception = System.Exception;

namespace Garmero.Droid.Views.AccountConfiguration.Information.BankAccount.Fragments
{
	public class InformationBankAccountFragment : BaseTabFragment, TabLayout.IOnTabSelectedListener
	{
		private LinearLayout mEmptyStateLayout;

		private ListView mBankAccountListView;
		private Adapters.BankListAdapter mBankAdapter;

		/// <summary>
		/// Set once a response has been handled without an exception, so later menu creations skip
		/// the reload.
		/// </summary>
		private bool mLoadedFirstTime;
		private GarmeroSkeletonView mSkeletonView;

		private FloatingActionButton mFab;
		private TabLayout mMainTab;

		/// <summary>
		/// Read from the list response's extra data and passed to the detail screen when adding an
		/// account.
		/// </summary>
		private bool mShouldOpenDocumentationAfterSave;

		protected override int LayoutResource => Resource.Layout.information_bank_account_list;

		/// <summary>
		/// Wires up the list, both add buttons and the skeleton's retry action. Data loading starts
		/// from OnCreateMenu, not from here.
		/// </summary>
		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			mBankAccountListView = view.FindViewById<ListView>(Resource.Id.informationBankAccountListView);
			mBankAccountListView.ItemClick += OnItemClick;            

			// The tab layout is looked up on the hosting activity, not on this fragment's view.
			mMainTab = Activity.FindViewById<TabLayout>(Resource.Id.infoMainTab);

			mFab = view.FindViewById<FloatingActionButton>(Resource.Id.informationPersonalAddButton);
			mFab.SetOnClickListener(OpenBankAccountDetail);
			mFab.ContentDescription = GetString(Resource.String.content_description_button_new_bank_account);

			mSkeletonView = view.FindViewById<GarmeroSkeletonView>(Resource.Id.mainNewBankAccountSkeleton);
			mSkeletonView.OnTryAgainAction = RetrieveBankList;

			view.FindViewById(Resource.Id.informationPersonalAddButton2).SetOnClickListener(OpenBankAccountDetail);

			mEmptyStateLayout = view.FindViewById<LinearLayout>(Resource.Id.emptyStateLayout);

			return view;
		}

		private void OpenBankAccountDetail() 
		{
			// The main-account check below needs the adapter, so taps are ignored until the list
			// has loaded.
			if (mBankAdapter == null) return;

			// Adding needs a CPF/CNPJ in the commercial info. Without one the tap does nothing.
			if (string.IsNullOrEmpty(UserSharedSettings.CommercialInfo?.CpfCnpj)) 
			{
				return;
			}

			// The list is made non-clickable here and handed to EnableClickableAfter with 1000 ms
			// at the end.
			mBankAccountListView.Clickable = false;
			var mainAccount = mBankAdapter.GetMainAccount();

			// A new account is allowed when there is no main account yet, or when the main account
			// is APPROVED and a transfer has been confirmed. Otherwise an error toast is shown.
			if (mainAccount == null || (mainAccount.StatusEnum == StatusEnum.APPROVED && SharedUserConfig.HasConfirmedTransfer))
			{
				Bundle extras = new Bundle();
				extras.PutBoolean("shouldOpenDocumentationAfterSave", mShouldOpenDocumentationAfterSave);
				extras.PutBoolean("openedFromNavigationActivity", Activity is NavigationActivity);

				// Starts detail with an empty model for creation and also passes the current main
				// account.
				Views.AccountConfiguration.Information.BankAccount.Activities.InformationBankDetailActivity.Start(Activity, new BankAccountInfoModel(), mainAccount, extras);
			}
			else 
			{
				CustomToast.Create(Resource.String.error_bank_was_never_confirmed, ToastLength.Long);
            }

			ViewUtils.EnableClickableAfter(mBankAccountListView, 1000);
		}

		private void OnItemClick(object sender, AdapterView.ItemClickEventArgs e)
		{
			if (sender == mBankAccountListView)
			{
				// Opens the tapped account with null extras, unlike the add path.
				Views.AccountConfiguration.Information.BankAccount.Activities.InformationBankDetailActivity.Start(Activity, mBankAdapter[e.Position], mBankAdapter.GetMainAccount(), null);
			}
		}

		private void RetrieveBankList()
		{
			// The try block covers only the handling of the response, not the awaited request.
			ViewUtils.RunOnUiThread(async () =>
			{
				ApiGenericRequest response = await ApiBankAccountActions.List(30, 0, null);

				try
				{
					// When GetRequestResponse returns false, the existing adapter and empty state
					// are left unchanged.
					if (mSkeletonView.GetRequestResponse(response))
					{
						var list = (ObjectListModel<BankAccountInfoModel>)response.ResponseList;
						mShouldOpenDocumentationAfterSave = list.ExtraData.ExtractAttribute<bool>("shouldOpenDocumentationAfterSave");
						// Uses the fragment constructor so that FormatList runs and rows show
						// their status.
						mBankAdapter = new Adapters.BankListAdapter(this, list.Data);
						mBankAccountListView.Adapter = mBankAdapter;

						// An empty result shows the empty-state layout and hides the FAB.
						EmptyState(mBankAdapter.Count == 0);
					}

					mLoadedFirstTime = true;
				}
				catch (Exception ex)
				{
					MobileAlertManager.Alert(ex, $"{nameof(InformationBankAccountFragment)}.{nameof(RetrieveBankList)}()", MobileAlertManager.ValidateParameters(mSkeletonView, mBankAccountListView));
				}
			});
		}

		public override void OnCreateMenu(IMenu item)
		{
			// When there is no CPF/CNPJ, the dialog is shown after 500 ms and the list is never
			// requested.
			if (string.IsNullOrEmpty(UserSharedSettings.CommercialInfo?.CpfCnpj))
			{
				ActionUtils.RunAfter(ShowInvalidPersonalInfoDialog, 500);
			}
			else if (!mLoadedFirstTime) 
			{
				RetrieveBankList();
			}

			// Clearing first keeps this fragment registered only once, even though this runs on
			// every menu creation.
			mMainTab.ClearOnTabSelectedListeners();
			mMainTab.AddOnTabSelectedListener(this);
			
			OnboardingTracker.BankAccountOpen();

			base.OnCreateMenu(item);
		}

		private void EmptyState(bool show) 
		{
			// Visibility is applied to the parent of the empty-state layout, not to the layout
			// itself.
			Garmero.Droid.Utils.Views.ViewVisibilityUtils.SetParentVisible(mEmptyStateLayout, show);
			Garmero.Droid.Utils.Views.ViewVisibilityUtils.SetVisible(mFab, !show);
		}

		/// <summary>
		/// Reloads on every call, no matter what mLoadedFirstTime says, and shows loading first.
		/// </summary>
		public override void OnUpdateNecessary(Intent data)
		{
			BaseActivity.SetNecessaryUpdate();

			mSkeletonView.StartLoading();
			RetrieveBankList();

			// The documentation tab opens only when the result intent sets
			// shouldOpenDocumentation.
			if (data.GetBooleanExtra("shouldOpenDocumentation", false))
			{
				FragmentViewActivity.Start(Activity, SideBarTabId.DOCUMENT, -1);
			}
		}

		public void OnTabSelected(TabLayout.Tab tab)
		{
			HostFragment.SetTab(tab.Position);
		}

		public void OnTabReselected(TabLayout.Tab tab)
		{

		}

		public void OnTabUnselected(TabLayout.Tab tab)
		{

		}

		/// <summary>
		/// Both the yes button and dismissal send the host back to tab 0. Loading is stopped and
		/// the empty state is shown because no list will load.
		/// </summary>
		private void ShowInvalidPersonalInfoDialog()
		{
			var invalidInformationDialog = MaterialDialogManager.Create(Activity,
				Resource.String.new_bank_account,
				"Para adicionar contas bancárias é necessário antes preencher suas informações comerciais");

			invalidInformationDialog?.SetPositiveButton(AndroidString.Get(Resource.String.yes), (sender, e) => { HostFragment.SetTab(0); });
			invalidInformationDialog?.SetOnDismissListener(() => HostFragment.SetTab(0));
			mSkeletonView?.FinishLoading();
			EmptyState(true);
		}
	}
}
