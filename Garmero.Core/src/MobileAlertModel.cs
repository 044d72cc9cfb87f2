/*
 * Plain data holder for an alert's message, stack trace and the place where the exception
 * occurred.
 */
using Garmero.Core;

namespace Garmero.Core
{
    public class MobileAlertModel
    {
        public string Message { get; set; }
        public string StackTrace { get; set; }
        public string ExceptionLocation { get; set; }
    }
}
