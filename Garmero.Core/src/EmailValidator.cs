/*
 * Validates an email with one regex over the whole text.
 */
using System.Text.RegularExpressions;

namespace Garmero.Core
{
    /// <summary>
    /// Something@domain.tld, with no blanks.
    /// </summary>
    public static class EmailValidator
    {
        private static readonly Regex EmailRegex = new Regex(@"^[^@\s]+@[^@\s]+\.[^@\s.]+$");

        public static bool Validate(string email)
        {
            return !string.IsNullOrEmpty(email) && EmailRegex.IsMatch(email);
        }
    }
}
