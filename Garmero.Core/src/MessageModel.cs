namespace Garmero.Core
{
    /// <summary>
    /// Reply carrying one text for the user.
    /// </summary>
    public class MessageModel
    {
        public string Message { get; set; }
    }
}
