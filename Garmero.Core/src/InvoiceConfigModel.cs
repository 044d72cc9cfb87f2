/*
 * Holds invoice display settings, namely logo, colors, observations and the ProviderInfoOnTop
 * layout flag. It also holds customer, phone and address fields. All values are strings except the
 * two booleans.
 */
namespace Garmero.Core
{
    public class InvoiceConfigModel
    {
		public string CustomerInfoFontColor { get; set; }
		public string LogoUrl { get; set; }
		public string LogoName { get; set; }
		public string Observations { get; set; }
		public string PrimaryColor { get; set; }
		public string SecondaryColor { get; set; }
		public bool ProviderInfoOnTop { get; set; }
		public string Status { get; set; }
		public string CustomerName { get; set; }
		public string CustomerEmail { get; set; }
		public string CustomerCpfCnpj { get; set; }
		public string PhoneNumbers { get; set; }
		public string Address { get; set; }
        public string City { get; set; }
        public string PostalCode { get; set; }
        public bool AwaitingCriticalActionAuthorization { get; set; }
	}
}
