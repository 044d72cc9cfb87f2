namespace Garmero.Core
{
    /// <summary>
    /// Reply of requests whose only result is that they succeeded.
    /// </summary>
    public class SuccessModel
    {
        public bool Success { get; set; }
    }
}
