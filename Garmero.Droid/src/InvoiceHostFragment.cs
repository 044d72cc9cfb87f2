/*
 * Hosts the invoice tabs, and shows them only after a server check says the customer may use
 * fiscal features. Init runs from OnActivityCreated and again from the loading layout's retry
 * action. It awaits CanUseFiscal, which stores the validation model in a field, and it builds the
 * tabs only when the result is true. InitTabs and the warning dialog read that field, so they
 * depend on CanUseFiscal having run first. The tracker records the outcome on every Init that gets
 * past the IsAdded check.
 */
using System;
using System.Threading.Tasks;
using Android.OS;
using Android.Widget;
using AndroidX.AppCompat.App;
using AndroidX.CardView.Widget;
using Google.Android.Material.Tabs;
using Android.Views;
using AndroidX.Fragment.App;
using AndroidX.ViewPager.Widget;
using Garmero.Core;
using Garmero.Core.Managers;
using Garmero.Core.Managers.Segment.Trackers;
using Garmero.Droid.Utils.Views;

namespace Garmero.Droid
{
	public class InvoiceHostFragment : BaseTabbedHostFragment
	{
		private GarmeroLoadingLayout mLoadingLayout;
		private CardView mWarningCard;
		private TextView mWarningTextView;
		private CustomerFiscalValidationModel mFiscalValidationModel;

		protected override int LayoutResource => Resource.Layout.fragment_base_tabbed_host;

		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			mTabLayout = view.FindViewById<TabLayout>(Resource.Id.tablayout_host_tabs);
			mViewPager = view.FindViewById<ViewPager>(Resource.Id.viewpager_host);

			return base.OnCreateView(inflater, container, savedInstanceState);
		}

		public override void OnViewCreated(View view, Bundle savedInstanceState)
		{
			// Posting delays the toolbar change until the view's message queue runs it, after the
			// current layout work.
			view.Post(() =>
			{
				Activity?.Cast<BaseCompatActivity>().SetToolbarElevation(0);
			});

			mLoadingLayout = view.FindViewById<GarmeroLoadingLayout>(Resource.Id.loading);
			mLoadingLayout.OnTryAgainAction = Init;
			mWarningCard = view.FindViewById<CardView>(Resource.Id.customerInvoiceScreenWarningCard);
			// Tapping the warning card scrolls the pager to the tab at index 2.
			mWarningCard.Click += (sender, args) =>
			{
				mViewPager.SetCurrentItem(2, true);
			};
			mWarningCard.FixExtraSpaceIfNecessary();
			mWarningTextView = view.FindViewById<TextView>(Resource.Id.customerInvoiceScreenWarningText);
			// The tabs stay hidden until InitTabs confirms fiscal use.
			mTabLayout.SetVisible(false);

			base.OnViewCreated(view, savedInstanceState);
		}

		public override void OnActivityCreated(Bundle savedInstanceState)
		{
			base.OnActivityCreated(savedInstanceState);

			Init();
		}

		public override void OnResume()
		{
			base.OnResume();
			ActionUtils.Try(() =>
			{
				Activity?.Cast<BaseCompatActivity>()?.SetToolbarElevation(0);
			}, 300);
		}

		async void Init()
		{
			var canUseFiscal = await CanUseFiscal();
			
			// The fragment may be detached while the check is awaited, and touching its views or
			// child fragment manager would then fail, so Init stops here.
			if (!IsAdded)
			{
				return;
			}
			
			if (canUseFiscal)
			{
				InitTabs();
			}

			SegmentInvoiceTracker.MainInvoiceScreenOpened(canUseFiscal, mFiscalValidationModel);
		}

		private void InitTabs()
		{
			mTabLayout.SetVisible(true);
			// The adapter receives SetWarningCardVisible so the tabs can toggle the card, plus
			// whether the validation reported any inconsistencies.
			SetAdapter(new InvoiceTabAdapter(ChildFragmentManager, SetWarningCardVisible, mFiscalValidationModel.CustomerInvoiceInconsistencies.IsNotNull()));
			SetWarningCardVisible(mFiscalValidationModel.HasInconsistencies);
		}

		/// <summary>
		/// A visible card gets elevation 0 on the tab layout; a hidden card gets elevation 6.
		/// </summary>
		private void SetWarningCardVisible(bool visible)
		{
			if (visible)
			{
				mTabLayout.SetElevation(0);
			}
			else
			{
				mTabLayout.SetElevation(6);
			}

			mWarningCard.SetVisible(visible);
		}

		/// <summary>
		/// Returns true only when the request succeeds and there is no denial reason. A denial
		/// opens InvoiceUnavailableDialog, whose callback goes back out of the activity. A failed
		/// request returns false and leaves the retry to the loading layout. The flag rises from 1
		/// to 7 as steps complete, so an exception alert shows how far the check got.
		/// </summary>
		public async Task<bool> CanUseFiscal()
		{
			int flag = 1;
			try
			{
				var request = await ApiCustomerFiscalInfoActions.ValidateFiscalUse();
				flag = 2;
				if (mLoadingLayout.GetRequestResponse(request))
				{
					mFiscalValidationModel = request.ResponseGet.Cast<CustomerFiscalValidationModel>();
					flag = 3;
					if (mFiscalValidationModel.FiscalUseDeniedReason.IsNull())
					{
						flag = 4;
						if (mFiscalValidationModel.CustomerInvoiceInconsistencies.IsNotNull())
						{
							// With inconsistencies present, the warning text gets a click handler
							// that opens a dialog listing them in their formatted form.
							mWarningTextView.Text = "Você possui pendências para a emissão de notas fiscais";
							flag = 5;
							mWarningTextView.Click += (sender, args) =>
							{
								var dialog = MaterialDialogManager.Create(Activity);
								dialog.SetTitle("Pendências para a emissão de notas fiscais");
								dialog.SetMessage(mFiscalValidationModel.CustomerInvoiceInconsistenciesFormatted);
								dialog.SetPositiveButton(Resource.String.all_understand);
							};
						}

						return true;
					}
					else
					{
						flag = 6;
						InvoiceUnavailableDialog.Create(Activity, mFiscalValidationModel, () => {
							flag = 7;
							Activity?.OnBackPressed();
						});
						return false;
					}
				}
				else
				{
					return false;
				}
			}
			catch (Java.Lang.Exception e)
			{
				MobileAlertManager.Alert(e, "InvoiceHostFragment.CanUseFiscal 1", MobileAlertManager.ValidateParameters(new object[] { mLoadingLayout, mFiscalValidationModel, this.Activity, flag }));
				return false;
			}
			catch (Exception e)
			{
				MobileAlertManager.Alert(e, "InvoiceHostFragment.CanUseFiscal 2", MobileAlertManager.ValidateParameters(new object[] { mLoadingLayout, mFiscalValidationModel, this.Activity, flag }));
				return false;
			}
		}
	}
}
