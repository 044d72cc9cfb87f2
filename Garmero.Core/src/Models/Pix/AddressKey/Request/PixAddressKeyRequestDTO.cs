#region Usings
using Garmero.Core.Models.Pix.AddressKey.Enums;

#endregion

namespace Garmero.Core.Models.Pix.AddressKey.Request
{
    /// <summary>
    /// Request to register a pix address key. Key stays empty for EVP keys.
    /// </summary>
    public class PixAddressKeyRequestDTO
    {
        /// <summary>
        /// Tipo da chave pix
        ///  Valores permitidos:
        ///  CPF
        ///  CNPJ
        ///  EMAIL
        ///  PHONE
        ///  EVP
        /// </summary>
        public PixAddressKeyType Type { get; set; }

        /// <summary>
        /// Chave pix a ser criada.
        /// Se o tipo da chave for EVP a chave pix será gerada pelo Garmero e este parâmetro não deve ser preenchido
        /// </summary>
        public string Key { get; set; }

        /// <summary>
        /// Token enviado por SMS para o celular da empresa. Necessário ao criar chaves do tipo EMAIL e PHONE.
        /// </summary>
        public string OwnershipConfirmationToken { get; set; }

        public PixAddressKeyRequestDTO()
        {
            // Start as UNKNOWN so a request whose type is never set is not read as one of the real
            // key types.
            Type = PixAddressKeyType.UNKNOWN;
        }
    }
}
