/*
 * A municipal catalog service: external id, description and ISS rate.
 */
namespace Garmero.Core
{
    public class InvoiceMuncipalServiceModel
    {
        public string Id { get; set; }

        public string Description { get; set; }

        public decimal IssTax { get; set; }
    }
}
