namespace Garmero.Core
{
    /// <summary>
    /// One error sent by the server: a code the app can test and a message for the user.
    /// </summary>
    public class ErrorModel
    {
        public string Code { get; set; }
        public string Message { get; set; }
        public string Description { get; set; }
    }
}
