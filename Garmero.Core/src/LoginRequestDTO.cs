/*
 * Login request body holding credentials plus a mobile token and device model name.
 */
namespace Garmero.Core
{
    public class LoginRequestDTO
    {
        public string Username { get; set; }
        public string Password { get; set; }
        public string MobileToken { get; set; }
        public string DeviceModelName { get; set; }
    }
}
