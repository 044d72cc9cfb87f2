/*
 * Carries what a DELETE reply reports: the record id, whether it was removed, and whether a
 * critical action must be authorized first.
 */
namespace Garmero.Core
{
    /// <summary>
    /// Reply of a DELETE request.
    /// </summary>
    public class DeleteModel
    {
        public string Id { get; set; }
        public bool Deleted { get; set; }
        public bool AwaitingCriticalActionAuthorization { get; set; }
        public Models.CriticalAction.Authorization.CriticalActionModel CriticalAction { get; set; }
    }
}
