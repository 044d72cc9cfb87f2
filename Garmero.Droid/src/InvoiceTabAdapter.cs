/*
 * Supplies the invoice section's four tabs in fixed order: invoices, invoice services, fiscal
 * information and fiscal configuration.
 */
using AndroidX.Fragment.App;
using System;

namespace Garmero.Droid
{
    public class InvoiceTabAdapter : BaseFragmentStatePagerAdapter
    {
        /// <summary>
        /// The inconsistency flag reaches both fiscal tabs. The warning-card visibility action goes
        /// only to the fiscal information tab.
        /// </summary>
        public InvoiceTabAdapter(FragmentManager fm, Action<bool> changeWarningCardVisibilityAction, bool hasCustomerInfoInconsistencies) : base(fm)
        {
            AddFragment(CustomerInvoiceFragment.Create(), Resource.String.invoices);
            AddFragment(CustomerInvoiceServicesFragment.Create(), Resource.String.invoice_services);
            AddFragment(CustomerFiscalInformationFragment.Create(changeWarningCardVisibilityAction, hasCustomerInfoInconsistencies), Resource.String.invoice_fiscal_information);
            AddFragment(CustomerFiscalConfigurationFragment.Create(hasCustomerInfoInconsistencies), Resource.String.invoice_fiscal_configuration);
        }
    }
}
