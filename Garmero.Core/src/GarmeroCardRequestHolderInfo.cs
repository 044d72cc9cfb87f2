/*
 * Holds card holder details; IsFirstRequest is true exactly when Name is neither null nor empty,
 * whatever the other fields hold.
 */
namespace Garmero.Core
{
    public class GarmeroCardRequestHolderInfo
    {
        #region [ PROPERTIES ]
        public string Name { get; set; }
        public string Cpf { get; set; }
        public string BirthDate { get; set; }
        public string Email { get; set; }
        public string MobilePhone { get; set; }
        public AddressModel Address { get; set; }
        public bool IsFirstRequest => !string.IsNullOrEmpty(Name);
        #endregion
    }
}
