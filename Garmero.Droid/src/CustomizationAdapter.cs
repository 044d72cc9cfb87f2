/*
 * Registers the invoice and boleto customization fragments as the two pager pages, in that order,
 * each titled from a string resource.
 */
using AndroidX.Fragment.App;

namespace Garmero.Droid
{
    public class CustomizationAdapter : BaseFragmentStatePagerAdapter
    {
        public CustomizationAdapter(FragmentManager p0) : base(p0)
        {
            AddFragment(new InvoiceCustomizationFragment(), Resource.String.invoice_customization);
            AddFragment(new BoletoCustomizationFragment(), Resource.String.boleto_customization);
        }
    }
}
