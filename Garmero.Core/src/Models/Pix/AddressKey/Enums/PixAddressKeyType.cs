/*
 * Kinds of Pix address key; UNKNOWN is 0, so unset values read as unknown.
 */
namespace Garmero.Core.Models.Pix.AddressKey.Enums {
    public enum PixAddressKeyType {
        UNKNOWN,
        CPF,
        CNPJ,
        EMAIL,
        MOBILE_PHONE,
        EVP
    }
}
