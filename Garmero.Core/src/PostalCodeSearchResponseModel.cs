/*
 * Outcome of a postal code lookup: a success flag, the address found, and a message.
 */
namespace Garmero.Core
{
    public class PostalCodeSearchResponseModel
    {
        public bool Success { get; set; }
        public PostalCodeModel PostalCode { get; set; }
        public string Message { get; set; }
    }
}
