/*
 * Binds bank account models to list rows, inflating one row layout per account and filling its
 * name, CPF/CNPJ, bank, type and agency/account texts. The constructor that takes the list
 * fragment passes the incoming list through FormatList and turns dividers off, and with dividers
 * off each row name also gets a translated status suffix. GetView with only a model builds a
 * standalone row that has no parent or recycled view. GetMainAccount and MainAccountApproved
 * search the same list that the rows are drawn from.
 */
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Views;
using Android.Widget;
using Garmero.Core;
using Garmero.Core.Managers;
using Garmero.Core.Models.AccountConfiguration.Information.BankAccount;
using Garmero.Droid.Utils.Views;

namespace Garmero.Droid.Views.AccountConfiguration.Information.BankAccount.Adapters
{
	public class BankListAdapter : BaseAdapter<BankAccountInfoModel>
	{
		private Activity Activity;
		/// <summary>
		/// Holds the last row built. Each GetView call overwrites it and then returns it.
		/// </summary>
		private View view;
		/// <summary>
		/// Starts empty, so the constructor that takes only an activity gives Count 0.
		/// </summary>
		private List<BankAccountInfoModel> list = new List<BankAccountInfoModel>();

		/// <summary>
		/// One flag drives two things. When true, rows show dividers and omit the status text. When
		/// false, dividers are hidden and the status is appended to the name.
		/// </summary>
		private bool showDivider = true;

		/// <summary>
		/// Used by the list fragment. It merges a pending main account with its replacement and
		/// disables dividers so that each row shows its status.
		/// </summary>
		public BankListAdapter(Fragments.InformationBankAccountFragment informationBankFragment, List<BankAccountInfoModel> list)
		{
			Activity = informationBankFragment.Activity;
			this.list = FormatList(list);
			showDivider = false;
		}

		public BankListAdapter(Activity activity)
		{
			Activity = activity;
		}

		/// <summary>
		/// Keeps the list exactly as given, without FormatList, and leaves dividers on.
		/// </summary>
		public BankListAdapter(Activity activity, List<BankAccountInfoModel> list)
		{
			Activity = activity;
			this.list = list;
		}

		/// <summary>
		/// True when any entry is flagged main and its Status string equals the APPROVED enum name.
		/// </summary>
		public bool MainAccountApproved => list.Find(obj => obj.MainAccount && obj.Status == StatusEnum.APPROVED.ToString()) != null;

		public override int Count => list.Count;

		public override long GetItemId(int position)
		{
			return position;
		}

		/// <summary>
		/// Returns the first entry flagged MainAccount, or null when no entry is flagged.
		/// </summary>
		public BankAccountInfoModel GetMainAccount() 
		{
			return list.Find(obj => obj.MainAccount);
		}

		public override BankAccountInfoModel this[int index] => list[index];

		/// <summary>
		/// This is the adapter entry point. It picks the model at the position and delegates to the
		/// shared overload.
		/// </summary>
		public override View GetView(int position, View convertView, ViewGroup parent)
		{
			BankAccountInfoModel currentElement = this[position];
			return GetView(currentElement, position, convertView, parent);
		}

		/// <summary>
		/// Position -1 keeps the divider hidden. A null convertView forces a fresh inflate with a
		/// null parent.
		/// </summary>
		public View GetView(BankAccountInfoModel bankAccountInfo)
		{
			return GetView(bankAccountInfo, -1, null, null);
		}

		public View GetView(BankAccountInfoModel bankAccountInfo, int position, View convertView, ViewGroup parent)
		{
			// Reuses the recycled row when one is given. Otherwise it inflates a new row that is
			// not attached to the parent.
			view = convertView;

			if (view == null)
				view = Activity.LayoutInflater.Inflate(Resource.Layout.information_bank_account_single_layout, parent, false);

			TextView listInformationBankAccount = view.FindViewById<TextView>(Resource.Id.informationBankAccountName);
			TextView listInformationBankAccountCpf = view.FindViewById<TextView>(Resource.Id.listInformationBankAccountCpfCnpj);
			TextView listInformationBankAccountCode = view.FindViewById<TextView>(Resource.Id.listInformationBankAccountCode);
			TextView listInformationBankAccountType = view.FindViewById<TextView>(Resource.Id.listInformationBankAccountType);
			TextView listInformationBankAccountAgencyAndDigit = view.FindViewById<TextView>(Resource.Id.listInformationBankAccountAgencyAndDigit);
			View informationBankAccountDivider = view.FindViewById<View>(Resource.Id.informationBankAccountDivider);

			var accountName = bankAccountInfo.AccountName != null ? bankAccountInfo.AccountName + "" : "Conta sem nome";
			// The status is translated with the bank_account_status_ key prefix and follows a
			// dash. It is added only when dividers are off.
			string statusText = showDivider ? "" : " - " + Locales.Translate(bankAccountInfo.Status, "bank_account_status_");
			// The main account gets a marker placed between the name and the status suffix.
			if (bankAccountInfo.MainAccount)
			{				
				listInformationBankAccount.Text = accountName + " (Principal)" + statusText;
			}
			else 
			{
				listInformationBankAccount.Text = accountName + statusText;
			}

			listInformationBankAccountCpf.Text = "CPF/CNPJ " + CpfCnpjMaskViewModel.Mask(bankAccountInfo.CpfCnpj);
			// The bank line comes from looking up the model's Bank id in BankService.
			listInformationBankAccountCode.Text = BankService.GetBankById(bankAccountInfo.Bank).CodeWithName;
			listInformationBankAccountType.Text = Locales.Translate(bankAccountInfo.BankAccountType);
			listInformationBankAccountAgencyAndDigit.Text = "Agência " + bankAccountInfo.AgencyAndDigit + " Conta " + bankAccountInfo.AccountAndDigit;
			
			// The name colour is keyed by the model's object field and its status, joined with a
			// dot.
			listInformationBankAccount.SetTextColor(ColorUtils.GetColorFromData(bankAccountInfo.@object + "." + bankAccountInfo.Status));

			ViewVisibilityUtils.SetVisible(informationBankAccountDivider, showDivider);

			// The first row (0) and standalone rows (-1) never show a divider, whatever
			// showDivider says.
			if (position <= 0)
				ViewVisibilityUtils.SetVisible(informationBankAccountDivider, false);

			return view;
		}

		/// <summary>
		/// Changes and returns the same list. It acts only when more than one entry is flagged main
		/// and it finds both a main entry awaiting authorization and one that is not. Example: A is
		/// awaiting and B is approved, both flagged main. A takes B's BankAccountInfoId as its
		/// MainBankAccountInfoId, A loses its MainAccount flag, and B is removed, so A stays as the
		/// single row for the pair.
		/// </summary>
		public List<BankAccountInfoModel> FormatList(List<BankAccountInfoModel> list)
		{
			var mainAccountList = list.Where(arg => arg.MainAccount).ToList();

			if (mainAccountList.Count > 1)
			{
				var mainAccount = mainAccountList.Find(obj => obj.Status == StatusEnum.AWAITING_ACTION_AUTHORIZATION.ToString());
				var newMainAccount = mainAccountList.Find(obj => obj.Status != StatusEnum.AWAITING_ACTION_AUTHORIZATION.ToString());

				if (mainAccount != null && newMainAccount != null)
				{
					mainAccount.MainBankAccountInfoId = newMainAccount.BankAccountInfoId;
					mainAccount.MainAccount = false;
					list.Remove(newMainAccount);
				}
			}

			return list;
		}
	}
}
