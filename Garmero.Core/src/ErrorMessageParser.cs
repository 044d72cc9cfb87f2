using System.Net;

namespace Garmero.Core
{
    /// <summary>
    /// Turns a failure into a short text for the user.
    /// </summary>
    public static class ErrorMessageParser
    {
        private const string UNEXPECTED_ERROR = "Ocorreu um erro não esperado";
        private const string CONNECTION_ERROR = "Não foi possível conectar. Verifique sua internet e tente novamente.";
        private const string TIME_OUT_ERROR = "O servidor demorou para responder. Tente novamente.";

        /// <summary>
        /// Connection and time-out failures get their own text; any other message the generic one.
        /// </summary>
        public static string GetMessage(string exceptionMessage)
        {
            var message = (exceptionMessage ?? string.Empty).ToLowerInvariant();

            if (message.Contains("timed out") || message.Contains("timeout") || message.Contains("canceled") || message.Contains("cancelled"))
            {
                return TIME_OUT_ERROR;
            }

            if (message.Contains("connection") || message.Contains("network") || message.Contains("host") || message.Contains("socket"))
            {
                return CONNECTION_ERROR;
            }

            return UNEXPECTED_ERROR;
        }

        /// <summary>
        /// Text for a failed reply that brought no message of its own.
        /// </summary>
        public static string GetMessage(HttpStatusCode statusCode)
        {
            switch (statusCode)
            {
                case HttpStatusCode.Unauthorized:
                    return "Sua sessão expirou. Entre novamente.";
                case HttpStatusCode.Forbidden:
                    return "Você não tem permissão para esta ação.";
                case HttpStatusCode.NotFound:
                    return "Registro não encontrado.";
                default:
                    return UNEXPECTED_ERROR;
            }
        }
    }
}
