using System.Collections.Generic;
using Android.Content;
using Android.Widget;
using Garmero.Core;

namespace Garmero.Droid
{
    /// <summary>
    /// Bank picker rows, shown as "code - name", with a prompt row first. Banks are matched by id,
    /// so a bank looked up again elsewhere still selects its row.
    /// </summary>
    public class BankSpinnerAdapter : BaseGarmeroSpinnerAdapter<BankModel>
    {
        protected override string PromptText => "Selecione o banco";

        public BankSpinnerAdapter(Context context, List<BankModel> banks) : base(context, banks ?? new List<BankModel>())
        {
        }

        protected override int IndexOf(List<BankModel> data, BankModel obj)
        {
            // The spinner adds the prompt row's offset itself.
            return data.FindIndex(bank => bank.Id == obj?.Id);
        }

        protected override void Bind(TextView rowTextView, BankModel obj, bool isDropdown)
        {
            rowTextView.Text = obj?.CodeWithName;
        }
    }
}
