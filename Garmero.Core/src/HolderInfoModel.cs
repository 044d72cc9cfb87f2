/*
 * Extends CustomerModel with two more strings, PhoneDDD and MobilePhoneDDD.
 */
namespace Garmero.Core
{
    public class HolderInfoModel : CustomerModel
    {
        public string PhoneDDD { get; set; }
        public string MobilePhoneDDD { get; set; }
    }
}
