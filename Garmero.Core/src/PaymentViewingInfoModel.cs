/*
 * Records whether the invoice and the boleto have been viewed, along with the date string of each
 * view.
 */
namespace Garmero.Core
{
    public class PaymentViewingInfoModel
    {
        public bool InvoiceViewed { get; set; }
        public string InvoiceViewedDate { get; set; }
        public bool BoletoViewed { get; set; }
        public string BoletoViewedDate { get; set; }
    }
}
