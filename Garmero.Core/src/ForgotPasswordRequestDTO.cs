/*
 * Request body carrying only the email for a forgotten password.
 */
namespace Garmero.Core
{
    public class ForgotPasswordRequestDTO
    {
        public string Email { get; set; }
    }
}
