/*
 * Unifies customer-defined services and municipal catalog entries into one service shape for
 * invoices. The municipal constructor leaves Id, Name and MunicipalServiceCode null.
 * BuildServiceDescriptionField chooses the label from whichever fields are present.
 */
namespace Garmero.Core
{
    public class GenericInvoiceServiceModel
    {
        public string Id { get; set; }

        public string Name { get; set; }

        public string MunicipalServiceExternalId { get; set; }

        public string MunicipalServiceDescription { get; set; }

        public string MunicipalServiceCode { get; set; }

        public decimal IssTax { get; set; }

        public bool DefaultProduct { get; set; }

        public GenericInvoiceServiceModel() { }

        public GenericInvoiceServiceModel(CustomerInvoiceServiceModel invoiceServiceModel)
        {
            Id = invoiceServiceModel.Id;
            Name = invoiceServiceModel.ServiceName;
            MunicipalServiceDescription = invoiceServiceModel.MunicipalServiceDescription;
            MunicipalServiceExternalId = invoiceServiceModel.MunicipalServiceExternalId;
            IssTax = invoiceServiceModel.IssTax;
            DefaultProduct = invoiceServiceModel.IsDefaultService;
            MunicipalServiceCode = invoiceServiceModel.MunicipalServiceCode;
        }

        public GenericInvoiceServiceModel(InvoiceMuncipalServiceModel invoiceMuncipalServiceModel)
        {
            MunicipalServiceDescription = invoiceMuncipalServiceModel.Description;
            // The catalog id goes to MunicipalServiceExternalId, leaving Id null, so
            // BuildServiceDescriptionField returns only the description for these entries.
            MunicipalServiceExternalId = invoiceMuncipalServiceModel.Id;
            IssTax = invoiceMuncipalServiceModel.IssTax;
        }

        /// <summary>
        /// Without an Id it returns the municipal description. Otherwise a code gives "code -
        /// Name": code "0107" with Name "Consulting" gives "0107 - Consulting". Without a code, a
        /// Name gives "description - Name", and with neither it falls back to the description.
        /// </summary>
        public string BuildServiceDescriptionField()
        {
            if (ObjectUtils.IsNull(Id))
            {
                return MunicipalServiceDescription;
            }

            if (!string.IsNullOrEmpty(MunicipalServiceCode))
            {
                return MunicipalServiceCode + " - " + Name;
            }

            if (!string.IsNullOrEmpty(Name))
            {
                return MunicipalServiceDescription + " - " + Name;
            }

            return MunicipalServiceDescription;
        }
    }
}
