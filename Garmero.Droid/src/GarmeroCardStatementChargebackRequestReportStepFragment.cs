using Android.OS;
using Android.Views;
using Android.Widget;

namespace Garmero.Droid
{
    /// <summary>
    /// Second step of the chargeback report: the user describes what happened.
    /// </summary>
    public class GarmeroCardStatementChargebackRequestReportStepFragment : BaseFragment
    {
        private const int MINIMUM_REPORT_LENGTH = 10;

        private EditText mReportEditText;

        protected override int LayoutResource => Resource.Layout.garmero_card_statement_chargeback_request_report_step_fragment;

        public string ReportText => mReportEditText?.Text?.Trim();

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            mReportEditText = FindViewById<EditText>(Resource.Id.report_edit_text);
        }

        /// <summary>
        /// The report is required and must say a little more than a word or two.
        /// </summary>
        public bool Validate()
        {
            if (string.IsNullOrEmpty(ReportText) || ReportText.Length < MINIMUM_REPORT_LENGTH)
            {
                EditTextUtils.SetErrorMessage(mReportEditText, true, $"Descreva o ocorrido com pelo menos {MINIMUM_REPORT_LENGTH} caracteres.");
                mReportEditText.RequestFocus();
                return false;
            }

            EditTextUtils.SetErrorMessage(mReportEditText, false);
            return true;
        }
    }
}
