/*
 * Extends CustomerModel with a password and a distinct id string.
 */
namespace Garmero.Core
{
    public class ProviderModel : CustomerModel
    {
        #region Properties

        public string Password { get; set; }
        public string DistinctId { get; set; }

        #endregion
    }
}
