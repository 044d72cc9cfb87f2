/*
 * Carries a message and an API key as plain settable properties.
 */
namespace Garmero.Core
{
    public class ChangePasswordModel
    {
		public string Message { get; set; }
        public string ApiKey { get; set; }
	}
}
